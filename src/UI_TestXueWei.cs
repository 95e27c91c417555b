/*
 * Runs a quiz over scene nodes. InitData fetches 20 questions. SetQuestIndex shows one question's
 * text with letter-labelled node names and reveals those nodes. Taps on nodes toggle them in a
 * per-question answer list kept in mDicAnswer. OnUpdate is the per-frame input path: in box-select
 * mode it draws a rectangle and zooms the view to it; otherwise it turns a short press and release
 * on the same NodeInfo into SelectXueWei, then lets MouseManager handle dragging. OnNodeAsset
 * binds the named UI children before use, OnEnter starts the quiz, and the Next press on the last
 * question hands the questions and answers to UI_TestResult.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Text;
using Vectrosity;

public class UI_TestXueWei : UILayer
{
    public GameObject mItemInfo;
    public Transform mItemContent;
    public Button mBtnFunc;
    public Button mBtnFuncSelect;
    public Button mBtnSelect;
    public Button mBtnRotate;
    public Button mBtnMove;
    public Button mBtnReset;
    public Button mBtnSetting;
    public Button mBtnHideName;
    public Text mTextHideName;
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
    public Image mImgQuestBG;
    public Text mTextQuest;
    public Text mTextBtnNext;
    /// <summary>
    /// The node at position i in a question is labelled no_str[i], so a question can label at most
    /// 26 nodes.
    /// </summary>
    public const string no_str = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

    /// <summary>
    /// Mirrors whether node name labels are shown; SetQuestIndex turns them off for each question
    /// and btn_all_hide flips it.
    /// </summary>
    public bool mIsShowName = true;
    /// <summary>
    /// Questions for this session, filled by InitData; SetQuestIndex indexes into it, so it needs
    /// at least one entry.
    /// </summary>
    public List<TestXueWeiInfo> mXueWeiList;
    public int mCurIndex = 0;
    /// <summary>
    /// Nodes revealed for the current question; they are hidden again before another question is
    /// shown and on Submit.
    /// </summary>
    public List<DB_Node> mShowList = new List<DB_Node>();
    /// <summary>
    /// Answers keyed by question index, each list holding the nodes picked for that question. A key
    /// exists once anything was picked there, even after every pick is removed again.
    /// </summary>
    public Dictionary<int, List<DB_Node>> mDicAnswer = new Dictionary<int, List<DB_Node>>();

    public void InitData()
    {
        // Always starts at the first question; answers already in mDicAnswer are not cleared here.
        mXueWeiList = TestManager.GetXueWeiQuest(20);
        SetQuestIndex(0);
    }

    public void SetQuestIndex(int index)
    {
        // Clamps index into the question range. The first question hides Previous and centres
        // Next, later ones show both side by side.
        if (index < 1)
        {
            mBtnPre.gameObject.SetActive(false);
            (mBtnNext.transform as RectTransform).anchoredPosition = new Vector2(0, 40);
            index = 0;
        }
        else
        {
            mBtnPre.gameObject.SetActive(true);
            (mBtnNext.transform as RectTransform).anchoredPosition = new Vector2(115, 40);
        }
        // The last question gets a different caption on Next, and btn_next then submits instead of
        // advancing.
        if (index + 1 >= mXueWeiList.Count)
        {
            mTextBtnNext.text = DB_Text.GetText("124");
            index = mXueWeiList.Count - 1;
        }
        else
            mTextBtnNext.text = DB_Text.GetText("123");

        mCurIndex = index;
        StringBuilder s = new StringBuilder();
        // Header line: the format text receives the 1-based question number, the total count and
        // the question text.
        s.AppendFormat(DB_Text.GetText("140"), mCurIndex + 1, mXueWeiList.Count, mXueWeiList[index].db_xuewei.Question);

        // Hide the previous question's nodes before revealing this question's.
        for (int j = 0; j < mShowList.Count; j++)
        {
            MainManager.HideNode(mShowList[j]);
        }
        mShowList.Clear();

        // Options are laid out in columns at most 32 characters wide: n is the column where the
        // next option starts, l the column where the previous one ended. Starting n at 99999
        // forces a line break before the first option.
        int n = 99999;
        int l = 0;
        for (int i = 0; i < mXueWeiList[index].mNodeList.Count; i++)
        {
            DB_Node dbNode = mXueWeiList[index].mNodeList[i];
            // len counts the name plus the letter and space written in front of it.
            int len = Tools.GetLen(dbNode.Name) + 2;
            // Wrap when the option would pass column 32, unless it is already first on its line.
            // Example with lengths 6, 8, 12: wrap, pad 2, l=8, n=12; then 12+8=20 fits, pad 4,
            // l=20, n=22; then 22+12=34 wraps.
            if (n > 2 && n + len > 32)
            {          
                s.AppendLine();
                n = 2;
                l = 0;
            }
            
            // Pads from the end of the previous option to column n; if that option ran past n, n-l
            // is negative and nothing is padded.
            for (int j = 0; j < n - l; j++)
            {
                s.Append(" ");
            }
            l = n + len;          

            // Short options take a 10-column slot, longer ones 14.
            if (len <= 10)
            {
                n += 10;
            }
            else
            {
                n += 14;
            }
            
            s.Append(string.Format("{0} {1}", no_str[i], dbNode.Name));
            mShowList.Add(dbNode);
            MainManager.ShowNode(dbNode, false);
        }
        
        mTextQuest.text = s.ToString();
        // Sizes the background to the text height plus 88, rounded down to an even number, with
        // 160 as the minimum: a preferred height of 101.7 gives (101+88)/2*2 = 188.
        mImgQuestBG.rectTransform.sizeDelta = new Vector2(300, Mathf.Max(160, ((int)mTextQuest.preferredHeight + 88) / 2 * 2));

        // When returning to a question, restores the highlight effect on nodes already picked for
        // it.
        if (mDicAnswer.ContainsKey(index))
        {
            List<DB_Node> list = mDicAnswer[index];
            foreach (var item in list)
            {
                List<NodeInfo> listInfo = MainManager.GetNodeInfos(item);
                for (int i = 0; i < listInfo.Count; i++)
                {
                    listInfo[i].CreateEffect(2);
                }
            }
        }
        // Each question starts with node name labels hidden; btn_all_hide can show them again.
        ShowOrHideName(false);
    }

    /// <summary>
    /// Styles a button as selected or not by swapping sprite, text and shadow colour and font size,
    /// then resizes the image to the sprite's own size. Expects a Text with a Shadow among the
    /// image's children.
    /// </summary>
    public void SetBtnSelect(Image img, bool is_select)
    {
        Sprite s_img;
        Text txt = img.GetComponentInChildren<Text>();
        Shadow shadow = txt.GetComponent<Shadow>();
        if (is_select)
        {
            s_img = ResManager.Img_Select;
            txt.color = new Color32(94, 166, 217, 255);
            shadow.effectColor = new Color32(94, 166, 217, 255);
            txt.fontSize = 20;            
        }
        else
        {
            s_img = ResManager.Img_Normal;
            txt.color = new Color32(112, 112, 112, 255);
            shadow.effectColor = new Color32(112, 112, 112, 255);
            txt.fontSize = 18;
        }
        img.sprite = s_img;
        img.rectTransform.sizeDelta = new Vector2(s_img.rect.width, s_img.rect.height);
    }

    /// <summary>
    /// Screen position where the current box drag started.
    /// </summary>
    public Vector2 mSelectPos;
    /// <summary>
    /// Box outline; it is non-null only while a drag is in progress, which OnUpdate uses to tell a
    /// new press from an ongoing drag.
    /// </summary>
    public VectorLine mSelectLine1;

    public void _start_select(Vector2 pos)
    {
        mSelectPos = pos;
        // Starts as a zero-length line at the press point; _update_select reshapes it each frame.
        mSelectLine1 = VectorLine.SetLine(Color.white, new Vector2[] { mSelectPos, mSelectPos });
    }

    public void _update_select(Vector2 pos)
    {
        // Five points trace the rectangle with the start and current positions as opposite
        // corners, the last point closing it back at the start.
        mSelectLine1.Resize(new Vector2[] 
                { mSelectPos, new Vector2(mSelectPos.x, pos.y), pos,
                    new Vector2(pos.x, mSelectPos.y), mSelectPos });
        mSelectLine1.Draw();
    }

    public void _end_select(Vector2 pos)
    {
        // Cancelling first removes the outline and leaves select mode, so one drag gives exactly
        // one zoom.
        _cancel_select();

        // Zooms onto the centre of the box. The scale is the box height divided by screen height,
        // whichever way the drag goes.
        MainManager.SetAnchor((mSelectPos + pos) / 2, Mathf.Abs(mSelectPos.y - pos.y) / Screen.height, false);
    }

    public void _cancel_select()
    {
        VectorLine.Destroy(ref mSelectLine1);
        // mIsSelect must be cleared before SetRotateOrMove, which calls _cancel_select while it is
        // still set and would otherwise recurse without end.
        mIsSelect = false;
        SetBtnSelect(mBtnSelect.image, false);

        // Re-highlights whichever of rotate or move was active before select mode.
        SetRotateOrMove(MouseManager.mIsRotate);
    }

    /// <summary>
    /// True while box-select mode is on; set by btn_select and cleared by _cancel_select.
    /// </summary>
    public bool mIsSelect = false;

    public override void OnUpdate()
    {
        // In select mode, press, drag and release drive the box instead of node picking.
        if (mIsSelect)
        {
            if (mSelectLine1 != null)
            {
                if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
                {
                    _end_select(Input.mousePosition);
                }
                else
                {
                    _update_select(Input.mousePosition);
                }
            }
            else
            {
                // Presses on UI elements do not start a box.
                if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
                {
                    if (!UITools.IsTouchUI())
                    {
                        _start_select(Input.mousePosition);
                    }
                }
            }
            // Returning here skips MouseManager.MouseUpdate, so the view is not dragged while a
            // box is drawn.
            return;
        }
        else if (!UITools.IsTouchUI())
        {
            // Remembers the NodeInfo under the press. A press on an object with no NodeInfo sets
            // __pre_node to null; a press that hits nothing leaves the earlier value.
            if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
            {
                GameObject obj = Tools.GetTouchGameObject(Input.mousePosition);
                if (obj != null)
                {
                    __pre_node = obj.GetComponentInParent<NodeInfo>();
                    if (__pre_node != null)
                        __click_pos = Input.mousePosition;
                }
            }

            if (__pre_node != null)
            {
                if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
                {
                    // A release within 50 pixels of the press, over the same NodeInfo, counts as a
                    // tap; longer drags are left to MouseManager.
                    if (Vector2.Distance(Input.mousePosition, __click_pos) < 50)
                    {
                        GameObject obj = Tools.GetTouchGameObject(Input.mousePosition);
                        if (obj != null)
                        {
                            if (obj.GetComponentInParent<NodeInfo>() == __pre_node)
                            {
                                SelectXueWei(__pre_node);
                            }
                        }
                    }
                }
            }

        }
        // Runs whenever select mode is off, including while the pointer is over UI.
        MouseManager.MouseUpdate();
    }
    /// <summary>
    /// Node under the last press; it is kept after release and btn_node_show_name acts on it.
    /// </summary>
    NodeInfo __pre_node;
    /// <summary>
    /// Pointer position at that press, compared with the release position for the 50-pixel tap
    /// test.
    /// </summary>
    Vector3 __click_pos;

    /// <summary>
    /// Toggles a node in the current question's answers, adding or removing the highlight on every
    /// NodeInfo that shows the same DB_Node.
    /// </summary>
    public void SelectXueWei(NodeInfo node)
    {
        List<NodeInfo> listInfo;
        List<DB_Node> list;
        if (mDicAnswer.TryGetValue(mCurIndex, out list))
        {
            if (list.Contains(node.db_node))
            {
                listInfo = MainManager.GetNodeInfos(node.db_node);
                for (int i = 0; i < listInfo.Count; i++)
                {
                    listInfo[i].DeleteEffect();
                }
                list.Remove(node.db_node);
            }
            else
            {
                list.Add(node.db_node);
                listInfo = MainManager.GetNodeInfos(node.db_node);
                for (int i = 0; i < listInfo.Count; i++)
                {
                    listInfo[i].CreateEffect(2);
                }
            }
        }
        else
        {
            // The first pick for a question creates its list.
            list = new List<DB_Node>();
            list.Add(node.db_node);
            listInfo = MainManager.GetNodeInfos(node.db_node);
            for (int i = 0; i < listInfo.Count; i++)
            {
                listInfo[i].CreateEffect(2);
            }
            mDicAnswer.Add(mCurIndex, list);
        }
    }

    /// <summary>
    /// Each drag start resets the accumulated movement; each drag step adds to it and moves the
    /// button, converting screen pixels to UI units with UI_Height / Screen.height. No drag-end
    /// handler is set.
    /// </summary>
    public override void OnNodeLoad()
    {
        ResManager.InitData();
        // The floating function buttons can be dragged. The squared movement accumulated since the
        // press lets the click handler tell a drag apart from a tap.
        mBtnFunc.gameObject.AddComponent<Event_Drag>().AddCall((pos) => { _move_rang = 0; },
            (pos) =>
            {
                _move_rang += pos.sqrMagnitude;
                mBtnFunc.transform.localPosition += pos * GameConfig.UI_Height / Screen.height;
            }, null);
        mBtnFuncSelect.gameObject.AddComponent<Event_Drag>().AddCall((pos) => { _move_rang = 0; },
            (pos) =>
            {
                _move_rang += pos.sqrMagnitude;
                mBtnFuncSelect.transform.localPosition += pos * GameConfig.UI_Height / Screen.height;
            }, null);
    }

    /// <summary>
    /// Sum of squared drag steps since the last press; the btn_func and btn_func_select clicks
    /// treat more than 500 as a drag. Example: ten steps of 8 pixels give 10*64 = 640, so the click
    /// is ignored and the sum reset.
    /// </summary>
    float _move_rang = 0f;

    public override void OnEnter()
    {
        // Questions are loaded first, then rotate mode is set, then the function button is
        // collapsed without animation.
        InitData();
        SetRotateOrMove(true);
        HideBtnContent(false);
    }

    public override void OnExit()
    {
        ResManager.Release();
    }

    public override void OnBack()
    {
        Close();
        UI.EnterUI<UI_TestMain>();
    }

    /// <summary>
    /// Leaves box-select mode first, then sets MouseManager's drag mode and highlights the matching
    /// button.
    /// </summary>
    public void SetRotateOrMove(bool is_rotate)
    {
        if (mIsSelect)
        {
            _cancel_select();
        }
        MouseManager.mIsRotate = is_rotate;
        if (is_rotate)
        {
            SetBtnSelect(mBtnMove.image, false);
            SetBtnSelect(mBtnRotate.image, true);
        }
        else
        {
            SetBtnSelect(mBtnMove.image, true);
            SetBtnSelect(mBtnRotate.image, false);
        }
    }

    /// <summary>
    /// Expands the function panel where the collapsed button sits. The panel scales to 1 and turns
    /// to 0 degrees over 0.2 s, while the button shrinks to 0.8 and is hidden when that finishes.
    /// </summary>
    public void ShowBtnContent()
    {
        mBtnFuncSelect.transform.localPosition = mBtnFunc.transform.localPosition;
        mBtnFuncSelect.gameObject.SetActive(true);
        Action.ScaleTo(mBtnFuncSelect.gameObject, new Vector3(1, 1, 1), 0.2f);
        Action.RotateTo(mBtnFuncSelect.gameObject, new Vector3(0, 0, 0), 0.2f);

        Action.ScaleTo(mBtnFunc.gameObject, new Vector3(0.8f, 0.8f, 1), 0.2f,
            (obj) =>
            {
                mBtnFunc.gameObject.SetActive(false);
            });
    }

    /// <summary>
    /// Collapses the panel back into the button, placed wherever the panel was dragged. The branch
    /// without animation sets the same end state directly (panel hidden at 0.3 scale and 90
    /// degrees, button at full size), so the next ShowBtnContent animates from there.
    /// </summary>
    public void HideBtnContent(bool is_anim)
    {
        mBtnFunc.transform.localPosition = mBtnFuncSelect.transform.localPosition;
        mBtnFunc.gameObject.SetActive(true);
        if (is_anim)
        {
            Action.ScaleTo(mBtnFuncSelect.gameObject, new Vector3(0.3f, 0.3f, 1), 0.2f,
                (obj) =>
                {
                    obj.SetActive(false);
                });
            Action.RotateTo(mBtnFuncSelect.gameObject, new Vector3(0, 0, 90), 0.2f);

            Action.ScaleTo(mBtnFunc.gameObject, new Vector3(1, 1, 1), 0.2f);
        }
        else
        {
            mBtnFuncSelect.gameObject.SetActive(false);
            mBtnFuncSelect.transform.localScale = new Vector3(0.3f, 0.3f, 1);
            mBtnFuncSelect.transform.localEulerAngles = new Vector3(0,0,90);
            mBtnFunc.transform.localScale = new Vector3(1,1,1);
        }
    }

    /// <summary>
    /// Hides this question's nodes, closes the layer and hands every question plus the answers
    /// dictionary to the result screen; questions with nothing ever picked have no key in it.
    /// </summary>
    public void Submit()
    {
        for (int j = 0; j < mShowList.Count; j++)
        {
            MainManager.HideNode(mShowList[j]);
        }
        mShowList.Clear();
        Close();
        UI.EnterUI<UI_TestResult>().InitData(mXueWeiList, mDicAnswer);
    }

    /// <summary>
    /// Applies to every node in MainManager.mNodeList, not only this question's. Only the showing
    /// branch calls CheckNodeShow, and each branch sets its own button caption.
    /// </summary>
    public void ShowOrHideName(bool is_show)
    {
         mIsShowName = is_show;
         if (mIsShowName)
         {
             for (int i = 0; i < MainManager.mNodeList.Count; i++)
             {
                 MainManager.mNodeList[i].SetShowUI(true);
             }
             mTextHideName.text = DB_Text.GetText("34");
             MainManager.CheckNodeShow();
         }
         else
         {
             for (int i = 0; i < MainManager.mNodeList.Count; i++)
             {
                 MainManager.mNodeList[i].SetShowUI(false);
             }
             mTextHideName.text = DB_Text.GetText("33");
         }
    }

    public override void OnButtonClick(string name, GameObject obj)
    {
        switch (name)
        {
            case "btn_back":
                OnBack();
                break;
            // Entering select mode unhighlights rotate and move; leaving it restores the active
            // one through _cancel_select.
            case "btn_select":
                if (mIsSelect)
                {
                    _cancel_select();
                }
                else
                {
                    mIsSelect = true;
                    SetBtnSelect(mBtnSelect.image, true);
                    SetBtnSelect(mBtnMove.image, false);
                    SetBtnSelect(mBtnRotate.image, false);
                }
                break;
            case "btn_all_hide":
                ShowOrHideName(!mIsShowName);
                break;
            // Resets MouseManager and the anchor that _end_select moves when zooming to a box.
            case "btn_reset":
                MouseManager.Reset();
                MainManager.ResetAnchor();
                break;
            case "btn_rotate":
                SetRotateOrMove(true);
                break;
            case "btn_move":
                SetRotateOrMove(false);
                break;
            // Opening the panel loads the model's current alphas into the sliders; assigning a
            // different value fires the listeners from OnNodeAsset, which write the same alpha
            // back.
            case "btn_setting":
                if (mObjSettingInfo.activeSelf)
                    mObjSettingInfo.SetActive(false);
                else
                {
                    mObjSettingInfo.SetActive(true);
                    mBarPiFu.value = MainManager.mModeRole.m_pifu_alpha;
                    mBarJiRou.value = MainManager.mModeRole.m_jirou_alpha;
                    mBarGuGe.value = MainManager.mModeRole.m_guge_alpha;
                    mBarNeiZang.value = MainManager.mModeRole.m_qiguan_alpha;
                }
                break;
            case "btn_setting_close":
                mObjSettingInfo.SetActive(false);
                break;
            // Toggles the label of the node last pressed in OnUpdate.
            case "btn_node_show_name":
                if (__pre_node != null)
                    __pre_node.SetShowUI(!__pre_node.mIsShowUI);
                break;
            // A click that ends a drag of the button is ignored, and the counter is reset for the
            // next press.
            case "btn_func":
                if(_move_rang>500)
                {
                    _move_rang = 0;
                    return;
                }
                ShowBtnContent();
                break;
            case "btn_func_select":
                if (_move_rang > 500)
                {
                    _move_rang = 0;
                    return;
                }
                HideBtnContent(true);
                break;
            case "btn_pre":
                // Previous does nothing on the first question.
                if(mCurIndex>0)
                    SetQuestIndex(mCurIndex - 1);
                break;
            case "btn_next":
                // Next on the last question submits.
                if (mCurIndex+1 < mXueWeiList.Count)
                    SetQuestIndex(mCurIndex + 1);
                else
                    Submit();
                break;
        }
    }

    /// <summary>
    /// Binds named children as the layer loads. Templates and panels start hidden, and static
    /// captions are filled from DB_Text keys.
    /// </summary>
    public override void OnNodeAsset(string name, GameObject obj)
    {
        switch (name) 
        {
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
                // While the settings panel is dragged, MouseManager is disabled so the drag does
                // not also move the view; it is enabled again when the drag ends.
                obj.AddComponent<Event_Drag>().AddCall((pos)=> 
                {
                    MouseManager.Enabled = false;
                }, (pos)=> 
                {
                    obj.transform.localPosition += pos * GameConfig.UI_Height / Screen.height;
                }, (pos) => 
                {
                    MouseManager.Enabled = true;
                });
                break;
            case "slider_pifu":
                // Each slider forwards its value to the matching alpha setter on
                // MainManager.mModeRole.
                mBarPiFu = obj.GetComponent<Slider>();
                mBarPiFu.onValueChanged.AddListener((float a) => { MainManager.mModeRole.SetPifuAlpha(a); });
                break;
            case "slider_jirou":
                mBarJiRou = obj.GetComponent<Slider>();
                mBarJiRou.onValueChanged.AddListener((float a) => { MainManager.mModeRole.SetJirouAlpha(a); });
                break;
            case "slider_guge":
                mBarGuGe = obj.GetComponent<Slider>();
                mBarGuGe.onValueChanged.AddListener((float a) => { MainManager.mModeRole.SetGugeAlpha(a); });
                break;
            case "slider_neizang":
                mBarNeiZang = obj.GetComponent<Slider>();
                mBarNeiZang.onValueChanged.AddListener((float a) => { MainManager.mModeRole.SetNeiZangAlpha(a); });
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
            case "btn_setting":
                mBtnSetting = obj.GetComponent<Button>();
                break;
            case "text_all_hide_name":
                mTextHideName = obj.GetComponent<Text>();
                // Emptied here; ShowOrHideName sets the caption later.
                mTextHideName.text = string.Empty;
                break;
            case "img_quest":
                mImgQuestBG = obj.GetComponent<Image>();
                break;
            case "text_quest":
                mTextQuest = obj.GetComponent<Text>();
                // Emptied here; SetQuestIndex fills it with the current question.
                mTextQuest.text = string.Empty;
                break;
            case "btn_pre":
                mBtnPre = obj.GetComponent<Button>();
                break;
            case "btn_next":
                mBtnNext = obj.GetComponent<Button>();
                break;
            case "text_btn_next":
                mTextBtnNext = obj.GetComponent<Text>();
                mTextBtnNext.text = string.Empty;
                break;
            case "text_btn_pre":
                obj.GetComponent<Text>().text = DB_Text.GetText("134");
                break;
            case "lb_btn_list_show":
                obj.GetComponent<Text>().text = DB_Text.GetText("59"); break;
            case "lb_input_Placeholder":
                obj.GetComponent<Text>().text = DB_Text.GetText("62"); break;
            case "text_btn_node_content_info":
                obj.GetComponent<Text>().text = DB_Text.GetText("63"); break;
            case "text_btn_node_hide":
                obj.GetComponent<Text>().text = DB_Text.GetText("64"); break;
            case "text_btn_node_jingmai":
                obj.GetComponent<Text>().text = DB_Text.GetText("65"); break;
            case "text_btn_node_jingxuemai":
                obj.GetComponent<Text>().text = DB_Text.GetText("66"); break;
            case "text_btn_back":
                obj.GetComponent<Text>().text = DB_Text.GetText("67"); break;
            case "text_btn_func_select":
                obj.GetComponent<Text>().text = DB_Text.GetText("68"); break;
            case "text_btn_select":
                obj.GetComponent<Text>().text = DB_Text.GetText("150"); break;
            case "text_btn_setting":
                obj.GetComponent<Text>().text = DB_Text.GetText("70"); break;
            case "text_btn_reset":
                obj.GetComponent<Text>().text = DB_Text.GetText("151"); break;
            case "text_btn_rotate":
                obj.GetComponent<Text>().text = DB_Text.GetText("72"); break;
            case "text_btn_move":
                obj.GetComponent<Text>().text = DB_Text.GetText("73"); break;
            case "text_btn_func":
                obj.GetComponent<Text>().text = DB_Text.GetText("74"); break;
            case "text_setting_title":
                obj.GetComponent<Text>().text = DB_Text.GetText("75"); break;
            case "text_pifu":
                obj.GetComponent<Text>().text = DB_Text.GetText("76"); break;
            case "text_jirou":
                obj.GetComponent<Text>().text = DB_Text.GetText("77"); break;
            case "text_guge":
                obj.GetComponent<Text>().text = DB_Text.GetText("78"); break;
            case "text_neizang":
                obj.GetComponent<Text>().text = DB_Text.GetText("79"); break;
        }
    }
}
