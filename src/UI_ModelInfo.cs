/*
 * Builds and drives a Unity list panel for browsing model nodes, region points and a disease tree,
 * searching them by text, and showing or hiding the matching objects on the 3D model. Most
 * navigation goes through SetShowList. It destroys the current rows, shifts mCurSelectType into
 * mPreSelectType, adds a back row except at the root, calls one Show* builder that appends rows to
 * mNodeList, and then lays the rows out with SortList. Row callbacks feed back into SetShowList or
 * queue Event_NodeShow requests, and OnUpdate drains that queue within a time budget. OnUpdate
 * also handles rectangle selection and click-picking of NodeInfo objects. OnNodeAsset binds the
 * scene widgets by name before OnNodeLoad builds the root menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;
#region Main

public class UI_ModelInfo : UILayer
{
    /// <summary>
    /// Pending show/hide requests in arrival order. OnSelectNode appends to it, and
    /// _async_show_or_hide_node removes entries from the front on each OnUpdate.
    /// </summary>
    public List<Event_NodeShow> mEventList = new List<Event_NodeShow>();

    /// <summary>
    /// Rows currently in the scroll view, in display order. Every rebuild destroys their
    /// GameObjects and clears the list. SortList, RefershNodeSize and the manual layouts walk it by
    /// index, so list order is screen order.
    /// </summary>
    public List<Item_Model_Node> mNodeList = new List<Item_Model_Node>();
    /// <summary>
    /// Whether every model node currently shows its name UI. Only the btn_all_hide handler flips
    /// it.
    /// </summary>
    public bool mIsShowName = true;

    /// <summary>
    /// Every rebuild through SetShowList or ShowBuWeiXueWei moves the current type into this field
    /// before storing the new one. OnSelectType reads both fields to decide where the back row
    /// leads. Both are tested with bitwise AND, so NodeType values are used as flags.
    /// </summary>
    public NodeType mPreSelectType = NodeType.None;
    public NodeType mCurSelectType = NodeType.None;
    /// <summary>
    /// Bound from the "item_zhen_info" asset. It is shown while a disease-tree row is selected and
    /// hidden when that row is deselected.
    /// </summary>
    public Item_Model_ZhenInfo item_zhen_info;

    /// <summary>
    /// The type-2 disease row whose arrow was last opened, so opening a different one can close the
    /// earlier one first.
    /// </summary>
    private Item_Model_Node _expanded_node;


    /// <summary>
    /// Dispatches rows that are bound to a NodeType. The back row carries NodeType.None and picks a
    /// parent list from the selection state. Any other type opens its own list. The checks run in
    /// order and the first match wins. Previous-type checks come before current-type checks, so
    /// leaving a point list that was opened from JingXueMai, JingMai or QiJing reopens that list.
    /// </summary>
    public void OnSelectType(Item_Model_Node node, bool is_on)
    {
        if (node.mNodeType == NodeType.None)
        {
            // After one step back, mPreSelectType holds the list just left (for example XueWei). A
            // second back press therefore usually falls through to the current-type checks below.
            if ((mPreSelectType & NodeType.JingXueMai) > 0)
            {
                SetShowList(NodeType.JingXueMai);
            }
            else if ((mPreSelectType & NodeType.JingMai) > 0)
            {
                SetShowList(NodeType.JingMai);
            }
            else if ((mPreSelectType & NodeType.QiJing) > 0)
            {
                SetShowList(NodeType.QiJing);
            }
            else if ((mCurSelectType & NodeType.JiBingZhengZhuang) > 0)
            {
                // The symptom list's back row holds the section in db_jibingbuwei, set when
                // SetShowList builds that list. Passing it rebuilds that section's disease list.
                SetShowList(NodeType.JiBing, node.db_jibingbuwei);
            }
            else if ((mCurSelectType & NodeType.JiBing) > 0)
            {
                // From a disease list, back goes to the list of all sections.
                SetShowList(NodeType.JiBingBuWei);
            }
            else if ((mCurSelectType & NodeType.JiBingBuWei) > 0)
            {
                SetShowList(NodeType.None);
            }
            else if ((mCurSelectType & NodeType.XueWei) > 0)
            {
                // A point list reached without a remembered parent returns to the JingXueMai list.
                SetShowList(NodeType.JingXueMai);
            }
            else if (mCurSelectType == NodeType.BuWeiXiangQing)
            {
                // This is an exact comparison rather than a flag test. ShowBuWeiXueWei is where
                // this type is set as current.
                SetShowList(NodeType.FenBuQuXue);
            }
            else if (mCurSelectType != NodeType.None)
            {
                SetShowList(NodeType.None);
            }
        }
        else
        {
            // Root menu rows and the back row built by ShowBuWeiXueWei take this path, opening the
            // list for the row's own type.
            SetShowList(node.mNodeType);
        }
    }




    /// <summary>
    /// Region rows open a point detail view. That view rebuilds the list itself instead of going
    /// through SetShowList.
    /// </summary>
    public void OnSelectBuWei(Item_Model_Node node, bool is_on)
    {
        ShowBuWeiXueWei(node.db_buwei);
    }

    /// <summary>
    /// Handles a click on a DB_Node row. In a JingXueMai list the click drills into the node's
    /// points. In a QiJing list it drills in only if the node has points, and otherwise acts as a
    /// leaf. Everywhere else it toggles the node on the model through the event queue.
    /// </summary>
    public void OnSelectNode(Item_Model_Node node, bool is_on)
    {
        if ((mCurSelectType & NodeType.JingXueMai) > 0)
        {
            SetShowList(NodeType.XueWei, node.db_node);
        }
        else if ((mCurSelectType & NodeType.QiJing) > 0)
        {
            // A QiJing entry with an empty XueWei list cannot be opened, so it is toggled like an
            // ordinary node.
            if (node.db_node.XueWei.Count == 0)
            {
                node.SetSelectState(is_on);
                // Queued instead of applied at once; _async_show_or_hide_node applies it on a
                // later update. The final false requests no show effect.
                mEventList.Add(new Event_NodeShow(is_on, node.db_node, false));
            }
            else
            {
                SetShowList(NodeType.XueWei, node.db_node);
            }
        }
        else
        {
            // Turning on an organ first caps the skin and muscle sliders at
            // GameConfig.PiFuShowQiGuanAlpha. Setting Slider.value fires the onValueChanged
            // listener bound in OnNodeAsset, which applies the alpha to the model and calls
            // CheckNodeShow. Example: skin alpha 1 with a lower threshold drops to the threshold,
            // and an alpha already below it is kept.
            if (is_on && node.db_node.Has(NodeType.QiGuan))
            {
                if (MainManager.mModeRole.m_pifu_alpha > GameConfig.PiFuShowQiGuanAlpha)
                {
                    mBarPiFu.value = GameConfig.PiFuShowQiGuanAlpha;
                }
                if (MainManager.mModeRole.m_jirou_alpha > GameConfig.PiFuShowQiGuanAlpha)
                {
                    mBarJiRou.value = GameConfig.PiFuShowQiGuanAlpha;
                }
            }
            else if (is_on && node.db_node.Has(NodeType.GuGe))
            {
                if (MainManager.mModeRole.m_pifu_alpha > GameConfig.PiFuShowQiGuanAlpha)
                {
                    mBarPiFu.value = GameConfig.PiFuShowQiGuanAlpha;
                }
                if (MainManager.mModeRole.m_jirou_alpha > GameConfig.PiFuShowQiGuanAlpha)
                {
                    mBarJiRou.value = GameConfig.PiFuShowQiGuanAlpha;
                }
            }
            else if (is_on && node.db_node.Has(NodeType.JiRou))
            {
                if (MainManager.mModeRole.m_pifu_alpha > GameConfig.PiFuShowQiGuanAlpha)
                {
                    mBarPiFu.value = GameConfig.PiFuShowQiGuanAlpha;
                }
            }
            // Selection state and the queued event are applied for both on and off. Only switching
            // on lowers the alphas.
            node.SetSelectState(is_on);
            mEventList.Add(new Event_NodeShow(is_on, node.db_node, false));
        }
    }




    /// <summary>
    /// A section row opens the list of top-level diseases in that section.
    /// </summary>
    public void OnSelectJiBingBuWei(Item_Model_Node node, bool is_on)
    {
        SetShowList(NodeType.JiBing, node.db_jibingbuwei);
    }
    /// <summary>
    /// ShowJiBing binds this callback only to diseases with children. It opens the subtype and
    /// symptom tree for the disease.
    /// </summary>
    public void OnSelectJiBing(Item_Model_Node node, bool is_on)
    {
        SetShowList(NodeType.JiBingZhengZhuang, node.db_jibing);
    }

    /// <summary>
    /// Handles a click on any row of a disease tree. A type-2 row with children toggles its
    /// expansion. The path text is rebuilt from the row's ancestors, the treatment and info panels
    /// follow is_on, and the connector background is resized at the end.
    /// </summary>
    public void OnSelectJiBingZhengZhuang(Item_Model_Node node, bool is_on)
    {
        // Symptom rows under a subtype start inactive (see ShowJiBingZhengZhuang). SortList
        // positions only active rows, so re-laying out after SetArrow picks up whatever rows the
        // arrow change activated or deactivated.
        if (node.db_jibing.Type == 2 && node.db_jibing.ChildList.Count > 0)
        {
            node.SetArrow(is_on);
            if (is_on)
            {
                // Only the last opened subtype is tracked. Opening another one sends
                // SetArrow(false) to the earlier one.
                if (_expanded_node != null && _expanded_node != node)
                {
                    _expanded_node.SetArrow(false);
                }
                _expanded_node = node;
            }
            // SortList rewrites the content offsets, so the scroll position is saved and restored
            // to keep the list from jumping while rows expand.
            var pos = mScrollView.content.anchoredPosition;
            SortList();
            mScrollView.content.anchoredPosition = pos;
        }


        // A type-3 entry sits two levels below its top-level disease: its ParentID is the subtype,
        // and the subtype's ParentID is the disease. With is_on the path is
        // section/disease/subtype/symptom, with the symptom highlighted. With is_on false the
        // symptom is dropped and the subtype is highlighted.
        if (node.db_jibing.Type == 3)
        {
            // All three lookups must resolve, because their Name is read without a null check.
            var db_section = Data.FindData<DB_JiBingBuWei>(node.db_jibing.BuWei);
            var db_type = Data.FindData<DB_JiBing>(node.db_jibing.ParentID);
            var db_jibing = Data.FindData<DB_JiBing>(db_type.ParentID);

            if (is_on)
            {
                mTextFindPath.text = string.Format("/{0}/{1}/{2}/<color=#f92422>{3}</color>", db_section.Name, db_jibing.Name, db_type.Name, node.db_jibing.Name);
            }
            else
            {
                mTextFindPath.text = string.Format("/{0}/{1}/<color=#f92422>{2}</color>", db_section.Name, db_jibing.Name, db_type.Name);
            }
        }
        else if (node.db_jibing.Type == 2)
        {
            var db_section = Data.FindData<DB_JiBingBuWei>(node.db_jibing.BuWei);
            var db_jibing = Data.FindData<DB_JiBing>(node.db_jibing.ParentID);


            if (is_on)
            {
                mTextFindPath.text = string.Format("/{0}/{1}/<color=#f92422>{2}</color>", db_section.Name, db_jibing.Name, node.db_jibing.Name);
            }
            else
            {
                mTextFindPath.text = string.Format("/{0}/<color=#f92422>{1}</color>", db_section.Name, db_jibing.Name);
            }
        }
        else
        {
            var db_section = Data.FindData<DB_JiBingBuWei>(node.db_jibing.BuWei);
            mTextFindPath.text = string.Format("/{0}/<color=#f92422>{1}</color>", db_section.Name, node.db_jibing.Name);
        }

        // Showing the treatment passes the row itself to MainManager, while the info panel
        // receives the row's disease record.
        if (is_on)
        {
            MainManager.ShowLiaoFa(node);
            item_zhen_info.Show(node.db_jibing);
        }
        else
        {
            MainManager.HideLiaoFa();
            item_zhen_info.Hide();
        }

        // Expanding or collapsing changes how many rows are active, so the connector background
        // height is recomputed.
        RefershNodeSize();
    }

    /// <summary>
    /// Sizes the vertical connector background of the list's header row. It counts every active
    /// row, including the back row, and remembers the last active row that has mImgMaiLuoBG. That
    /// row's background becomes 240 wide and mItemHeight × (count − 1) tall. Example: back row,
    /// header and four active children give a count of 6, so the height is 5 × the header's item
    /// height.
    /// </summary>
    void RefershNodeSize()
    {
        var count = 0;
        Item_Model_Node mailuo = null;
        for (int i = 0; i < mNodeList.Count; i++)
        {
            if (mNodeList[i].gameObject.activeSelf)
            {
                count++;
                // If several active rows carry a background image, the last one in list order is
                // the one resized.
                if (mNodeList[i].mImgMaiLuoBG != null)
                {
                    mailuo = mNodeList[i];
                }
            }
        }
        if (mailuo != null)
        {
            mailuo.mImgMaiLuoBG.rectTransform.sizeDelta = new Vector2(240, mailuo.mItemHeight * (count - 1));
        }
    }



    /// <summary>
    /// Builds a region's point detail without SetShowList. It adds its own back row, a header row
    /// for the region, one row per DB_Node whose BuWei contains the region's BuWei, and then lays
    /// the rows out directly. Unlike SortList, this layout places every row whether active or not.
    /// </summary>
    public void ShowBuWeiXueWei(DB_BuWei buwei)
    {
        foreach(var node in mNodeList)
        {
            Destroy(node.gameObject);
        }
        mNodeList.Clear();


        // The selection state is shifted the same way SetShowList does, so later back navigation
        // sees this view as current.
        mPreSelectType = mCurSelectType;
        mCurSelectType = NodeType.BuWeiXiangQing;

        var item = this.AddItem<Item_Model_Node>(mItemMenuBack,mScrollView.content);
        // The back row's type matches the list the region came from. ErXue regions are listed by
        // ShowErXueBuWei, QiXue regions by ShowJingWaiXue and BuWeiType.None regions by
        // ShowFenBuQuXue, so back reopens that list through OnSelectType's non-None branch.
        switch (buwei.Type)
        {
            case BuWeiType.ErXue:
                item.InitData(NodeType.ErXue, OnSelectType, DB_Text.GetText("2"));
                break;
            case BuWeiType.QiXue:
                item.InitData(NodeType.JingWaiXue, OnSelectType, DB_Text.GetText("2"));
                break;
            default:
                item.InitData(NodeType.FenBuQuXue, OnSelectType, DB_Text.GetText("2"));
                break;
        }
        mNodeList.Add(item);

        mTextFindPath.text = string.Format("/{0}", buwei.Name);

        var itemmailuo = this.AddItem<Item_Model_Node>(mItemNodeMaiLuo,mScrollView.content);
        itemmailuo.InitData(buwei, OnSelectBuWei);
        mNodeList.Add(itemmailuo);

        // Scans every DB_Node in data order, so rows appear in table order rather than in any
        // per-region order.
        var datalist = Data.GetData<DB_Node>();
        for (int i = 0; i < datalist.Count; i++)
        {
            if (datalist[i].BuWei.Contains(buwei.BuWei))
            {
                item = this.AddItem<Item_Model_Node>(mItemNodeXueWei,mScrollView.content);
                item.InitData(datalist[i], OnSelectNode);
                mNodeList.Add(item);
            }
        }
        // item now refers to the last row added, and that row hides its trailing connector
        // line.
        if (item != null)
        {
            // If no node matched, item still refers to the back row added above, so that row is
            // the one affected.
            item.SetShowLine(false);
        }
        RefershNodeSize();
        // Rows stack downward from the top. Each row's centre is placed at height − mItemHeight/2
        // − 10, using integer halving. Example: heights 60 then 80 put the first centre at −40 and
        // the second at −60 − 40 − 10 = −110, leaving height at −140.
        var height = 0;
        for (int i = 0, count = mNodeList.Count; i < count; i++)
        {
            (mNodeList[i].transform as RectTransform).anchoredPosition = new Vector3(0, (height - (mNodeList[i].mItemHeight >> 1) - 10));
            height -= mNodeList[i].mItemHeight;
        }

        var max = mScrollView.content.offsetMax;

        // Rows span from −10 down to height − 10, so 20 − height leaves a 10-unit margin above and
        // below. Content is never made shorter than the viewport: with height −140 it is max(160,
        // viewport height).
        max.y = Mathf.Max(20 - height, mScrollView.GetComponent<RectTransform>().rect.height);

        mScrollView.content.offsetMax = max;
        // Zeroing offsetMin keeps the content's lower-left corner on its anchors, so only
        // offsetMax sets its size.
        mScrollView.content.offsetMin = Vector2.zero;
        UITools.MoveScroll(mScrollView, Align.Top);
    }

    /// <summary>
    /// Root menu: ten fixed categories in display order, each opening its list through
    /// OnSelectType. SetShowList adds no back row before calling this.
    /// </summary>
    public void ShowMainMenu()
    {
        mTextFindPath.text = "/";
        List<NodeType> list = new List<NodeType>();

        list.Add(NodeType.JiBingBuWei);
        list.Add(NodeType.JingMai);
        list.Add(NodeType.QiJing);
        list.Add(NodeType.JingXueMai);
        list.Add(NodeType.JingWaiXue);
        list.Add(NodeType.FenBuQuXue);
        list.Add(NodeType.ErXue);
        list.Add(NodeType.GuGe);
        list.Add(NodeType.JiRou);
        list.Add(NodeType.QiGuan);

        for (int i = 0; i < list.Count; i++)
        {
            var item = this.AddItem<Item_Model_Node>(mItemNodeInfo, mScrollView.content);
            item.InitData(list[i], OnSelectType);
            mNodeList.Add(item);
        }
    }

    /// <summary>
    /// Two modes. With a node, it adds a header row for that node and then its points using the
    /// point-row template. Without a node, it lists every XueWei node using the plain info-row
    /// template with no header.
    /// </summary>
    public void ShowXueWei(DB_Node db_node)
    {
        Item_Model_Node item = null;
        GameObject row_template;
        if (db_node != null)
        {
            mTextFindPath.text = string.Format("/{0}", db_node.Name);
            item = this.AddItem<Item_Model_Node>(mItemNodeMaiLuo,mScrollView.content);
            item.InitData(db_node, OnSelectNode);
            mNodeList.Add(item);
            row_template = mItemNodeXueWei;
        }
        else
        {
            mTextFindPath.text = "/" + GameConfig.GetTypeName(NodeType.XueWei);
            row_template = mItemNodeInfo;
        }
        // Cleared so that the header row above never receives SetShowLine(false) as the last row.
        item = null;

        // An explicit XueWei list is used in its own order. Otherwise the method falls back to
        // every XueWei-typed node, limited when a parent is given to IDs that start with the
        // parent's ID; for example, a parent ID "AB" matches "AB1" and "AB12".
        if (db_node != null && db_node.XueWei.Count > 0)
        {
            for (int i = 0; i < db_node.XueWei.Count; i++)
            {
                var node = Data.FindData<DB_Node>(db_node.XueWei[i]);
                item = this.AddItem<Item_Model_Node>(row_template,mScrollView.content);
                item.InitData(node, OnSelectNode);
                mNodeList.Add(item);
            }
        }
        else
        {
            var list = Data.GetData<DB_Node>();
            var header_item_list = new List<Item_Model_Node>();

            Item_Model_Node header_item = null;
            if (db_node != null)
            {
                // The header is created before its children so it sits above them in mNodeList. It
                // is initialised only after the scan, with the child rows collected in
                // header_item_list.
                header_item = this.AddItem<Item_Model_Node>(row_template,mScrollView.content);
                mNodeList.Add(header_item);
            }


            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Has(NodeType.XueWei))
                {
                    if (db_node == null || list[i].ID.StartsWith(db_node.ID))
                    {
                        item = this.AddItem<Item_Model_Node>(row_template,mScrollView.content);
                        item.InitData(list[i], OnSelectNode);
                        mNodeList.Add(item);
                        header_item_list.Add(item);
                    }
                }
            }

            if (header_item != null)
            {
                header_item.InitData(header_item_list, OnSelectNode);
            }
        }

        // The final point row hides its trailing connector line. The connector background is then
        // sized to the new row count.
        if (item != null)
        {
            item.SetShowLine(false);
        }
        RefershNodeSize();
    }

    /// <summary>
    /// Lists only regions of type QiXue. Each row opens that region's point detail.
    /// </summary>
    public void ShowJingWaiXue()
    {
        mTextFindPath.text = "/" + GameConfig.GetTypeName(NodeType.JingWaiXue);
        var buweilist = Data.GetData<DB_BuWei>();
        for (int i = 0; i < buweilist.Count; i++)
        {
            if (buweilist[i].Type == BuWeiType.QiXue)
            {
                var item = this.AddItem<Item_Model_Node>(mItemNodeInfo,mScrollView.content);
                item.InitData(buweilist[i], OnSelectBuWei);
                mNodeList.Add(item);
            }
        }
    }

    /// <summary>
    /// Lists only regions of type ErXue. Each row opens the region's point detail, and its back row
    /// returns here.
    /// </summary>
    public void ShowErXueBuWei()
    {
        mTextFindPath.text = "/" + GameConfig.GetTypeName(NodeType.ErXue);
        var buweilist = Data.GetData<DB_BuWei>();
        for (int i = 0; i < buweilist.Count; i++)
        {
            if (buweilist[i].Type == BuWeiType.ErXue)
            {
                var item = this.AddItem<Item_Model_Node>(mItemNodeInfo,mScrollView.content);
                item.InitData(buweilist[i], OnSelectBuWei);
                mNodeList.Add(item);
            }
        }
    }


    /// <summary>
    /// Lists regions whose type is BuWeiType.None, the same type that ShowBuWeiXueWei's default
    /// branch returns to.
    /// </summary>
    public void ShowFenBuQuXue()
    {
        mTextFindPath.text = "/" + GameConfig.GetTypeName(NodeType.FenBuQuXue);
        var buweilist = Data.GetData<DB_BuWei>();
        for (int i = 0; i < buweilist.Count; i++)
        {
            if (buweilist[i].Type == BuWeiType.None)
            {
                var item = this.AddItem<Item_Model_Node>(mItemNodeInfo,mScrollView.content);
                item.InitData(buweilist[i], OnSelectBuWei);
                mNodeList.Add(item);
            }
        }
    }


    /// <summary>
    /// Every disease section is listed without filtering. Each row opens that section's diseases.
    /// </summary>
    public void ShowJiBingBuWei()
    {
        mTextFindPath.text = "/" + GameConfig.GetTypeName(NodeType.JiBingBuWei);
        var buweilist = Data.GetData<DB_JiBingBuWei>();
        for (int i = 0; i < buweilist.Count; i++)
        {
            var item = this.AddItem<Item_Model_Node>(mItemNodeInfo,mScrollView.content);
            item.InitData(buweilist[i], OnSelectJiBingBuWei);
            mNodeList.Add(item);
        }
    }

    /// <summary>
    /// Lists the Type 1 (top-level) diseases whose BuWei equals this section's ID. A disease with
    /// children opens its tree. A childless disease is handled directly as a selectable entry by
    /// OnSelectJiBingZhengZhuang.
    /// </summary>
    public void ShowJiBing(DB_JiBingBuWei db_buwei)
    {
        mTextFindPath.text = string.Format("/{0}", db_buwei.Name);
        var jibinglist = Data.GetData<DB_JiBing>();
        for (int i = 0; i < jibinglist.Count; i++)
        {
            if (jibinglist[i].Type == 1 && jibinglist[i].BuWei == db_buwei.ID)
            {
                var item = this.AddItem<Item_Model_Node>(mItemNodeInfo, mScrollView.content);
                if (jibinglist[i].ChildList.Count > 0)
                {
                    item.InitData(jibinglist[i], OnSelectJiBing);
                }
                else
                {
                    item.InitData(jibinglist[i], OnSelectJiBingZhengZhuang);
                }

                mNodeList.Add(item);
            }
        }
    }

    /// <summary>
    /// With children, it builds a header for the disease, one row per subtype, and beneath each
    /// subtype that has children its symptom rows. The symptom rows start inactive and are
    /// registered in the subtype's mItemList, so SortList skips them until the subtype is expanded.
    /// Without children, it shows the disease as a single row.
    /// </summary>
    public void ShowJiBingZhengZhuang(DB_JiBing db_node)
    {
        var buwei = Data.FindData<DB_JiBingBuWei>(db_node.BuWei);
        mTextFindPath.text = string.Format("/{0}/<color=#f92422>{1}</color>", buwei.Name, db_node.Name);
        if (db_node.ChildList.Count > 0)
        {
            var item = this.AddItem<Item_Model_Node>(mItemNodeMaiLuo, mScrollView.content);
            item.InitData(db_node, OnSelectJiBingZhengZhuang);
            mNodeList.Add(item);

            Item_Model_Node subtype_item = null;
            for (int i = 0; i < db_node.ChildList.Count; i++)
            {
                subtype_item = this.AddItem<Item_Model_Node>(mItemNodeXueWei, mScrollView.content);
                subtype_item.InitData(db_node.ChildList[i], OnSelectJiBingZhengZhuang);
                mNodeList.Add(subtype_item);

                if (db_node.ChildList[i].ChildList.Count > 0)
                {
                    // The arrow marks subtypes that can expand; subtypes with no symptoms get no
                    // arrow and no hidden rows.
                    subtype_item.ShowArrow();

                    Item_Model_Node symptom_item = null;
                    foreach (var node in db_node.ChildList[i].ChildList)
                    {
                        symptom_item = this.AddItem<Item_Model_Node>(mItemNodeBingZheng, mScrollView.content);
                        symptom_item.InitData(node, OnSelectJiBingZhengZhuang);
                        symptom_item.HideLine();
                        // Inactive rows take no space in SortList and are not counted by
                        // RefershNodeSize.
                        symptom_item.gameObject.SetActive(false);
                        mNodeList.Add(symptom_item);
                        subtype_item.mItemList.Add(symptom_item);
                    }
                }
            }
            // Only the last subtype row hides its connector line; the symptom rows already hid
            // theirs through HideLine.
            if (subtype_item != null)
            {
                subtype_item.SetShowLine(false);
            }
            RefershNodeSize();
        }
        else
        {
            var item = this.AddItem<Item_Model_Node>(mItemNodeInfo,mScrollView.content);
            item.InitData(db_node, OnSelectJiBingZhengZhuang);
            mNodeList.Add(item);
        }
    }

    /// <summary>
    /// Lists every DB_Node carrying the given flag, in table order, each toggled through
    /// OnSelectNode.
    /// </summary>
    public void ShowNodeByType(NodeType type)
    {
        mTextFindPath.text = "/" + GameConfig.GetTypeName(type);
        var datalist = Data.GetData<DB_Node>();
        for (int i = 0; i < datalist.Count; i++)
        {
            if (datalist[i].Has(type))
            {
                var item = this.AddItem<Item_Model_Node>(mItemNodeInfo,mScrollView.content);
                item.InitData(datalist[i], OnSelectNode);
                mNodeList.Add(item);
            }
        }
    }

    /// <summary>
    /// Central list rebuild. It destroys the old rows, records the selection change, adds a back
    /// row unless type is None, calls the first builder whose flag matches, lays out active rows
    /// and scrolls to the top. For JiBing, db must be a DB_JiBingBuWei, and for JiBingZhengZhuang
    /// it must be a DB_JiBing; the builders dereference the cast result.
    /// </summary>
    public void SetShowList(NodeType type, DBBase db = null)
    {
        foreach(var node in mNodeList)
        {
            Destroy(node.gameObject);
        }
        mNodeList.Clear();

        mPreSelectType = mCurSelectType;
        mCurSelectType = type;

        // The back row always carries NodeType.None, so clicking it runs OnSelectType's
        // back-navigation branch.
        Item_Model_Node itemback = null;
        if (type != NodeType.None)
        {
            itemback = this.AddItem<Item_Model_Node>(mItemMenuBack,mScrollView.content);
            itemback.InitData(NodeType.None, OnSelectType);
            mNodeList.Add(itemback);
        }

        // Tests run in this fixed order, so a type that shares bits with more than one flag goes
        // to the earliest matching branch.
        if (type == NodeType.None)
        {
            ShowMainMenu();
        }
        else if ((type & NodeType.XueWei) > 0)
        {
            ShowXueWei(db as DB_Node);
        }
        else if ((type & NodeType.JingWaiXue) > 0)
        {
            ShowJingWaiXue();
        }
        else if ((type & NodeType.ErXue) > 0)
        {
            ShowErXueBuWei();
        }
        else if ((type & NodeType.FenBuQuXue) > 0)
        {
            ShowFenBuQuXue();
        }
        else if ((type & NodeType.JingXueMai) > 0)
        {
            ShowNodeByType(NodeType.JingXueMai);
        }
        else if ((type & NodeType.JingMai) > 0)
        {
            ShowNodeByType(NodeType.JingMai);
        }
        else if ((type & NodeType.QiGuan) > 0)
        {
            ShowNodeByType(NodeType.QiGuan);
        }
        else if ((type & NodeType.JiBingBuWei) > 0)
        {
            ShowJiBingBuWei();
        }
        else if ((type & NodeType.JiBing) > 0)
        {
            ShowJiBing(db as DB_JiBingBuWei);
        }
        else if ((type & NodeType.JiBingZhengZhuang) > 0)
        {
            // itemback is non-null here because type is not None. Storing the disease's section on
            // the back row lets OnSelectType rebuild that section's disease list.
            itemback.db_jibingbuwei = Data.FindData<DB_JiBingBuWei>((db as DB_JiBing).BuWei);
            ShowJiBingZhengZhuang(db as DB_JiBing);
        }
        else if ((type & NodeType.GuGe) > 0)
        {
            ShowNodeByType(NodeType.GuGe);
        }
        else if ((type & NodeType.JiRou) > 0)
        {
            ShowNodeByType(NodeType.JiRou);
        }
        else if ((type & NodeType.QiJing) > 0)
        {
            ShowNodeByType(NodeType.QiJing);
        }

        // Runs after every builder, so each list starts laid out from the top and scrolled to the
        // top.
        SortList();

        UITools.MoveScroll(mScrollView, Align.Top);

    }

    /// <summary>
    /// Same stacking as the manual layouts, but inactive rows are skipped and so take no vertical
    /// space. Collapsed symptom rows therefore leave no gaps. See ShowBuWeiXueWei for the worked
    /// layout numbers.
    /// </summary>
    public void SortList()
    {
        var height = 0;

        for (int i = 0, count = mNodeList.Count; i < count; i++)
        {
            if (mNodeList[i].gameObject.activeSelf)
            {
                (mNodeList[i].transform as RectTransform).anchoredPosition = new Vector3(0, (height - (mNodeList[i].mItemHeight >> 1) - 10));
                height -= mNodeList[i].mItemHeight;
            }
        }

        var max = mScrollView.content.offsetMax;

        max.y = Mathf.Max(20 - height, mScrollView.GetComponent<RectTransform>().rect.height);

        mScrollView.content.offsetMax = max;
        mScrollView.content.offsetMin = Vector2.zero;
    }

    /// <summary>
    /// Scratch position shared by IsShowNode (screen position) and SetNodeBtn (UI position).
    /// </summary>
    Vector2 __pos;
    /// <summary>
    /// Returns true as soon as any scene object registered for the node's ID projects inside the
    /// screen rectangle spanned by pos1 and pos2. IDs starting with "EX-" are never selected this
    /// way. Assigning the projection to a Vector2 drops its depth component.
    /// </summary>
    public bool IsShowNode(DB_Node db, Vector2 pos1, Vector2 pos2)
    {
        if (db.ID.StartsWith("EX-"))
        {
            return false;
        }
        var nodelist = NodeManager.FindNode(db.ID);
        for (int i = 0; i < nodelist.Count; i++)
        {
            __pos = Camera.main.WorldToScreenPoint(nodelist[i].transform.position);

            // Min and max normalise the two corners, so the drag may run in any direction.
            if (__pos.x < Mathf.Min(pos1.x, pos2.x) || __pos.x > Mathf.Max(pos1.x, pos2.x) || __pos.y < Mathf.Min(pos1.y, pos2.y) || __pos.y > Mathf.Max(pos1.y, pos2.y))
            {
                continue;
            }
            else
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Collects every DB_Node with a projection inside the box and hands them to item_select_func.
    /// The return value tells _end_select whether anything was found and the camera should
    /// re-anchor.
    /// </summary>
    public bool SetShowNode(Vector2 pos1, Vector2 pos2)
    {
        var list = Data.GetData<DB_Node>();
        var newlist = new List<DB_Node>();
        for (int i = 0; i < list.Count; i++)
        {
            if (IsShowNode(list[i], pos1, pos2))
            {
                newlist.Add(list[i]);
            }
        }
        if (newlist.Count > 0)
        {
            item_select_func.Show(this, newlist);
            return true;
        }
        return false;
    }



    /// <summary>
    /// Real time at the start of the current drain, used as the time budget's start.
    /// </summary>
    float __time;
    /// <summary>
    /// Applies queued requests front first. After each one it checks elapsed real time against
    /// GameConfig.WaitTime, so at least one request is applied per call when the queue is
    /// non-empty. Whatever is left waits for the next OnUpdate, in the same order.
    /// </summary>
    public void _async_show_or_hide_node()
    {
        __time = Time.realtimeSinceStartup;
        while (mEventList.Count > 0)
        {
            if (mEventList[0].mIsShow)
            {
                MainManager.ShowNode(mEventList[0].db_node, mEventList[0].mIsShowEffect);
            }
            else
            {
                MainManager.HideNode(mEventList[0].db_node);
            }
            mEventList.RemoveAt(0);

            if (Time.realtimeSinceStartup > __time + GameConfig.WaitTime)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Switches a button between its selected and normal look by swapping the sprite and the text
    /// and shadow colours, and changing the font size between 20 and 18. The image is resized to
    /// the sprite's own rect. The image needs a Text child carrying a Shadow component.
    /// </summary>
    public void SetBtnSelect(Image img, bool is_select)
    {
        Sprite sprite;
        var txt = img.GetComponentInChildren<Text>();
        var shadow = txt.GetComponent<Shadow>();
        if (is_select)
        {
            sprite = ResManager.Img_Select;
            txt.color = new Color32(94, 166, 217, 255);
            shadow.effectColor = new Color32(94, 166, 217, 255);
            txt.fontSize = 20;
        }
        else
        {
            sprite = ResManager.Img_Normal;
            txt.color = new Color32(112, 112, 112, 255);
            shadow.effectColor = new Color32(112, 112, 112, 255);
            txt.fontSize = 18;
        }
        img.sprite = sprite;
        img.rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
    }

    /// <summary>
    /// Listener on the search field. It resets the selection state, clears the rows and swaps the
    /// search and clear buttons. Then an empty value shows the root menu, a value exactly equal to
    /// one of the category words opens that category, and any other value runs a free-text search
    /// over nodes and diseases.
    /// </summary>
    public void OnValueChange(string val)
    {
        mPreSelectType = NodeType.None;
        mCurSelectType = NodeType.None;

        // Rows are destroyed here, and SetShowList destroys them again only after this clear, so
        // nothing is freed twice.
        foreach (var node in mNodeList)
        {
            Destroy(node.gameObject);
        }
        mNodeList.Clear();

        if (string.IsNullOrEmpty(val))
        {
            mBtnSearch.gameObject.SetActive(true);
            mBtnClear.gameObject.SetActive(false);
        }
        else
        {
            mBtnSearch.gameObject.SetActive(false);
            mBtnClear.gameObject.SetActive(true);
        }

        if (string.IsNullOrEmpty(val))
        {
            SetShowList(NodeType.None);
        }
        else
        {
            // Category words are compared exactly with DB_Text entries, with no case folding or
            // trimming.
            if (val == DB_Text.GetText("25"))
            {
                SetShowList(NodeType.JingXueMai);
            }
            else if (val == DB_Text.GetText("26"))
            {
                SetShowList(NodeType.JingMai);
            }
            else if (val == DB_Text.GetText("36"))
            {
                SetShowList(NodeType.XueWei);
            }
            else if (val == DB_Text.GetText("27"))
            {
                SetShowList(NodeType.QiGuan);
            }
            else if (val == DB_Text.GetText("45"))
            {
                SetShowList(NodeType.GuGe);
            }
            else if (val == DB_Text.GetText("46"))
            {
                SetShowList(NodeType.JiRou);
            }
            else if (val == DB_Text.GetText("48"))
            {
                SetShowList(NodeType.QiJing);
            }
            else
            {
                // The free-text search is case-insensitive and matches a substring of name,
                // attribute, ID or pinyin, and only unlocked nodes are considered. A node whose
                // whole name equals the query is inserted at the front, so with several exact
                // matches the last one found ends up first.
                mTextFindPath.text = "/" + val;

                var datalist = Data.GetData<DB_Node>();
                foreach (var node in datalist)
                {
                    if (QuanXianManager.IsUnlock(node))
                    {
                        if (node.Name.ToLower().Contains(val.ToLower()) || node.Attr.ToLower().Contains(val.ToLower()) || node.ID.ToLower().Contains(val.ToLower()) || node.PinYin.ToLower().Contains(val.ToLower()))
                        {
                            var itm = this.AddItem<Item_Model_Node>(mItemNodeInfo,mScrollView.content);
                            itm.InitData(node, OnSelectNode);
                            if (node.Name.ToLower() == val.ToLower())
                            {
                                mNodeList.Insert(0, itm);
                            }
                            else
                            {
                                mNodeList.Add(itm);
                            }
                        }
                    }
                }

                // A matching disease entry at any depth is walked up through ParentID to its Type
                // 1 ancestor. db_list keeps each ancestor to a single row even when several of its
                // descendants match.
                var jibinglist = Data.GetData<DB_JiBing>();
                var db_list = new List<DB_JiBing>();
                foreach (var jibing in jibinglist)
                {
                    var node = jibing;
                    if (node.Name.ToLower().Contains(val.ToLower()))
                    {
                        // Every ParentID chain from a matching entry must reach a Type 1 entry, or
                        // FindData's result is dereferenced on the next pass.
                        while (node.Type != 1)
                        {
                            node = Data.FindData<DB_JiBing>(node.ParentID);
                        }
                        if (!db_list.Contains(node))
                        {
                            var itm = this.AddItem<Item_Model_Node>(mItemNodeInfo,mScrollView.content);
                            // Ancestors without children also get OnSelectJiBing.
                            // ShowJiBingZhengZhuang then shows them as a single row.
                            itm.InitData(node, OnSelectJiBing);
                            db_list.Add(node);
                            mNodeList.Add(itm);
                        }
                    }
                }

                // Search results are laid out here, without SetShowList, so there is no back row
                // and mCurSelectType stays None. Every result row is placed, and none is inactive.
                var height = 0;

                for (int i = 0, count = mNodeList.Count; i < count; i++)
                {
                    (mNodeList[i].transform as RectTransform).anchoredPosition = new Vector3(0, (height - (mNodeList[i].mItemHeight >> 1) - 10));
                    height -= mNodeList[i].mItemHeight;
                }

                var max = mScrollView.content.offsetMax;

                max.y = Mathf.Max(20 - height, mScrollView.GetComponent<RectTransform>().rect.height);

                mScrollView.content.offsetMax = max;
                mScrollView.content.offsetMin = Vector2.zero;

                UITools.MoveScroll(mScrollView, Align.Top);
            }
        }
    }

    /// <summary>
    /// mIsSelect is rectangle-select mode, mSelectPos is the fixed corner where the drag began, and
    /// mSelectLine1 is the drawn outline. The outline is null whenever no drag is in progress,
    /// which OnUpdate relies on to tell starting from continuing.
    /// </summary>
    public bool mIsSelect = false;
    public Vector2 mSelectPos = Vector2.zero;
    public VectorLine mSelectLine1;

    /// <summary>
    /// Starts with a zero-length line at the press point; _update_select reshapes it each frame.
    /// </summary>
    public void _start_select(Vector2 pos)
    {
        mSelectPos = pos;
        mSelectLine1 = VectorLine.SetLine(Color.white, mSelectPos, mSelectPos);
    }

    public void _update_select(Vector2 pos)
    {
        // The five points trace a closed rectangle: start corner, the corner under it, the
        // pointer, the corner beside it, and back to the start.
        mSelectLine1.Resize(new Vector2[] { mSelectPos, new Vector2(mSelectPos.x, pos.y), pos, new Vector2(pos.x, mSelectPos.y), mSelectPos });
        mSelectLine1.Draw();
    }

    /// <summary>
    /// Select mode ends on every release. A drag of 20 pixels or less counts as a tap and selects
    /// nothing. On a hit, the camera is anchored at the box centre with the box height as a
    /// fraction of the screen. Example: corners (100,200) and (300,500) on a 1000-pixel-high screen
    /// give centre (200,350) and 0.3.
    /// </summary>
    public void _end_select(Vector2 pos)
    {
        _cancel_select();
        if (Vector2.Distance(mSelectPos, pos) > 20)
        {
            if (SetShowNode(mSelectPos, pos))
            {
                MainManager.SetAnchor((mSelectPos + pos) / 2, Mathf.Abs(mSelectPos.y - pos.y) / Screen.height);
            }
        }
    }

    /// <summary>
    /// Clears mIsSelect before calling SetRotateOrMove, so that method's own check does not call
    /// back into this one. It also restores the rotate/move button's selected look.
    /// </summary>
    public void _cancel_select()
    {
        VectorLine.Destroy(ref mSelectLine1);
        mIsSelect = false;
        SetBtnSelect(mBtnSelect.image, false);

        SetRotateOrMove(MouseManager.mIsRotate);
    }



    /// <summary>
    /// __pre_node is the NodeInfo under the pointer at press time, and __click_pos is where that
    /// press happened. The release must land on the same node near that point to count as a click.
    /// </summary>
    private NodeInfo __pre_node;
    private Vector3 __click_pos;

    /// <summary>
    /// Sum of squared per-frame drag deltas of the function buttons, reset at each drag start and
    /// checked in OnButtonClick.
    /// </summary>
    private float _move_rang = 0;

    /// <summary>
    /// Every frame the show/hide queue is drained first. In select mode, this method only manages
    /// the selection rectangle and returns before MouseManager.MouseUpdate, so the camera does not
    /// move while drawing. Otherwise it handles node picking and then camera input.
    /// </summary>
    public override void OnUpdate()
    {
        _async_show_or_hide_node();

        if (mIsSelect)
        {
            if (mSelectLine1 == null)
            {
                // A drag starts only from a press that is not over UI. Touch input is read through
                // Input.mousePosition, like mouse input.
                if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
                {
                    if (!UITools.IsTouchUI())
                    {
                        _start_select(Input.mousePosition);
                    }
                }
            }
            else
            {
                // A mouse release or a cancelled touch ends the rectangle; any other frame resizes
                // it to the pointer.
                if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Canceled))
                {
                    _end_select(Input.mousePosition);
                }
                else
                {
                    _update_select(Input.mousePosition);
                }
            }
            return;
        }
        else
        {
            if (!UITools.IsTouchUI())
            {
                if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
                {
                    // Any press outside the UI first closes the list, the node buttons and the
                    // selection popup, even when it then hits a node.
                    HideListInfo(true);
                    HideNodeBtn();
                    item_select_func.Hide();
                    var go = Tools.GetTouchGameObject(Input.mousePosition);
                    if (go != null)
                    {
                        __pre_node = go.GetComponentInParent<NodeInfo>();
                        if (__pre_node == null)
                        {
                            SetNodeBtn(false);
                        }
                        else
                        {
                            __click_pos = Input.mousePosition;
                        }
                    }
                    else
                    {
                        SetNodeBtn(false);
                    }
                }

                // A click counts only if the release is under 50 pixels from the press, hits the
                // same NodeInfo and that node is unlocked. A highlighted node toggles its own
                // visibility. A shown, non-highlighted node opens the node buttons instead.
                if (__pre_node != null)
                {
                    if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Canceled))
                    {
                        if (Vector2.Distance(Input.mousePosition, __click_pos) < 50)
                        {
                            var go = Tools.GetTouchGameObject(Input.mousePosition);
                            if (go != null)
                            {
                                var node = go.GetComponentInParent<NodeInfo>();
                                if (node == __pre_node && QuanXianManager.IsUnlock(node.db_node))
                                {
                                    if (node.IsHighLight)
                                    {
                                        if (node.IsShow)
                                        {
                                            node.Hide();
                                        }
                                        else
                                        {
                                            node.Show();
                                        }
                                    }
                                    else
                                    {
                                        if (node.IsShow)
                                        {
                                            SetNodeBtn(true);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // Camera input runs only outside select mode, because select mode returns earlier.
        MouseManager.MouseUpdate();
    }
    public void LateUpdate()
    {
        // Runs every frame after input and layout and forces the vertical scrollbar's handle size
        // to 0.
        mScrollView.verticalScrollbar.size = 0;
    }

    #region Widget info items

    /// <summary>
    /// Template and container references bound by OnNodeAsset. The row templates are deactivated
    /// there, and each list row is a copy of one of them added under the scroll view's content.
    /// </summary>
    public GameObject mItemInfo;
    public Transform mItemContent;
    /// <summary>
    /// All list rows live under this ScrollRect's content, whose offsets the layout code rewrites
    /// on every rebuild.
    /// </summary>
    public ScrollRect mScrollView;
    public GameObject mItemNodeInfo;
    /// <summary>
    /// Template for the back row, also used as the first row of a region's point detail.
    /// </summary>
    public GameObject mItemMenuBack;
    /// <summary>
    /// Header-row template. Rows made from it can carry the connector background that
    /// RefershNodeSize stretches.
    /// </summary>
    public GameObject mItemNodeMaiLuo;
    public GameObject mItemNodeXueWei;
    /// <summary>
    /// Template for the symptom rows of the disease tree, which start inactive.
    /// </summary>
    public GameObject mItemNodeBingZheng;
    #endregion

    #region Find Widgets
    /// <summary>
    /// Search field; OnEnter registers OnValueChange on it.
    /// </summary>
    public InputField mInputFind;

    public GameObject mObjListInfo;
    public Button mBtnShowList;
    /// <summary>
    /// Breadcrumb path above the list, rewritten by every builder and by disease-row clicks.
    /// </summary>
    public Text mTextFindPath;
    public Button mBtnSearch;
    public Button mBtnClear;

    public Button mBtnFunc;
    public Button mBtnFuncSelect;
    public Button mBtnSelect;
    public Button mBtnRotate;
    public Button mBtnReset;
    public Button mBtnSetting;

    public Button mBtnHideName;

    public Text mTextHideName;
    public Text mTextBiaoChi;
    public Text mTextBtnRotate;
    #endregion

    #region 穴位 node 按钮
    public GameObject mObjNodeBtns;
    /// <summary>
    /// Background rect of the node button panel, resized by ShowNodeBtn to fit three or four
    /// buttons.
    /// </summary>
    public RectTransform mRTNodeBtns;
    public Button mBtnShowNodeName;

    public Button mBtnNodeContent;
    public Button mBtnNodeHide;
    public Button mBtnBiaoChi;
    public Text mTextShowNodeName;
    /// <summary>
    /// Panel offered for a JingMai or JingXueMai node whose larger object is already shown. Its
    /// buttons retarget __pre_node before the ordinary node buttons open.
    /// </summary>
    public GameObject mObjNodeSelectBtns;
    #endregion

    #region 设置
    public GameObject mObjSettingInfo;
    /// <summary>
    /// Layer transparency sliders. Setting their value from code also runs the listeners bound in
    /// OnNodeAsset.
    /// </summary>
    public Slider mBarPiFu;
    public Slider mBarJiRou;
    public Slider mBarGuGe;
    public Slider mBarNeiZang;
    #endregion

    #region 穴位选择
    public Item_ModelInfo_SelectFunc item_select_func;
    #endregion

    #endregion



    /// <summary>
    /// The root menu is built before the resources load. _move_rang accumulates squared drag
    /// distance from each press so that releasing a dragged function button is not also taken as
    /// a click.
    /// </summary>
    public override void OnNodeLoad()
    {
        SetShowList(NodeType.None);
        ResManager.InitData();

        // Each Event_Drag gets three callbacks. The first resets the drag total, the second adds
        // the squared delta and moves the button, and null is passed for the third. The delta is
        // scaled by UI_Height / Screen.height to turn screen pixels into UI units; for example, if
        // that ratio is 2, a 10-pixel drag moves the button 20 units.
        mBtnFunc.gameObject.AddComponent<Event_Drag>().AddCall((pos) => { _move_rang = 0; }, (pos) =>
        {
            _move_rang += pos.sqrMagnitude;
            mBtnFunc.transform.localPosition += pos * GameConfig.UI_Height / Screen.height;
        }, null);


        mBtnFuncSelect.gameObject.AddComponent<Event_Drag>().AddCall((pos) => { _move_rang = 0; }, (pos) =>
        {
            _move_rang += pos.sqrMagnitude;
            mBtnFuncSelect.transform.localPosition += pos * GameConfig.UI_Height / Screen.height;
        }, null);
    }

    /// <summary>
    /// Registers the search listener, puts the list in its hidden position at once, enters rotate
    /// mode and shows the collapsed function button without animation.
    /// </summary>
    public override void OnEnter()
    {
        mInputFind.onValueChanged.AddListener(OnValueChange);
        HideListInfo(false);
        SetRotateOrMove(true);
        HideBtnContent(false);
    }

    public override void OnExit()
    {
        ResManager.Release();
    }



    /// <summary>
    /// Leaves this screen for the login screen and clears the loaded model.
    /// </summary>
    public override void OnBack()
    {
        UI.ExitAllUI();
        UI.EnterUI<UI_Login>().InitData();
        MainManager.ClearModel();
    }

    //显示列表
    public bool mIsShowList = true;
    /// <summary>
    /// The mIsShowList guard makes repeated calls no-ops. The list slides to x 0 and the toggle
    /// button to (−95, 625), over 0.2 s when animated. Because the flag starts true, the first
    /// HideListInfo call in OnEnter does move the panel.
    /// </summary>
    public void ShowListInfo(bool is_anim)
    {
        if (mIsShowList)
        {
            return;
        }
        mIsShowList = true;
        if (is_anim)
        {
            Action.MoveTo(mObjListInfo, new Vector3(0, 0, 0), 0.2f);
            Action.MoveTo(mBtnShowList.gameObject, new Vector3(-95, 625, 0), 0.2f);
        }
        else
        {
            mObjListInfo.transform.localPosition = new Vector3(0, 0, 0);
            mBtnShowList.transform.localPosition = new Vector3(-95, 625, 0);
        }
    }

    //隐藏列表
    public void HideListInfo(bool is_anim)
    {
        // Mirror of ShowListInfo: the list moves to x −330 and the toggle button to (0, 625).
        if (!mIsShowList)
        {
            return;
        }
        mIsShowList = false;
        if (is_anim)
        {
            Action.MoveTo(mObjListInfo, new Vector3(-330, 0, 0), 0.2f);
            Action.MoveTo(mBtnShowList.gameObject, new Vector3(0, 625, 0), 0.2f);
        }
        else
        {
            mObjListInfo.transform.localPosition = new Vector3(-330, 0, 0);
            mBtnShowList.transform.localPosition = new Vector3(0, 625, 0);
        }
    }

    /// <summary>
    /// Leaves select mode first, because select mode and rotate/move share the same button
    /// highlight. Both branches mark the rotate button selected; only its label text changes with
    /// the mode.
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
            SetBtnSelect(mBtnRotate.image, true);
            mTextBtnRotate.text = DB_Text.GetText("73");
        }
        else
        {
            SetBtnSelect(mBtnRotate.image, true);
            mTextBtnRotate.text = DB_Text.GetText("72");
        }
    }


    //显示穴位 CODE
    public void ShowNodeBtn(NodeInfo node, Vector2 pos)
    {
        // pos is in the panel parent's local UI units, as computed by SetNodeBtn or taken from the
        // selector panel.
        mObjNodeBtns.SetActive(true);
        mObjNodeBtns.transform.localPosition = pos;
        // A node with no Func, QuickPos or AccuratePos text has no content button. The remaining
        // three buttons are spaced 60 apart in a 220-high panel, against four buttons in a
        // 280-high panel otherwise.
        if (string.IsNullOrEmpty(node.db_node.Func) && string.IsNullOrEmpty(node.db_node.QuickPos) && string.IsNullOrEmpty(node.db_node.AccuratePos))
        {
            mRTNodeBtns.sizeDelta = new Vector2(210, 220);
            mBtnNodeContent.gameObject.SetActive(false);
            (mBtnShowNodeName.transform as RectTransform).anchoredPosition = new Vector2(-15, 60);
            (mBtnNodeHide.transform as RectTransform).anchoredPosition = new Vector2(-15, 0);
            (mBtnBiaoChi.transform as RectTransform).anchoredPosition = new Vector2(-15, -60);
        }
        else
        {
            mRTNodeBtns.sizeDelta = new Vector2(210, 280);
            mBtnNodeContent.gameObject.SetActive(true);
            (mBtnShowNodeName.transform as RectTransform).anchoredPosition = new Vector2(-15, 90);
            (mBtnNodeContent.transform as RectTransform).anchoredPosition = new Vector2(-15, 30);
            (mBtnNodeHide.transform as RectTransform).anchoredPosition = new Vector2(-15, -30);
            (mBtnBiaoChi.transform as RectTransform).anchoredPosition = new Vector2(-15, -90);
        }

        // The label reads __pre_node rather than the node parameter; every caller passes
        // __pre_node.
        if (__pre_node.mIsShowUI)
        {
            mTextShowNodeName.text = DB_Text.GetText("31");
        }
        else
        {
            mTextShowNodeName.text = DB_Text.GetText("32");
        }

        // When no scale object exists, the label shows the same text as when the object is hidden.
        if (NodeManager.ObjBiaoChi != null)
        {
            if (NodeManager.ObjBiaoChi.activeSelf)
            {
                mTextBiaoChi.text = DB_Text.GetText("139");
            }
            else
            {
                mTextBiaoChi.text = DB_Text.GetText("138");
            }
        }
        else
        {
            mTextBiaoChi.text = DB_Text.GetText("138");
        }
    }

    public void HideNodeBtn()
    {
        mObjNodeBtns.SetActive(false);
    }

    /// <summary>
    /// With false, this drops the picked node and closes both node panels. With true, it opens
    /// either the node buttons or, for a meridian-type node whose larger object is already shown,
    /// the selector panel. __pre_node must be set before calling with true.
    /// </summary>
    public void SetNodeBtn(bool is_show)
    {
        if (!is_show)
        {
            __pre_node = null;
            HideNodeBtn();
            mObjNodeSelectBtns.SetActive(false);
        }
        else
        {
            // Converts the pointer into UI units, shifts it 125 units right and truncates it.
            // Example: pointer (400,300) with UI_Height / Screen.height = 2 gives (925, 600).
            __pos = Input.mousePosition * GameConfig.UI_Height / Screen.height;
            __pos.x = (int)__pos.x + 125;
            __pos.y = (int)__pos.y;

            bool show_node_btn = true;

            // JingMai nodes look up their meridian by the first two ID characters, and JingXueMai
            // nodes by the ID plus GameConfig.JingXueMaiSuffix. If that object is already shown,
            // the selector panel appears instead of the node buttons.
            if (__pre_node.db_node.Has(NodeType.JingMai))
            {
                show_node_btn = !MainManager.IsShow(__pre_node.db_node.ID.Substring(0, 2));
            }
            else if (__pre_node.db_node.Has(NodeType.JingXueMai))
            {
                show_node_btn = !MainManager.IsShow(__pre_node.db_node.ID + GameConfig.JingXueMaiSuffix);
            }

            if (show_node_btn)
            {
                mObjNodeSelectBtns.SetActive(false);
                ShowNodeBtn(__pre_node, __pos);
            }
            else
            {
                HideNodeBtn();
                mObjNodeSelectBtns.SetActive(true);
                mObjNodeSelectBtns.transform.localPosition = __pos;
            }
        }
    }

    /// <summary>
    /// Replaces the collapsed function button with the expanded panel at the same position. The
    /// panel grows back to full scale and zero rotation while the button shrinks and is deactivated
    /// when its animation ends.
    /// </summary>
    public void ShowBtnContent()
    {
        mBtnFuncSelect.transform.localPosition = mBtnFunc.transform.localPosition;
        mBtnFuncSelect.gameObject.SetActive(true);
        Action.ScaleTo(mBtnFuncSelect.gameObject, new Vector3(1, 1, 1), 0.2f);
        Action.RotateTo(mBtnFuncSelect.gameObject, new Vector3(0, 0, 0), 0.2f);

        Action.ScaleTo(mBtnFunc.gameObject, new Vector3(0.8f, 0.8f, 1), 0.2f, (obj) => { mBtnFunc.gameObject.SetActive(false); });
    }

    /// <summary>
    /// Reverse of ShowBtnContent. The non-animated path sets the end state directly: the panel at
    /// 0.3 scale and 90° rotation, which is where ShowBtnContent's animation starts.
    /// </summary>
    public void HideBtnContent(bool is_anim)
    {
        mBtnFunc.transform.localPosition = mBtnFuncSelect.transform.localPosition;
        mBtnFunc.gameObject.SetActive(true);
        if (is_anim)
        {
            Action.ScaleTo(mBtnFuncSelect.gameObject, new Vector3(0.3f, 0.3f, 1), 0.2f, (obj) => { obj.SetActive(false); });
            Action.RotateTo(mBtnFuncSelect.gameObject, new Vector3(0, 0, 90), 0.2f);

            Action.ScaleTo(mBtnFunc.gameObject, new Vector3(1, 1, 1), 0.2f);
        }
        else
        {
            mBtnFuncSelect.gameObject.SetActive(false);
            mBtnFuncSelect.transform.localScale = new Vector3(0.3f, 0.3f, 1);
            mBtnFuncSelect.transform.localEulerAngles = new Vector3(0, 0, 90);
            mBtnFunc.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    /// <summary>
    /// Button clicks are routed by the clicked GameObject's name; the case labels must match the
    /// names in the UI asset.
    /// </summary>
    public override void OnButtonClick(string name, GameObject obj)
    {
        switch (name)
        {
            //返回
            case "btn_back":
                OnBack();
                break;
            // Toggles rectangle-select mode. Entering it highlights the select button and
            // unhighlights the rotate button; leaving it goes through _cancel_select.
            case "btn_select":
                if (mIsSelect)
                {
                    _cancel_select();
                }
                else
                {
                    mIsSelect = true;
                    SetBtnSelect(mBtnSelect.image, true);
                    SetBtnSelect(mBtnRotate.image, false);
                }
                break;
            //名字
            case "btn_all_hide":
                // Toggles name UI on every model node. Turning names back on also calls
                // CheckNodeShow.
                if (mIsShowName)
                {
                    for (int i = 0; i < MainManager.mNodeList.Count; i++)
                    {
                        MainManager.mNodeList[i].SetShowUI(false);
                    }
                    mIsShowName = false;
                    mTextHideName.text = DB_Text.GetText("33");
                }
                else
                {
                    for (int i = 0; i < MainManager.mNodeList.Count; i++)
                    {
                        MainManager.mNodeList[i].SetShowUI(true);
                    }
                    mIsShowName = true;
                    mTextHideName.text = DB_Text.GetText("34");
                    MainManager.CheckNodeShow();
                }
                break;
            //重置
            case "btn_reset":
                MouseManager.Reset();
                MainManager.ResetAnchor();
                break;
            // Returns everything to its start: root list, treatment and panels hidden, model and
            // camera reset, and all four layers fully opaque. Each slider assignment runs its
            // listener.
            case "btn_hide_all_node":
                SetShowList(NodeType.None);
                MainManager.HideLiaoFa();
                MainManager.Reset();
                MouseManager.Reset();
                MainManager.ResetAnchor();
                item_select_func.Hide();
                item_zhen_info.Hide();

                mBarGuGe.value = 1;
                mBarJiRou.value = 1;
                mBarNeiZang.value = 1;
                mBarPiFu.value = 1;
                break;
            case "btn_list_show":
                ShowListInfo(true);
                break;
            case "btn_list_hide":
                HideListInfo(true);
                break;
            case "btn_rotate":
                SetRotateOrMove(!MouseManager.mIsRotate);
                break;
            case "btn_setting":
                // Opening the settings panel copies the current skin and muscle alphas into their
                // sliders; the bone and organ sliders keep their values.
                if (mObjSettingInfo.activeSelf)
                {
                    mObjSettingInfo.SetActive(false);
                }
                else
                {
                    mObjSettingInfo.SetActive(true);
                    mBarPiFu.value = MainManager.mModeRole.m_pifu_alpha;
                    mBarJiRou.value = MainManager.mModeRole.m_jirou_alpha;
                }
                break;
            case "btn_setting_close":
                mObjSettingInfo.SetActive(false);
                break;
            #region node
            case "btn_node_show_name":
                if (__pre_node != null)
                {
                    __pre_node.SetShowUI(!__pre_node.mIsShowUI);
                }
                SetNodeBtn(false);
                break;
            case "btn_node_content_info":
                if (__pre_node != null)
                {
                    UI.EnterUI<UI_NodeInfo>().InitData(__pre_node.db_node);
                    SetNodeBtn(false);
                }
                break;
            case "btn_node_hide":
                if (__pre_node != null)
                {
                    __pre_node.Hide();
                    for (int i = 0; i < mNodeList.Count; i++)
                    {
                        if (mNodeList[i].db_node == __pre_node.db_node)
                        {
                            mNodeList[i].SetSelectState(false);
                        }
                    }
                }
                SetNodeBtn(false);
                break;
            // For a JingMai node, __pre_node is switched to the meridian object found by the first
            // two ID characters. If none is found, or it has no NodeInfo, everything closes. The
            // node buttons then open where the selector panel was.
            case "btn_node_jingmai":
                if (__pre_node != null)
                {
                    if (__pre_node.db_node.Has(NodeType.JingMai))
                    {
                        var list = NodeManager.FindNode(__pre_node.db_node.ID.Substring(0, 2));
                        if (list.Count > 0)
                        {
                            var node = list[0].GetComponent<NodeInfo>();
                            if (node != null)
                            {
                                __pre_node = node;
                            }
                            else
                            {
                                SetNodeBtn(false);
                                break;
                            }
                        }
                        else
                        {
                            SetNodeBtn(false);
                            break;
                        }

                    }

                    mObjNodeSelectBtns.SetActive(false);
                    ShowNodeBtn(__pre_node, mObjNodeSelectBtns.transform.localPosition);
                }
                else
                {
                    SetNodeBtn(false);
                }
                break;
            // Same flow as btn_node_jingmai, but the target is found by the node ID plus
            // GameConfig.JingXueMaiSuffix.
            case "btn_node_jingxuemai":
                if (__pre_node != null)
                {
                    if (__pre_node.db_node.Has(NodeType.JingXueMai))
                    {
                        var list = NodeManager.FindNode(__pre_node.db_node.ID + GameConfig.JingXueMaiSuffix);
                        if (list.Count > 0)
                        {
                            var node = list[0].GetComponent<NodeInfo>();
                            if (node != null)
                            {
                                __pre_node = node;
                            }
                            else
                            {
                                SetNodeBtn(false);
                                break;
                            }
                        }
                        else
                        {
                            SetNodeBtn(false);
                            break;
                        }
                    }

                    mObjNodeSelectBtns.SetActive(false);
                    ShowNodeBtn(__pre_node, mObjNodeSelectBtns.transform.localPosition);
                }
                else
                {
                    SetNodeBtn(false);
                }
                break;
            // A drag total above 500 means the press was a drag, so the click is ignored and the
            // total reset. Because squares of per-frame deltas are summed, five frames of 10
            // pixels give exactly 500 and still count as a click, while one 23-pixel frame (529)
            // does not.
            case "btn_func":
                if (_move_rang > 500)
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
            // Toggles the scale object if it exists, then closes the node buttons either way.
            case "btn_node_biaochi":
                if (NodeManager.ObjBiaoChi != null)
                {
                    if (NodeManager.ObjBiaoChi.activeSelf)
                    {
                        NodeManager.ObjBiaoChi.SetActive(false);
                    }
                    else
                    {
                        NodeManager.ObjBiaoChi.SetActive(true);
                    }
                }
                HideNodeBtn();
                break;
            #endregion
            // Clearing the text fires OnValueChange with an empty value, which restores the root
            // menu.
            case "btn_list_clear":
                mInputFind.text = string.Empty;
                break;



        }
    }

    /// <summary>
    /// Binds scene objects to fields by GameObject name as the UI asset loads. Row templates and
    /// popups are deactivated so only copies appear. Sliders get listeners that apply the layer
    /// alpha and then call CheckNodeShow.
    /// </summary>
    public override void OnNodeAsset(string name, GameObject obj)
    {
        switch (name)
        {
            case "item_info":
                mItemInfo = obj;
                obj.SetActive(false);
                break;
            case "scroll_view":
                mScrollView = obj.GetComponent<ScrollRect>();
                break;

            case "item_node_info":
                mItemNodeInfo = obj;
                obj.SetActive(false);
                break;
            case "item_menu_back":
                mItemMenuBack = obj;
                obj.SetActive(false);
                break;
            case "item_node_ml":
                mItemNodeMaiLuo = obj;
                obj.SetActive(false);
                break;
            case "item_node_xw":
                mItemNodeXueWei = obj;
                obj.SetActive(false);
                break;
            case "item_node_bz":
                mItemNodeBingZheng = obj;
                obj.SetActive(false);
                break;
            case "input_value":
                mInputFind = obj.GetComponent<InputField>();
                break;
            case "item_content":
                mItemContent = obj.transform;
                break;
            case "list_info":
                mObjListInfo = obj;
                break;
            case "btn_list_show":
                mBtnShowList = obj.GetComponent<Button>();
                break;
            case "text_list_path":
                mTextFindPath = obj.GetComponent<Text>();
                mTextFindPath.text = "/";
                break;
            case "setting_info":
                mObjSettingInfo = obj;
                obj.SetActive(false);
                // While the settings panel is dragged, MouseManager is disabled so the drag does
                // not also move the camera, and it is enabled again in the last callback.
                obj.AddComponent<Event_Drag>().AddCall((pos) =>
                {
                    MouseManager.Enabled = false;
                }, (pos) =>
                {
                    obj.transform.localPosition += pos * GameConfig.UI_Height / Screen.height;
                }, (pos) =>
                {
                    MouseManager.Enabled = true;
                });
                break;
            case "slider_pifu":
                {
                    mBarPiFu = obj.GetComponent<Slider>();
                    mBarPiFu.onValueChanged.AddListener((a) =>
                    {
                        MainManager.mModeRole.SetPifuAlpha(a);
                        MainManager.CheckNodeShow();
                    });
                }
                break;
            case "slider_jirou":
                {
                    mBarJiRou = obj.GetComponent<Slider>();
                    mBarJiRou.onValueChanged.AddListener((a) =>
                    {
                        MainManager.mModeRole.SetJirouAlpha(a);
                        MainManager.CheckNodeShow();
                    });
                }
                break;
            case "slider_guge":
                {
                    mBarGuGe = obj.GetComponent<Slider>();
                    mBarGuGe.onValueChanged.AddListener((a) =>
                    {
                        MainManager.mModeRole.SetGugeAlpha(a);
                        MainManager.CheckNodeShow();
                    });
                }
                break;
            case "slider_neizang":
                {
                    mBarNeiZang = obj.GetComponent<Slider>();
                    mBarNeiZang.onValueChanged.AddListener((a) =>
                    {
                        MainManager.mModeRole.SetNeiZangAlpha(a);
                        MainManager.CheckNodeShow();
                    });
                }
                break;
            case "node_btn":
                mObjNodeBtns = obj;
                // The panel's resizable background is taken from its Button's target graphic, not
                // from the panel root.
                mRTNodeBtns = obj.GetComponent<Button>().targetGraphic.rectTransform;
                obj.SetActive(false);
                break;
            case "btn_node_content_info":
                mBtnNodeContent = obj.GetComponent<Button>();
                break;
            case "btn_node_hide":
                mBtnNodeHide = obj.GetComponent<Button>();
                break;
            case "btn_node_biaochi":
                mBtnBiaoChi = obj.GetComponent<Button>();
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
            case "btn_setting":
                mBtnSetting = obj.GetComponent<Button>();
                break;
            case "btn_list_search":
                mBtnSearch = obj.GetComponent<Button>();
                break;
            case "btn_list_clear":
                mBtnClear = obj.GetComponent<Button>();
                obj.SetActive(false);
                break;
            #region text
            case "text_all_hide_name":
                mTextHideName = obj.GetComponent<Text>();
                mTextHideName.text = DB_Text.GetText("34");
                break;
            case "text_btn_node_biaochi":
                mTextBiaoChi = obj.GetComponent<Text>();
                break;
            case "lb_btn_list_show":
                obj.GetComponent<Text>().text = DB_Text.GetText("61");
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
            case "text_btn_hide_node":
                obj.GetComponent<Text>().text = DB_Text.GetText("71");
                break;
            case "text_btn_reset":
                obj.GetComponent<Text>().text = DB_Text.GetText("151");
                break;

            case "text_btn_rotate":
                mTextBtnRotate = obj.GetComponent<Text>();
                mTextBtnRotate.text = DB_Text.GetText("73");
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
            #endregion
            case "select_item":
                item_select_func = BingItem<Item_ModelInfo_SelectFunc>(obj);
                obj.SetActive(false);
                break;
            case "item_zhen_info":
                item_zhen_info = BingItem<Item_Model_ZhenInfo>(obj);
                obj.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// One queued show or hide request for a DB_Node. mIsShowEffect is passed to
    /// MainManager.ShowNode and is ignored for hides.
    /// </summary>
    public class Event_NodeShow
    {
        public bool mIsShow;
        public DB_Node db_node;
        public bool mIsShowEffect;

        public Event_NodeShow(bool is_show, DB_Node db, bool is_eff)
        {
            mIsShow = is_show;
            db_node = db;
            mIsShowEffect = is_eff;
        }
    }
}
