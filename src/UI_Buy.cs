/*
 * Shows one purchase offer and lets the player either pay for it or submit a code. OnNodeAsset
 * binds the text and input nodes and blanks them. InitData then fills in the name and cost from a
 * server response dictionary and keeps that dictionary. The buy button later reads the order and
 * product ids from it to start payment. OnNodeLoad can open a one-time guide layer, and the back
 * button returns to the purchase selection layer.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UI_Buy : UILayer
{

    public Text mTextName;
    public Text mTextCost;
    public Text mTextInitCost;
    public InputField mInputCDKEY;
    /// <summary>
    /// Sent as the type field of the code request; it stays empty until InitData runs.
    /// </summary>
    string buy_type = "";
    Dictionary<string, string> dic_resp;

    /// <summary>
    /// Writes to fields bound in OnNodeAsset, so those nodes must be bound first. The response must
    /// hold init_cost for this call, and order_id and product_id for the buy button.
    /// </summary>
    public void InitData(string buy_name, string type, Dictionary<string, string> dic_resp)
    {
        mTextName.text = buy_name;
        buy_type = type;
        this.dic_resp = dic_resp;
        // Two text entries are joined into one format string, and init_cost fills its placeholder.
        mTextCost.text = string.Format(DB_Text.GetText("10014") + DB_Text.GetText("55"), dic_resp["init_cost"]);
        mTextInitCost.gameObject.SetActive(false);
    }

    public override void OnUpdate()
    {
    }

    public override void OnNodeLoad()
    {
        if (QuanXianManager.IsTick)
        {
            // The flag is saved before the guide opens, so the guide appears at most once per
            // install even if this layer loads again.
            if (PlayerPrefs.GetInt("yindao_buy", 0) == 0)
            {
                PlayerPrefs.SetInt("yindao_buy", 1);
                PlayerPrefs.Save();
                UI.EnterUI<UI_YinDao_Buy_1>();
            }
        }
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

    public void UseCDKEY()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("type", buy_type);
        data.Add("dev_num", Tools.GetDevice());
        HttpComment.Call("Pay/get_cost_by_type", data, (Dictionary<string, string> dic_resp) => {
            Tools.MessageHint(DB_Text.GetText("54"));
        }, (string msg) => {
            Tools.MessageHint(DB_Text.GetText("51"));
        });
    }

    public override void OnButtonClick(string name, GameObject obj)
    {
        switch (name)
        {
            case "btn_back":
                Close();
                UI.EnterUI<UI_SelectBuy>().InitData();
                break;
            case "btn_buy":
                // Throws if InitData has not run, or if order_id is missing or not an integer.
                PayManager.StartPay(int.Parse(dic_resp["order_id"]), dic_resp["product_id"]);
                break;
            case "btn_ok":
                UseCDKEY();
                break;
        }
    }

    public override void OnNodeAsset(string name, GameObject obj)
    {
        switch (name)
        {
            case "text_cost":
                mTextCost = obj.GetComponent<Text>();
                mTextCost.text = string.Empty;
                break;
            case "text_init_cost":
                mTextInitCost = obj.GetComponent<Text>();
                mTextInitCost.text = string.Empty;
                break;
            case "text_name":
                mTextName = obj.GetComponent<Text>();
                mTextName.text = string.Empty;
                break;
            case "input_cdkey":
                mInputCDKEY = obj.GetComponent<InputField>();
                break;
            case "text_btn_ok":
                obj.GetComponent<Text>().text = DB_Text.GetText("141");
                break;
            case "text_btn_buy":
                obj.GetComponent<Text>().text = DB_Text.GetText("112");
                break;
            case "text_buy_tick":
                obj.GetComponent<Text>().text = DB_Text.GetText("113");
                break;
            case "input_cdkey_tick":
                obj.GetComponent<Text>().text = DB_Text.GetText("114");
                break;
            case "text_btn_back":
                obj.GetComponent<Text>().text = DB_Text.GetText("67");
                break;
        }
    }
}
