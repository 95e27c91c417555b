/*
 * A message row: InitData sets the text, colour and a three-unit lifetime in mExistsTime, SetAlpha
 * fades only the alpha, and OnNodeAsset binds the text child named text_msg.
 */
using UnityEngine;
using UnityEngine.UI;

public class Item_Message : UIItem {

    public Text mTextMsg;

    public void InitData(string msg, Color color)
    {
        mTextMsg.text = msg;
        mTextMsg.color = color;
        mExistsTime = 3;
    }

    public void SetAlpha(float a)
    {
        Color c = mTextMsg.color;
        c.a = a;
        mTextMsg.color = c;
    }

    public float mExistsTime;
    #region UIItem

    public override void OnButtonClick(string name, GameObject obj)
    {
    }

    public override void OnNodeAsset(string name, GameObject obj)
    {
        switch (name)
        {
            case "text_msg": mTextMsg = obj.GetComponent<Text>(); break;
        }
    }

    #endregion
}
