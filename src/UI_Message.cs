/*
 * Shows stacked toast messages. MessageHint clones a hidden template, animates it in and lines up
 * the newest five. OnUpdate counts down each item's life, fades it during its last second and
 * destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class UI_Message : UILayer
{
    public GameObject mItemMsg;
    public List<Item_Message> mItemList = new List<Item_Message>();

    void RefershPos()
    {
        var last = mItemList.Count - 1;

        // The newest item goes to y 100 and each older one sits 39 higher, so the fifth is at y
        // 256. Items past five keep their last position.
        for(var i = 0; i < 5; i++)
        {
            if(last >= i)
            {
                Action.MoveTo(mItemList[last - i].gameObject, new Vector3(0, 39 * i + 100), 0.3f);
            }
        }
    }

    /// <summary>
    /// 消息提示
    /// </summary>
    public void MessageHint(string msg, Color color)
    {
        var item = AddItem<Item_Message>(mItemMsg, transform);
        item.InitData(msg, color);
        mItemList.Add(item);

        item.transform.localScale = new Vector3(0.6f,0.6f);
        item.transform.localPosition = new Vector3(0,80);

        Action.ScaleTo(item.gameObject, new Vector3(1.05f,1.05f), 0.25f);
        TimeManager.DelayExecute(this, 0.25f, () =>
        {
            // The item may have been destroyed before the delay ends; Unity's overloaded null
            // check catches that.
            if(item != null)
            {
                Action.ScaleTo(item.gameObject, Vector3.one, 0.05f);
            }
        });

        RefershPos();
    }

    public override void OnUpdate()
    {
        // Walks backward so RemoveAt does not shift items not yet visited. With 0.4 seconds left
        // the alpha is 0.4. Remaining items are not repositioned after a removal.
        for(var i = mItemList.Count - 1; i >= 0; i--)
        {
            mItemList[i].mExistsTime -= Time.deltaTime;
            if(mItemList[i].mExistsTime <= 0)
            {
                Destroy(mItemList[i].gameObject);
                mItemList.RemoveAt(i);
            }
            else if(mItemList[i].mExistsTime <= 1)
            {
                mItemList[i].SetAlpha(mItemList[i].mExistsTime);
            }
        }
    }

    public override void OnNodeLoad()
	{

    }

	public override void OnEnter()
	{
	}

	public override void OnExit()
	{
	}

	public override void OnBack()
	{
	}

	public override void OnButtonClick(string name, GameObject obj)
	{
	}
    public override void OnNodeAsset(string name, GameObject obj)
    {
        switch(name)
        {
            case "item_msg":
                mItemMsg = obj;
                obj.SetActive(false);
                break;
        }
    }
}
