/*
 * Guide popup labelled from DB_Text keys 143 and 160. Either button is routed through OnBack,
 * which closes it and opens nothing else.
 */
using UnityEngine;
using UnityEngine.UI;
public class UI_YinDao_SelectBuy : UILayer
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
