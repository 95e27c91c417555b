/*
 * A titled info entry. InitData sets the title and info text, stores the height as 80 plus the
 * info text's preferred height, and moves the divider line to that depth. For example, an info
 * height of 40 gives 120.
 */
using UnityEngine;
using UnityEngine.UI;

//人物信息面板上的一条
public class Item_NodeInfoInfo : UIItem
{
    public Text mTextTitle;
    public Text mTextInfo;
    public Image mImgLine;

    public int mHeight;

    public void InitData(string title, string info)
    {
        mTextTitle.text = title;
        mTextInfo.text = info;
        mHeight = 80+(int)mTextInfo.preferredHeight;
        mImgLine.rectTransform.anchoredPosition = new Vector2(0, -mHeight);
    }

    #region UIItem

    public override void OnButtonClick(string name, GameObject obj)
    {
    }

    public override void OnNodeAsset(string name, GameObject obj)
    {
        switch (name)
        {
            case "img_text_title": mTextTitle = obj.GetComponent<Text>(); break;
            case "img_text_info": mTextInfo = obj.GetComponent<Text>(); break;
            case "item_img_line": mImgLine = obj.GetComponent<Image>(); break;
        }
    }

    #endregion
}
