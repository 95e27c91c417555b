/*
 * One label on the figure info panel. InitData shows the node's name, with green wrapped text for
 * JingXueMai nodes. SetRuZhenInfo shows or hides a background and text for a DB_RuZhen record,
 * with the background sized to fit the text.
 */
using UnityEngine;
using UnityEngine.UI;

//人物信息面板上的一条
public class Item_NodeInfo : UIItem
{
	public Text mTextInfo;
	public Image mImgZhenBG;
	public Text mTextZhenInfo;
	public Vector3 TargetPos;
	public DB_RuZhen db_ruzhen;

	public void InitData(NodeInfo node_info)
	{
		mTextInfo.text = node_info.db_node.Name;
		if (node_info.db_node.Has(NodeType.JingXueMai))
		{
			mTextInfo.lineSpacing = 0.8f;
			mTextInfo.color = Color.green;
			mTextInfo.horizontalOverflow = HorizontalWrapMode.Wrap;
		}
	}

	public void SetRuZhenInfo(DB_RuZhen db)
	{
		db_ruzhen = db;
		if (db_ruzhen == null)
		{
			this.mImgZhenBG.gameObject.SetActive(false);
			this.mTextZhenInfo.gameObject.SetActive(false);
		}
		else
		{
			this.mImgZhenBG.gameObject.SetActive(true);
			this.mTextZhenInfo.gameObject.SetActive(true);
			// If LenStr is empty, only InsertStr is shown. Otherwise the two are joined with a
			// comma.
			if (string.IsNullOrEmpty(db.LenStr))
			{
				mTextZhenInfo.text = db.InsertStr;
			}
			else
			{
				mTextZhenInfo.text = string.Format("{0},{1}", db.InsertStr, db.LenStr);
			}

			// The width is capped at 168 before padding. A preferred width of 200 gives 178, and
			// 100 gives 110. The height gets 12 extra.
			mImgZhenBG.rectTransform.sizeDelta = new Vector2(Mathf.Min(168, mTextZhenInfo.preferredWidth) + 10, mTextZhenInfo.preferredHeight + 12);
		}
	}

	public void SetShow(bool is_show)
	{
		gameObject.SetActive(is_show);
	}


	#region UIItem

	public override void OnButtonClick(string name, GameObject obj)
	{
	}

	public override void OnNodeAsset(string name, GameObject obj)
	{
		switch (name)
		{
			case "text_item_name": mTextInfo = obj.GetComponent<Text>(); break;
			case "img_item_zhen_bg": mImgZhenBG = obj.GetComponent<Image>(); obj.SetActive(false); break;
			case "text_item_zhen_info": mTextZhenInfo = obj.GetComponent<Text>(); obj.SetActive(false); break;
		}
	}

	#endregion
}
