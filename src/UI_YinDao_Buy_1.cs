/*
 * First of three chained guide popups: its labels come from DB_Text keys 143 and 144. Closing,
 * confirming or going back closes it and opens UI_YinDao_Buy_2.
 */
using UnityEngine;
using UnityEngine.UI;
public class UI_YinDao_Buy_1 : UILayer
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

    /// <summary>
    /// Close runs before EnterUI, so this layer is gone before the next popup opens.
    /// </summary>
    public override void OnBack()
    {
        Close();
        UI.EnterUI<UI_YinDao_Buy_2>();
    }

    public override void OnButtonClick(string name, GameObject obj)
    {
        switch (name)
        {
            case "btn_close":
            // Falls through: both buttons act like back.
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
                obj.GetComponent<Text>().text = DB_Text.GetText("144");
                break;
        }
    }
}
