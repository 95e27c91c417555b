/*
 * Displays a title and a help text, and closes on either the back action or the close button.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Help : UILayer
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
                Close();
                break;
        }
    }

    public override void OnNodeAsset(string name, GameObject obj)
    {
        switch (name)
        {
            case "text_title":
                obj.GetComponent<Text>().text = DB_Text.GetText("84");
                break;
            case "text_help":
                var help_txt = obj.GetComponent<Text>();
                help_txt.text = DB_Text.GetText("85");
                // The width is fixed at 480 and the height is taken from the text's preferred
                // height, so the rect grows to hold the whole help text.
                help_txt.rectTransform.sizeDelta = new Vector2(480, help_txt.preferredHeight);
                break;
        }
    }
}
