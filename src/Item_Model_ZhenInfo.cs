/*
 * A panel that shows the details of one DB_JiBing record in a scroll view. Show writes the name,
 * then builds the body from the record's sections in a fixed order, skipping empty ones, with a
 * DB_Text heading before each list section. It then sizes the scroll content to the text and
 * scrolls back to the top. Hide or the close button deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

//选中物体后显示的面板
public class Item_Model_ZhenInfo : UIItem
{
	public Text mTextName;
	public Text mTextInfo;
	public ScrollRect mSrollView;

	public void Show(DB_JiBing jibing)
	{
		this.gameObject.SetActive(true);
		mTextName.text = jibing.Name;
		StringBuilder str = new StringBuilder();
		if (!string.IsNullOrEmpty(jibing.Details))//诊断
		{
			str.Append(jibing.Details);
			str.AppendLine();
		}
		
		if (!string.IsNullOrEmpty(jibing.Symptom))//症候
		{
			str.Append(jibing.Symptom);
			str.AppendLine();
		}
		
		if (!string.IsNullOrEmpty(jibing.Tick))//病机
		{
			str.Append(jibing.Tick);
			str.AppendLine();
		}
		
		if (jibing.ZhuXue.Count > 0)//主穴
		{
			str.AppendLine(DB_Text.GetText("10008"));
			str.AppendLine(string.Format("{0}</color>", jibing.ZhuXueStr));
			str.AppendLine();
		}
		
		if (jibing.ZhuXueTick > 0)//主穴加减
		{
			// The number in ZhuXueTick is itself used as the DB_Text key. A value of zero or less
			// adds nothing.
			str.AppendLine(DB_Text.GetText(jibing.ZhuXueTick.ToString()));
			str.AppendLine();
		}
		
		if (jibing.PeiXue.Count > 0)
		{
			str.AppendLine(DB_Text.GetText("10009"));
			
			str.AppendLine(jibing.PeiXueStr);
			str.AppendLine();
			// PeiXueTick is read only when PeiXue has entries, unlike ZhuXueTick, which stands
			// alone.
			if (jibing.PeiXueTick > 0)//配穴加减
			{
				str.AppendLine(DB_Text.GetText(jibing.PeiXueTick.ToString()));
				str.AppendLine();
			}
		}

		if (!string.IsNullOrEmpty(jibing.TeShu))
		{
			str.AppendLine(DB_Text.GetText("10010"));
			str.AppendLine(jibing.TeShu);
			str.AppendLine();
		}

		if (!string.IsNullOrEmpty(jibing.Info))
		{
			str.AppendLine(DB_Text.GetText("10011"));
			str.Append(jibing.Info);
		}

		mTextInfo.text = str.ToString();
		// The content height is set to the text's preferred height so the scroll range covers the
		// whole body. This must come after the text is assigned.
		mSrollView.content.sizeDelta = new Vector2(mSrollView.content.sizeDelta.x, mTextInfo.preferredHeight);

		UITools.MoveScroll(mSrollView, Align.Top);
	}

	public void Hide()
	{
		this.gameObject.SetActive(false);
	}

	#region UIItem

	public override void OnButtonClick(string name, GameObject obj)
	{
		switch (name)
		{
			case "item_btn_close": Hide(); break;
		}
	}

	public override void OnNodeAsset(string name, GameObject obj)
	{
		switch (name)
		{
			case "text_item_name": mTextName = obj.GetComponent<Text>(); break;
			case "text_item_info": mTextInfo = obj.GetComponent<Text>(); break;
			case "scroll_view_zhen": mSrollView = obj.GetComponent<ScrollRect>(); break;
		}
	}

	#endregion
}
