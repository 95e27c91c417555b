/*
 * A Unity UI layer that shows a given set of acupoint nodes on the model and lets the user work
 * with them. OnUpdate runs every frame and acts in one of two modes. In box-select mode, a drag
 * draws a white Vectrosity rectangle and, on release, re-anchors and zooms the view through
 * MainManager. Otherwise, a tap on a node opens UI_NodeInfo for it, and MouseManager rotates or
 * pans the model. OnNodeAsset binds the named child objects, OnButtonClick routes button names to
 * handlers, and a draggable settings panel drives the model's layer alpha sliders.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Vectrosity;

public class UI_TestShowErrorXueWei : UILayer {

    public GameObject mItemInfo;
    public Transform mItemContent;

    // 右下按钮
    public Button mBtnFunc;
    public Button mBtnFuncSelect;
    public Button mBtnSelect;
    public Button mBtnRotate;
    public Button mBtnMove;
    public Button mBtnReset;
    public Button mBtnSetting;
    public Button mBtnHideName;
    public Text mTextHideName;

    // 正对穴位名称
    public GameObject mObjNodeBtns;
    public Button mBtnShowNodeName;
    public Text mTextShowNodeName;
    public GameObject mObjNodeSelectBtns;

    public GameObject mObjSettingInfo;
    public Slider mBarPiFu;
    public Slider mBarJiRou;
    public Slider mBarGuGe;
    public Slider mBarNeiZang;

    public Button mBtnPre;
    public Button mBtnNext;
    public Text mTextQuest;
    public Text mTextBtnNext;

    /// <summary>
    /// True while box-select mode is on; it is set by btn_select and cleared by _cancel_select, and
    /// while it is true OnUpdate neither picks nodes nor calls MouseManager.MouseUpdate.
    /// </summary>
    public bool mIsSelect;
    public bool mIsShowName = true;
    public Vector2 mSelectPos;
    /// <summary>
    /// Null when no box drag is in progress; OnUpdate relies on this to choose between starting,
    /// updating and ending a selection.
    /// </summary>
    public VectorLine mSelectLine1;
    /// <summary>
    /// Node under the pointer at the last press; a press on an object without a NodeInfo sets it to
    /// null, but a press that hits nothing leaves it unchanged, and btn_node_show_name acts on it.
    /// </summary>
    NodeInfo __pre_node;
    Vector3 __click_pos;

    // 显示传入的穴位节点
    public void InitData(List<DB_Node> list) {
        // Registers this layer with NodeManager before any node is shown.
        NodeManager.SetUI(this);
        for (int i = 0; i < list.Count; i++) {
            MainManager.ShowNode(list[i], false);
        }
    }

    // 设置按钮选中和未选中的图片，文本颜色，阴影颜色设置
    public void SetBtnSelect(Image img, bool is_select) {
        Sprite sprite;
        // Precondition: the image needs a child Text that carries a Shadow component, otherwise
        // the colour assignments below fail on a null reference.
        Text text = img.GetComponentInChildren<Text>();
        Shadow shadow = text.GetComponent<Shadow>();
        if (is_select) {
            sprite = ResManager.Img_Select;
            text.color = new Color32(94, 166, 217, 255);
            shadow.effectColor = new Color32(94, 166, 217, 255);
            text.fontSize = 20;
        } else {
            sprite = ResManager.Img_Normal;
            text.color = new Color32(112, 112, 112, 255);
            shadow.effectColor = new Color32(112, 112, 112, 255);
            text.fontSize = 18;
        }
        img.sprite = sprite;
        // The image is resized to the chosen sprite's own pixel size, so the selected and normal
        // sprites may differ in size.
        img.rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
    }

    // 高光选中的开始位置
    public void _start_select(Vector2 pos) {
        mSelectPos = pos;
        // Starts as a zero-length line at the press point; _update_select replaces its points on
        // every frame of the drag.
        mSelectLine1 = VectorLine.SetLine(Color.white, new Vector2[] {
            mSelectPos,
            mSelectPos
        });
    }

    // 随着设置的四个高光位置，判断选中的结束位置
    public void _update_select(Vector2 pos) {
        // Five points trace a closed rectangle from start to pointer; from start (100,200) to
        // pointer (300,50) the points are (100,200), (100,50), (300,50), (300,200), (100,200).
        mSelectLine1.Resize(new Vector2[] {
            mSelectPos,
            new Vector2(mSelectPos.x, pos.y),
            pos,
            new Vector2(pos.x,mSelectPos.y),
            mSelectPos
        });
        mSelectLine1.Draw();
    }

    // 结束选中的位置，设置锚点位置
    public void _end_select(Vector2 pos) {
        // After this, mIsSelect is false, so each box zoom needs btn_select to be pressed again.
        _cancel_select();
        // The box centre becomes the new anchor; the zoom factor is the box height as a share of
        // screen height, whichever way the drag goes. Dragging from y=700 to y=400 on a
        // 1080-pixel screen gives 300/1080, about 0.28. Cancel runs first so the line is destroyed
        // before the view changes.
        MainManager.SetAnchor((mSelectPos + pos) / 2f, Mathf.Abs(mSelectPos.y - pos.y) / Screen.height, false);
    }

    // 取消选中
    public void _cancel_select() {
        // Destroying by ref also nulls mSelectLine1, which OnUpdate reads as no drag in progress.
        VectorLine.Destroy(ref mSelectLine1);
        mIsSelect = false;
        SetBtnSelect(mBtnSelect.image, false);
        // Restores the rotate or move highlight that btn_select cleared; mIsSelect is already
        // false, so SetRotateOrMove does not call back into this method.
        SetRotateOrMove(MouseManager.mIsRotate);
    }

    // 画高光相关的设置参数
    // 画Node的信息对象的参数
    // 部分UI的参数
    public override void OnUpdate() {
        if (mIsSelect) { // 如果已经处于选中状态
            if (mSelectLine1 == null) { //mSelectLine1不存在
                // A press is either the left mouse button or the first touch beginning; the
                // position is still read from Input.mousePosition.
                if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)) { // 作为开始选中事件
                    // A press that lands on UI does not start a box.
                    if (!UITools.IsTouchUI()) {
                        _start_select(Input.mousePosition);
                    }
                }
            } else if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended)) { // 作为结束选中事件
                _end_select(Input.mousePosition);
            } else { // 正在拖动选择
                _update_select(Input.mousePosition);
            }
            // Returning here skips MouseManager.MouseUpdate, so the model neither rotates nor pans
            // while select mode is on.
            return;
        }

        // 如果不选中，判断显示NodeInfo对象的相关信息
        if (!UITools.IsTouchUI()) {
            if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)) {
                GameObject touchObject = Tools.GetTouchGameObject(Input.mousePosition);
                if (touchObject != null) {
                    __pre_node = touchObject.GetComponentInParent<NodeInfo>();
                    if (__pre_node != null)
                        __click_pos = Input.mousePosition;
                }
            }

            if (__pre_node != null) {
                if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended)) {
                    // Press at (400,300) and release at (430,320) is about 36 pixels apart and
                    // counts as a tap; a release at (460,300) is 60 pixels away and is ignored.
                    if (Vector2.Distance(Input.mousePosition, __click_pos) < 50) {
                        GameObject touchObject = Tools.GetTouchGameObject(Input.mousePosition);
                        if (touchObject != null) {
                            NodeInfo node = touchObject.GetComponentInParent<NodeInfo>();
                            // The release must hit the same node that was pressed; sliding onto
                            // another node opens nothing.
                            if (node == __pre_node) {
                                SelectXueWei(__pre_node);
                            }
                        }
                    }
                }
            }
        }

        // Runs on every frame outside select mode, even when the pointer is over UI.
        MouseManager.MouseUpdate();
    }

    // 选中穴位后，显示对应穴位N的相关信息
    public void SelectXueWei(NodeInfo node) {
        UI.EnterUI<UI_NodeInfo>().InitData(node.db_node);
    }

    /// <summary>
    /// Drag total shared by both function buttons; each drag start resets it, and a click handler
    /// reads it to tell a drag from a tap.
    /// </summary>
    float _move_rang;
    // 加载的内容
    public override void OnNodeLoad() {
        // Loaded here and released in OnExit.
        ResManager.InitData();

        // MIUI 上面UGUI的滑动响应事件接受不了，使用自定义的滑动响应事件绑定对应的滑动方法
        mBtnFunc.gameObject.AddComponent<Event_Drag>()
        .AddCall(
            (pos) => { _move_rang = 0; },
            (pos) => {
                // Drag distance is summed from the press as squared pixel steps so the click handler
                // can tell a drag from a tap; above 500 the click is swallowed and the sum reset.
                _move_rang += pos.sqrMagnitude;
                mBtnFunc.transform.localPosition += pos * GameConfig.UI_Height / Screen.height;
            },
            null
            );

        mBtnFuncSelect.gameObject.AddComponent<Event_Drag>()
            .AddCall(
            (pos) => { _move_rang = 0; },
            (pos) => {
                _move_rang += pos.sqrMagnitude;
                // The screen-pixel delta is scaled into UI units; if GameConfig.UI_Height were 720
                // on a 1440-pixel-high screen, a 10-pixel drag would move the button 5 units.
                mBtnFuncSelect.transform.localPosition += pos * GameConfig.UI_Height / Screen.height;
            },
            null
            );
    }

    // 进入这个页面
    public override void OnEnter() {
        // Each entry resets the page to rotate mode, the collapsed function button with no
        // animation, and all node names shown.
        SetRotateOrMove(true);
        HideBtnContent(false);
        ShowOrHideName(true);
    }

    // 退出页面
    public override void OnExit() {
        ResManager.Release();
    }

    // 返回按钮
    public override void OnBack() {
        // The layer closes itself before UI_TestMain is entered.
        Close();
        UI.EnterUI<UI_TestMain>();
    }

    // 设置当前页面模型的显示状态，旋转或者移动
    public void SetRotateOrMove(bool is_rotate) {
        // Leaving select mode first drops any half-drawn box and its line.
        if (mIsSelect) {
            _cancel_select();
        }
        MouseManager.mIsRotate = is_rotate;
        if (is_rotate) {
            SetBtnSelect(mBtnMove.image, false);
            SetBtnSelect(mBtnRotate.image, true);
        } else {
            SetBtnSelect(mBtnMove.image, true);
            SetBtnSelect(mBtnRotate.image, false);
        }
    }

    /// <summary>
    /// Expands the function menu: the expanded button appears where the collapsed one sits and
    /// grows to full size and zero rotation over 0.2 s, while the collapsed button shrinks to 0.8
    /// and is hidden when its tween ends.
    /// </summary>
    public void ShowBtnContent() {
        mBtnFuncSelect.transform.localPosition = mBtnFunc.transform.localPosition;
        mBtnFuncSelect.gameObject.SetActive(true);
        Action.ScaleTo(mBtnFuncSelect.gameObject, new Vector3(1, 1, 1), 0.2f);
        Action.RotateTo(mBtnFuncSelect.gameObject, new Vector3(0, 0, 0), 0.2f);
        Action.ScaleTo(mBtnFunc.gameObject, new Vector3(0.8f, 0.8f, 1), 0.2f, (obj) => {
            mBtnFunc.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Collapses the menu; with is_anim false it sets at once the end state the animation would
    /// reach (0.3 scale, 90° turn), so the next ShowBtnContent always tweens from the same start.
    /// </summary>
    public void HideBtnContent(bool is_anim) {
        // Positions are copied in both directions, so whichever button was dragged, the other
        // appears in the same place.
        mBtnFunc.transform.localPosition = mBtnFuncSelect.transform.localPosition;
        mBtnFunc.gameObject.SetActive(true);
        if (is_anim) {
            Action.ScaleTo(mBtnFuncSelect.gameObject, new Vector3(0.3f, 0.3f, 1), 0.2f, (obj) => {
                obj.SetActive(false);
            });
            Action.RotateTo(mBtnFuncSelect.gameObject, new Vector3(0, 0, 90), 0.2f);
            Action.ScaleTo(mBtnFunc.gameObject, new Vector3(1, 1, 1), 0.2f);
        } else {
            mBtnFuncSelect.gameObject.SetActive(false);
            mBtnFuncSelect.transform.localScale = new Vector3(0.3f, 0.3f, 1);
            mBtnFuncSelect.transform.localEulerAngles = new Vector3(0, 0, 90);
            mBtnFunc.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    // 显示或者隐藏Node的相关属性名称
    public void ShowOrHideName(bool is_show) {
        mIsShowName = is_show;
        if (mIsShowName) {
            for (int i = 0; i < MainManager.mNodeList.Count; i++) {
                MainManager.mNodeList[i].SetShowUI(true);
            }
            mTextHideName.text = DB_Text.GetText("34");
            // MainManager.CheckNodeShow runs only on the show path and only after every node has
            // been switched on.
            MainManager.CheckNodeShow();
        } else {
            for (int i = 0; i < MainManager.mNodeList.Count; i++) {
                MainManager.mNodeList[i].SetShowUI(false);
            }
            mTextHideName.text = DB_Text.GetText("33");
        }
    }

    // Button的按钮对应不同的事件
    public override void OnButtonClick(string name, GameObject obj) {
        switch (name) {
            case "btn_back":
                OnBack();
                break;
            // 选中/取消的切换
            case "btn_select":
                // Entering select mode clears both the rotate and move highlights but leaves
                // MouseManager.mIsRotate as it was, so _cancel_select can bring back the earlier
                // mode.
                if (mIsSelect) {
                    _cancel_select();
                } else {
                    mIsSelect = true;
                    SetBtnSelect(mBtnSelect.image, true);
                    SetBtnSelect(mBtnMove.image, false);
                    SetBtnSelect(mBtnRotate.image, false);
                }
                break;
            case "btn_all_hide":
                ShowOrHideName(!mIsShowName);
                break;
            case "btn_reset":
                MouseManager.Reset(); // 重置旋转或者平移的参数
                MainManager.ResetAnchor();
                break;
            case "btn_rotate":
                SetRotateOrMove(true);
                break;
            case "btn_move":
                SetRotateOrMove(false);
                break;
            case "btn_setting":
                // Toggles the settings panel.
                if (mObjSettingInfo.activeSelf) {
                    mObjSettingInfo.SetActive(false);
                } else {
                    mObjSettingInfo.SetActive(true);
                    // Sliders are synced to the model's current layer alphas each time the panel
                    // opens.
                    mBarPiFu.value = MainManager.mModeRole.m_pifu_alpha;
                    mBarJiRou.value = MainManager.mModeRole.m_jirou_alpha;
                    mBarGuGe.value = MainManager.mModeRole.m_guge_alpha;
                    mBarNeiZang.value = MainManager.mModeRole.m_qiguan_alpha;
                }
                break;
            case "btn_setting_close":
                mObjSettingInfo.SetActive(false);
                break;
            case "btn_node_show_name":
                // Acts on the node from the last press; does nothing if that press was not on a
                // node.
                if (__pre_node != null) {
                    __pre_node.SetShowUI(!__pre_node.mIsShowUI);
                }
                break;
            case "btn_func":
                // Since the total is a sum of squared pixel steps, six drag steps of 10 pixels
                // each add 600 and swallow the click, while a 3-pixel jitter adds only 9 and lets
                // it through.
                if (_move_rang > 500) {
                    _move_rang = 0;
                } else {
                    ShowBtnContent();
                }
                break;
            case "btn_func_select":
                if (_move_rang > 500) {
                    _move_rang = 0;
                } else {
                    HideBtnContent(true);
                }
                break;
        }
    }

    // 绑定对应对象的事件
    public override void OnNodeAsset(string name, GameObject obj) {
        // Binds named child objects as they load; OnNodeLoad adds drag handlers to mBtnFunc and
        // mBtnFuncSelect, so those two must already be bound when it runs.
        switch (name) {
            case "item_info":
                mItemInfo = obj;
                obj.SetActive(false);
                break;
            case "item_content":
                mItemContent = obj.transform;
                break;
            case "setting_info":
                mObjSettingInfo = obj;
                obj.SetActive(false);
                // MouseManager is switched off while the panel is dragged, so the same drag does
                // not also rotate or pan the model, and is switched back on at release.
                obj.AddComponent<Event_Drag>().AddCall((pos) => {
                    MouseManager.Enabled = false;
                }, (pos) => {
                    obj.transform.localPosition += pos * GameConfig.UI_Height / Screen.height;
                }, (pos) => {
                    MouseManager.Enabled = true;
                });
                break;
            case "slider_pifu":
                mBarPiFu = obj.GetComponent<Slider>();
                // Slider.value assignments in btn_setting also fire this listener when the value
                // changes, so syncing the sliders re-applies the same alpha to the model.
                mBarPiFu.onValueChanged.AddListener((a) => {
                    MainManager.mModeRole.SetPifuAlpha(a);
                });
                break;
            case "slider_jirou":
                mBarJiRou = obj.GetComponent<Slider>();
                mBarJiRou.onValueChanged.AddListener((a) => {
                    MainManager.mModeRole.SetJirouAlpha(a);
                });
                break;
            case "slider_guge":
                mBarGuGe = obj.GetComponent<Slider>();
                mBarGuGe.onValueChanged.AddListener((a) => {
                    MainManager.mModeRole.SetGugeAlpha(a);
                });
                break;
            case "slider_neizang":
                mBarNeiZang = obj.GetComponent<Slider>();
                mBarNeiZang.onValueChanged.AddListener((a) => {
                    MainManager.mModeRole.SetNeiZangAlpha(a);
                });
                break;
            case "node_btn":
                mObjNodeBtns = obj;
                obj.SetActive(false);
                break;
            case "node_select_btn":
                mObjNodeSelectBtns = obj;
                obj.SetActive(false);
                break;
            case "btn_node_show_name":
                mBtnShowNodeName = obj.GetComponent<Button>();
                break;
            case "text_node_show_name":
                mTextShowNodeName = obj.GetComponent<Text>();
                break;
            case "btn_func":
                mBtnFunc = obj.GetComponent<Button>();
                break;
            case "btn_func_select":
                mBtnFuncSelect = obj.GetComponent<Button>();
                break;
            case "btn_select":
                mBtnSelect = obj.GetComponent<Button>();
                break;
            case "btn_all_hide":
                mBtnHideName = obj.GetComponent<Button>();
                break;
            case "btn_reset":
                mBtnReset = obj.GetComponent<Button>();
                break;
            case "btn_rotate":
                mBtnRotate = obj.GetComponent<Button>();
                break;
            case "btn_move":
                mBtnMove = obj.GetComponent<Button>();
                break;
            // 相关设置
            case "btn_setting":
                mBtnSetting = obj.GetComponent<Button>();
                break;
            case "text_all_hide_name":
                mTextHideName = obj.GetComponent<Text>();
                // Left empty until ShowOrHideName sets the label in OnEnter.
                mTextHideName.text = string.Empty;
                break;
            case "text_quest":
                mTextQuest = obj.GetComponent<Text>();
                break;
            case "btn_pre":
                mBtnPre = obj.GetComponent<Button>();
                break;
            case "btn_next":
                mBtnNext = obj.GetComponent<Button>();
                break;
            case "text_btn_next":
                mTextBtnNext = obj.GetComponent<Text>();
                break;
            case "lb_btn_list_show":
                // The remaining cases only fill static labels with localized text looked up by key
                // in DB_Text.
                obj.GetComponent<Text>().text = DB_Text.GetText("59");
                break;
            case "lb_input_Placeholder":
                obj.GetComponent<Text>().text = DB_Text.GetText("62");
                break;
            case "text_btn_node_content_info":
                obj.GetComponent<Text>().text = DB_Text.GetText("63");
                break;
            case "text_btn_node_hide":
                obj.GetComponent<Text>().text = DB_Text.GetText("64");
                break;
            case "text_btn_node_jingmai":
                obj.GetComponent<Text>().text = DB_Text.GetText("65");
                break;
            case "text_btn_node_jingxuemai":
                obj.GetComponent<Text>().text = DB_Text.GetText("66");
                break;


            case "text_btn_back":
                obj.GetComponent<Text>().text = DB_Text.GetText("67");
                break;
            case "text_btn_func_select":
                obj.GetComponent<Text>().text = DB_Text.GetText("68");
                break;
            case "text_btn_select":
                obj.GetComponent<Text>().text = DB_Text.GetText("150");
                break;
            case "text_btn_setting":
                obj.GetComponent<Text>().text = DB_Text.GetText("70");
                break;
            case "text_btn_reset":
                obj.GetComponent<Text>().text = DB_Text.GetText("151");
                break;
            case "text_btn_rotate":
                obj.GetComponent<Text>().text = DB_Text.GetText("72");
                break;
            case "text_btn_move":
                obj.GetComponent<Text>().text = DB_Text.GetText("73");
                break;
            case "text_btn_func":
                obj.GetComponent<Text>().text = DB_Text.GetText("74");
                break;

            case "text_setting_title":
                obj.GetComponent<Text>().text = DB_Text.GetText("75");
                break;

            case "text_pifu":
                obj.GetComponent<Text>().text = DB_Text.GetText("76");
                break;

            case "text_jirou":
                obj.GetComponent<Text>().text = DB_Text.GetText("77");
                break;
            case "text_guge":
                obj.GetComponent<Text>().text = DB_Text.GetText("78");
                break;
            case "text_neizang":
                obj.GetComponent<Text>().text = DB_Text.GetText("79");
                break;
        }
    }
}
