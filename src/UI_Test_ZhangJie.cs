/*
 * Builds a scrolling list with one item per DB_Test_ZhangJie row and mirrors the scrollbar
 * position into a slider; back returns to UI_TestMain. InitData needs mControl and mObjItem, which
 * OnNodeAsset binds.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UI_Test_ZhangJie : UILayer
{
    public Transform mControl;
    public GameObject mObjItem;
    public Slider mBar;

    public void InitData()
    {
        // Rows are placed 54 units apart from the top, and the content is sized to fit them: 5
        // rows give a height of 270.
        List<DB_Test_ZhangJie> list = Data.GetData<DB_Test_ZhangJie>();
        Item_Test_ZhangJie item;
        for (int i = 0; i < list.Count; i++)
        {
            item = AddItem<Item_Test_ZhangJie>(mObjItem, mControl);
            item.InitData(this, list[i]);
            (item.transform as RectTransform).anchoredPosition = new Vector2(0, -54 * i);
        }
        (mControl as RectTransform).sizeDelta = new Vector2(440, 54 * list.Count);
    }

    public override void OnUpdate()
    {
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
        Close();
        UI.EnterUI<UI_TestMain>();
    }

    public override void OnButtonClick(string name, GameObject obj)
    {
        switch (name)
        {
            case "btn_back":
                OnBack();
                break;
        }
    }

    public override void OnNodeAsset(string name, GameObject obj)
    {
        switch (name) 
        {
            case "scroll_control":
                mControl = obj.transform;
                break;
            case "item_zhangjie":
                // The template itself stays hidden.
                obj.SetActive(false);
                mObjItem = obj;
                break;
            case "Scrollbar":
                // Copies the scrollbar position into mBar, so the Slider must be bound before the
                // scrollbar first moves.
                obj.GetComponent<Scrollbar>().onValueChanged.AddListener((float val)=> { mBar.value = val; });
                break;
            case "Slider":
                mBar = obj.GetComponent<Slider>();
                break;
            case "text_btn_back":
                obj.GetComponent<Text>().text = DB_Text.GetText("67"); break;
        }
    }
}
