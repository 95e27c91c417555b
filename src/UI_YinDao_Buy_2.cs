/*
 * Second guide popup in the chain, labelled from DB_Text keys 143 and 145. Either button or back
 * closes it and opens UI_YinDao_Buy_3.
 */
using UnityEngine;
using UnityEngine.UI;
public class UI_YinDao_Buy_2 : UILayer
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
        // Close runs before EnterUI, so only one guide popup is open at a time.
        Close();
        UI.EnterUI<UI_YinDao_Buy_3>();
    }

    public override void OnButtonClick(string name, GameObject obj)
    {
        switch (name)
        {
            case "btn_close":
            // Falls through so both buttons advance the chain.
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
                obj.GetComponent<Text>().text = DB_Text.GetText("145");
                break;
        }
    }
}
