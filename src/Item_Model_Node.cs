/*
 * A row in a tree list of nodes. One of several InitData overloads binds it to a DB_Node,
 * DB_BuWei, DB_JiBingBuWei or DB_JiBing record, or to a group of other rows. A click on the state
 * image sends the requested selection to mSelectCall, or applies it to every row in the group. A
 * long press selects and locates the node, and sets is_long_pressed. LateUpdate clears that flag
 * once the mouse button or first touch is released, so the click that arrives while it is still
 * set is ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Item_Model_Node : UIItem {

	public Image mImgState; //状态图片，展开，选中
	public Image mImgSelectFrame;
	public Text mTextName;
	public Image mImgMaiLuoBG;

	public Image mImgLine;
	public Image mImgArrow;

	public List<Item_Model_Node> mItemList = new List<Item_Model_Node>();
	public int mItemHeight = 55;

	public NodeType mNodeType;
	public DB_Node db_node;
	public DB_BuWei db_buwei;
	public DB_JiBingBuWei db_jibingbuwei;
	public DB_JiBing db_jibing;
	public VoidCall<Item_Model_Node, bool> mSelectCall;
	/// <summary>
	/// Set only by the group overload. A non-null value makes a click act on the whole group.
	/// </summary>
	public List<Item_Model_Node> node_list;

	public void InitData(NodeType type, VoidCall<Item_Model_Node, bool> call, string text)
	{
		mNodeType = type;
		mSelectCall = call;
		mTextName.text = text;
	}

	public void InitData(List<Item_Model_Node> list, VoidCall<Item_Model_Node, bool> call)
	{
		node_list = list;
		mSelectCall = call;
		mTextName.text = "全部穴位";
	}

	public void InitData(NodeType type, VoidCall<Item_Model_Node, bool> call)
	{
		mNodeType = type;
		mSelectCall = call;
		// NodeType.None is labelled with DB_Text key "2"; every other type is labelled by
		// GameConfig.GetTypeName.
		if (type == NodeType.None)
		{
			mTextName.text = DB_Text.GetText("2");
		}
		else
		{
			mTextName.text = GameConfig.GetTypeName(type);
		}
	}

	public void InitData(DB_Node db, VoidCall<Item_Model_Node, bool> call)
	{
		db_node = db;
		mSelectCall = call;
        // Nodes of these types show their number in brackets after the name. Other types show the
        // name alone.
        if (db.Has(NodeType.JingMai, NodeType.JingXueMai, NodeType.XueWei, NodeType.ErXue))
        {
            mTextName.text = string.Format("{0}({1})", db.Name, db.No);
        }
        else
        {
            mTextName.text = db.Name;
        }
		// A row whose node is already shown starts in the selected style. Otherwise it keeps its
		// current style.
		if (MainManager.IsShow(db.ID))
		{
			SetSelectState(true);
		}
	}

	public void InitData(DB_BuWei db, VoidCall<Item_Model_Node, bool> call)
	{
		db_buwei = db;
		mSelectCall = call;
		mTextName.text = string.Format(db.Name);
	}

    public void InitData(DB_JiBingBuWei db, VoidCall<Item_Model_Node, bool> call)
    {
        db_jibingbuwei = db;
        mSelectCall = call;
        mTextName.text = string.Format(db.Name);
    }

	public void InitData(DB_JiBing db, VoidCall<Item_Model_Node, bool> call)
	{
		db_jibing = db;
		mSelectCall = call;
		mTextName.text = string.Format(db.Name);
	}

	public void SetShowLine(bool is_show)
	{
		if (mImgLine != null)
		{
			mImgLine.gameObject.SetActive(is_show);
		}
	}
	public void HideLine()
	{
		mImgLine.gameObject.SetActive(false);
	}
	public void ShowLine()
	{
		mImgLine.gameObject.SetActive(true);
	}

	public void ShowArrow()
	{
		mImgArrow.gameObject.SetActive(true);
	}

	/// <summary>
	/// When expanded, the arrow turns to 90 degrees and the line is hidden. When collapsed, the
	/// arrow turns to 180 degrees and the line is shown. Child rows in mItemList are shown or
	/// hidden to match.
	/// </summary>
	public void SetArrow(bool is_zhankai)
	{
		if (is_zhankai)
		{
			mImgArrow.rectTransform.localEulerAngles = new Vector3(0, 0, 90);
			HideLine();
		}
		else
		{
			mImgArrow.rectTransform.localEulerAngles = new Vector3(0, 0, 180);
			ShowLine();
		}

		for (int i = 0; i < mItemList.Count; ++i)
		{
			mItemList[i].gameObject.SetActive(is_zhankai);
		}
	}

	public bool mIsSelect;
	public void SetSelectState(bool _is_select)
	{
		// The early return skips repeated restyling. Because mIsSelect starts false, calling
		// SetSelectState(false) on a new row changes nothing.
		if (mIsSelect == _is_select)
		{
			return;
		}
		mIsSelect = _is_select;
		if (mIsSelect)
		{
			mTextName.color = new Color32(43, 148, 215, 255);
		}
		else
		{
			mTextName.color = new Color32(112, 112, 112, 255);
		}

		if (mImgSelectFrame != null)
		{
			mImgSelectFrame.gameObject.SetActive(mIsSelect);
		}
	}

	private bool is_long_pressed = false;

	public void LateUpdate()
	{
		if (is_long_pressed)
		{
            if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)))
			{
				is_long_pressed = false;
			}
		}
	}

	#region UIItem

	public override void OnButtonClick(string name, GameObject obj)
	{
		switch (name)
		{
			case "img_state":
				if (is_long_pressed)
				{
					return;
				}
				// The group selects all rows unless every row is already selected, in which case
				// it deselects all. For example, with two of three rows selected, is_show is true.
				// Locked rows get no callback, but the group row takes is_show anyway.
				if (node_list != null)
				{
					bool is_show = false;
					foreach (Item_Model_Node item in node_list)
					{
						if (item.mIsSelect == false)
						{
							is_show = true;
							break;
						}
					}

					foreach (Item_Model_Node item in node_list)
					{
						if (QuanXianManager.IsUnlock(item.db_node))
						{
							mSelectCall(item, is_show);
						}
					}
					SetSelectState(is_show);
				}
				else if (db_jibing != null)
				{
					if (QuanXianManager.IsUnlock(db_jibing))
					{
						// This row's mIsSelect is not changed here; mSelectCall only receives the
						// requested opposite state.
						mSelectCall(this, !mIsSelect);
					}
					else
					{
						//抱歉，当前等级无法解锁该功能请您升级!
						Tools.MessageHint(DB_Text.GetText("17"));
					}
				}
				else
				{
					if (QuanXianManager.IsUnlock(db_node))
					{
						mSelectCall(this, !mIsSelect);
					}
					else
					{
						//抱歉，当前等级无法解锁该功能请您升级!
						Tools.MessageHint(DB_Text.GetText("17"));
					}
				}
				break;
		}
	}

	public override void OnNodeAsset(string name, GameObject obj)
	{
		switch (name)
		{
			case "img_state":
				mImgState = obj.GetComponent<Image>();
				// Long-press detection is attached to the same image that takes clicks, which is
				// why the click handler checks is_long_pressed.
				obj.AddComponent<Event_LongPress>().AddCall(LongPress);
				break;
			case "img_select":
				mImgSelectFrame = obj.GetComponent<Image>();
				// The selection frame starts hidden until SetSelectState shows it.
				obj.SetActive(false);
				break;
			case "text_item_name": mTextName = obj.GetComponent<Text>(); break;
			case "item_img_ml_bg": mImgMaiLuoBG = obj.GetComponent<Image>(); break;
			case "img_line": mImgLine = obj.GetComponent<Image>(); break;
			case "img_arrow": mImgArrow = obj.GetComponent<Image>(); break;
			// Both img_line and item_img_line bind to mImgLine, so either name works in a prefab.
			case "item_img_line": mImgLine = obj.GetComponent<Image>(); break;
		}
	}

	/// <summary>
	/// Does nothing without an unlocked DB_Node. Otherwise it selects and shows the node if needed,
	/// then locates the first scene object that NodeManager finds for its ID.
	/// </summary>
	public void LongPress()
	{
		if (db_node == null || !QuanXianManager.IsUnlock( db_node))
		{
			return;
		}
		is_long_pressed = true;
		if(!mIsSelect)
		{
			this.SetSelectState(true);
			MainManager.ShowNode(db_node, false);
		}
		List<GameObject> obj_list = NodeManager.FindNode(db_node.ID);
		if (obj_list.Count > 0)
		{
			MainManager.LocationNode(obj_list[0].GetComponent<NodeInfo>());
		}
	}
	#endregion
}
