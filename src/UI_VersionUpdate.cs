/*
 * Update prompt that shows release notes from a response dictionary and lets the user open the
 * download link or skip; both choices continue to Main.EnterLogin. InitData must run after
 * OnNodeAsset has bound text_info. The dictionary needs version_info and down_url keys, or the
 * indexers throw KeyNotFoundException.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
public class UI_VersionUpdate : UILayer
{
    public Text mTextVersionInfo;
    public Dictionary<string, string> dic_resp;
    public void InitData(Dictionary<string, string> dic)
    {
        dic_resp = dic;
        // Turns each literal backslash-n pair in the text into a real line break, so one stored
        // line can display on several.
        mTextVersionInfo.text = dic_resp["version_info"].Replace("\\n", "\n");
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

    }

    public void StartUpdate()
    {
        // OpenURL hands the link to the platform, and the app moves on to login straight away.
        Application.OpenURL(dic_resp["down_url"]);
        Main.EnterLogin();
    }

    public override void OnButtonClick(string name, GameObject obj)
    {
        switch (name)
        {
            case "btn_delay_update":
                Main.EnterLogin();
                break;
            case "btn_update":
                StartUpdate();
                break;
        }
    }

    public override void OnNodeAsset(string name, GameObject obj)
    {
        switch (name)
        {
            case "text_info":
                mTextVersionInfo = obj.GetComponent<Text>();
                // Cleared on bind so nothing shows before InitData fills it.
                mTextVersionInfo.text = string.Empty;
                break;
            case "text_title":
                obj.GetComponent<Text>().text = DB_Text.GetText("115");
                break;
            case "text_tick":
                obj.GetComponent<Text>().text = DB_Text.GetText("116");
                break;
            case "text_btn_delay_update":
                obj.GetComponent<Text>().text = DB_Text.GetText("117");
                break;
            case "text_btn_update":
                obj.GetComponent<Text>().text = DB_Text.GetText("118");
                break;
        }
    }
}
