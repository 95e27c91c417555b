/*
 * Guide popup with the same label keys (143, 160) as UI_YinDao_SelectBuy, so both show identical
 * text. Either button closes it through OnBack.
 */
using UnityEngine;
using UnityEngine.UI;
public class UI_YinDao_SelectBuy_Wei : UILayer
{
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
    }

    public override void OnButtonClick(string name, GameObject obj)
    {
        switch (name)
        {
            case "btn_close":
            // Falls through so both buttons behave like back.
            case "btn_ok":
                OnBack();
                break;
        }
    }


    public override void OnNodeAsset(string name, GameObject obj)
    {
        switch (name)
        {
            case "text_btn_ok":
                obj.GetComponent<Text>().text = DB_Text.GetText("143");
                break;
            case "text_tick":
                obj.GetComponent<Text>().text = DB_Text.GetText("160");
                break;
        }
    }
}
