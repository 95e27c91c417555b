/*
 * Fills a popup with a node's title and a stack of label/value rows chosen by the node's type
 * flags. InitData relies on the widgets that OnNodeAsset binds: the title text, the scroll view
 * and a hidden row template. Each non-empty field of the node adds one row cloned from that
 * template into the scroll content. The rows are then stacked downward by their mHeight, the
 * content is resized and scrolled to the top. OnEnter turns MouseManager off while the popup is
 * open and OnExit turns it back on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_NodeInfo : UILayer
{
    public Text mTextName;
    public ScrollRect mScrollView;
    public GameObject mObjItem;

    /// <summary>
    /// Rows in the order InitData created them; the layout loop places them top to bottom in this
    /// order.
    /// </summary>
    public List<Item_NodeInfoInfo> mNodeList = new List<Item_NodeInfoInfo>();

    public void InitData(DB_Node db)
    {
        if (db.Has(NodeType.XueWei))
        {
            // The lookup key is the first two characters of db.ID, so an ID shorter than two
            // characters makes Substring throw.
            DB_Node node = Data.FindData<DB_Node>(db.ID.Substring(0, 2), true);
            if (node == null)
            {
                // Placeholders are reordered: No comes first, then Name(PinYin), and the text for
                // key "35" goes inside the smaller size tag.
                mTextName.text = string.Format("{2}-{0}({1})<size=18>-{3}</size>", db.Name, db.PinYin, db.No, DB_Text.GetText("35"));
            }
            else
            {
                // With a node found by the two-character lookup, the small trailing part shows
                // that node's Name instead of the fixed text.
                mTextName.text = string.Format("{3}-{0}({1})<size=18>-{2}</size>", db.Name, db.PinYin, node.Name, db.No);
            }

            // Rows are added in a fixed order (Attr, AccuratePos, QuickPos, Func), and empty
            // fields are skipped, so this order sets their vertical order.
            if (!string.IsNullOrEmpty(db.Attr))
            {
                Item_NodeInfoInfo item_info = AddItem<Item_NodeInfoInfo>(mObjItem, mScrollView.content);
                item_info.InitData(DB_Text.GetText("170"), db.Attr);
                mNodeList.Add(item_info);
            }
            if (!string.IsNullOrEmpty(db.AccuratePos))
            {
                Item_NodeInfoInfo item_info = AddItem<Item_NodeInfoInfo>(mObjItem, mScrollView.content);
                item_info.InitData(DB_Text.GetText("82"), db.AccuratePos);
                mNodeList.Add(item_info);
            }
            if (!string.IsNullOrEmpty(db.QuickPos))
            {
                Item_NodeInfoInfo item_info = AddItem<Item_NodeInfoInfo>(mObjItem, mScrollView.content);
                item_info.InitData(DB_Text.GetText("81"), db.QuickPos);
                mNodeList.Add(item_info);
            }
            if (!string.IsNullOrEmpty(db.Func))
            {
                Item_NodeInfoInfo item_info = AddItem<Item_NodeInfoInfo>(mObjItem, mScrollView.content);
                item_info.InitData(DB_Text.GetText("80"), db.Func);
                mNodeList.Add(item_info);
            }
        }
        else if (db.Has(NodeType.JingMai) || db.Has(NodeType.JingXueMai) || db.Has(NodeType.QiJing))
        {
            // Only JingXueMai titles get the No prefix; both forms put PinYin on a second line.
            if (db.Has(NodeType.JingXueMai))
                mTextName.text = string.Format("{2}-{0}\n({1})", db.Name, db.PinYin, db.No);
            else
                mTextName.text = string.Format("{0}\n({1})", db.Name, db.PinYin);
                
            if (!string.IsNullOrEmpty(db.QuickPos))
            {
                Item_NodeInfoInfo item_info = AddItem<Item_NodeInfoInfo>(mObjItem, mScrollView.content);
                item_info.InitData(DB_Text.GetText("181"), db.QuickPos);
                mNodeList.Add(item_info);
            }
            if (!string.IsNullOrEmpty(db.Func))
            {
                Item_NodeInfoInfo item_info = AddItem<Item_NodeInfoInfo>(mObjItem, mScrollView.content);
                item_info.InitData(DB_Text.GetText("149"), db.Func);
                mNodeList.Add(item_info);
            }
        }
        else if (db.Has(NodeType.QiGuan))
        {
            // The QiGuan branch matches the final branch except for the label key on the Func row
            // ("74" instead of "80").
            mTextName.text = db.Name;
            if (!string.IsNullOrEmpty(db.QuickPos))
            {
                Item_NodeInfoInfo item_info = AddItem<Item_NodeInfoInfo>(mObjItem, mScrollView.content);
                item_info.InitData(DB_Text.GetText("83"), db.QuickPos);
                mNodeList.Add(item_info);
            }
            if (!string.IsNullOrEmpty(db.Func))
            {
                Item_NodeInfoInfo item_info = AddItem<Item_NodeInfoInfo>(mObjItem, mScrollView.content);
                item_info.InitData(DB_Text.GetText("74"), db.Func);
                mNodeList.Add(item_info);
            }
        }
        else
        {
            mTextName.text = db.Name;
            if (!string.IsNullOrEmpty(db.QuickPos))
            {
                Item_NodeInfoInfo item_info = AddItem<Item_NodeInfoInfo>(mObjItem, mScrollView.content);
                item_info.InitData(DB_Text.GetText("83"), db.QuickPos);
                mNodeList.Add(item_info);
            }
            if (!string.IsNullOrEmpty(db.Func))
            {
                Item_NodeInfoInfo item_info = AddItem<Item_NodeInfoInfo>(mObjItem, mScrollView.content);
                item_info.InitData(DB_Text.GetText("80"), db.Func);
                mNodeList.Add(item_info);
            }
        }

        // y runs downward from 0; with row heights 40 and 60 the rows sit at 0 and -40 and y ends
        // at -100.
        int y = 0;
        for(int i=0; i<mNodeList.Count; i++)
        {
            (mNodeList[i].transform as RectTransform).anchoredPosition = new Vector2(0, y);
            y -= mNodeList[i].mHeight;
        }

        Vector2 v = mScrollView.content.offsetMax;
        // The upper offset becomes the larger of the rows' total height and the scroll view's own
        // height, e.g. max(100, 300) = 300, so short content still fills the view.
        v.y = Mathf.Max(-y, mScrollView.GetComponent<RectTransform>().rect.height);
        mScrollView.content.offsetMax = v;

        v = mScrollView.content.offsetMin;
        // The lower offset is pinned at 0 so the content grows only upward from its bottom anchor.
        v.y = 0;
        mScrollView.content.offsetMin = v;

        // Called after resizing so the first row is visible.
        UITools.MoveScroll(mScrollView, Align.Top);
    }

    #region 通用接口

    public override void OnUpdate()
    {
        
    }

    public override void OnNodeLoad()
    {
        
    }

    public override void OnEnter()
    {
        // Turned back on in OnExit.
        MouseManager.Enabled = false;
    }

    public override void OnExit()
    {
        MouseManager.Enabled = true;
    }

    public override void OnBack()
    {
        Close();
    }

    public override void OnButtonClick(string name, GameObject obj)
    {
        switch (name)
        {
            case "btn_bg":
                // A tap on the background and the close button both dismiss the popup.
                OnBack();
                break;
            case "btn_close":
                OnBack();
                break;
        }
    }

    public override void OnNodeAsset(string name, GameObject obj)
    {
        switch (name)
        {
            case "scrollview":
                mScrollView = obj.GetComponent<ScrollRect>();
                break;
            case "item_info":
                mObjItem = obj;
                // The template is hidden so that only its clones show as rows.
                obj.SetActive(false);
                break;
            case "text_title":
                mTextName = obj.GetComponent<Text>();
                // Cleared here so nothing shows until InitData writes the title.
                mTextName.text = string.Empty;
                break;
        }
    }

    #endregion
}
