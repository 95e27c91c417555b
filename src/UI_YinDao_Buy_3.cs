/*
 * Last guide popup in the chain, labelled from DB_Text keys 143 and 146. Either button or back
 * only closes it and opens no further screen.
 */
using UnityEngine;
using UnityEngine.UI;
public class UI_YinDao_Buy_3 : UILayer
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
            // Both buttons call Close directly, giving the same result as OnBack.
            case "btn_close":
                Close();
                break;
            case "btn_ok":
                Close();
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
                obj.GetComponent<Text>().text = DB_Text.GetText("146");
                break;
        }
    }
}
