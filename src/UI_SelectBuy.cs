using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_SelectBuy : UILayer
{
    public Image mImgAllBuy;
    public Image mImgAllYi;
    public Text mTextAll;
    public Text mTextAllCost;
    public Image mImgAllRestore;

    public Image mImgXueWeiBuy;
    public Image mImgXueWeiYi;
    public Text mTextXueWei;
    public Text mTextXueWeiCost;
    public Image mImgXueWeiRestore;

    public Image mImgJiRouBuy;
    public Image mImgJiRouYi;
    public Text mTextJiRou;
    public Text mTextJiRouCost;
    public Image mImgJiRouRestore;

    public Image mImgZhenJiuBuy;
    public Image mImgZhenJiuYi;
    public Text mTextZhenJiu;
    public Text mTextZhenJiuCost;
    public Image mImgZhenJiuRestore;

    public Image mImgCeShiBuy;
    public Image mImgCeShiYi;
    public Text mTextCeShi;
    public Text mTextCeShiCost;
    public Image mImgCeShiRestore;

    public GameObject mObjXueInfo;
    public GameObject mObjZhenJiu;

    public Text mTextWeiGouMai;
    public Text mTextYiGouMai;

    public Button mBtnResotre;

    public static UI_SelectBuy ui_main;


    public void InitData()
    {
        mTextAllCost.text = string.Format(DB_Text.GetText("10014"), QuanXianManager.GetVal("cost_all"));
        mTextZhenJiuCost.text = string.Format(DB_Text.GetText("10014"), QuanXianManager.GetVal("cost_zhenjiu"));
        mTextCeShiCost.text = string.Format(DB_Text.GetText("10014"), QuanXianManager.GetVal("cost_ceshi"));
        mTextXueWeiCost.text = string.Format(DB_Text.GetText("10014"), QuanXianManager.GetVal("cost_xuewei"));
        mTextJiRouCost.text = string.Format(DB_Text.GetText("10014"), QuanXianManager.GetVal("cost_jirou"));

        mImgAllRestore.enabled = false;
        mImgXueWeiRestore.enabled = false;
        mImgZhenJiuRestore.enabled = false;
        mImgCeShiRestore.enabled = false;
        mImgJiRouRestore.enabled = false;

        if (QuanXianManager.IsUnlockXueWei && QuanXianManager.IsUnlockJiRou)
        {
            mObjXueInfo.SetActive(false);
            ((RectTransform)mObjZhenJiu.transform).anchoredPosition = new Vector2(0, 30);
            mTextWeiGouMai.gameObject.SetActive(false);
            mTextYiGouMai.gameObject.SetActive(true);
 
        }
        else
        {
            mObjXueInfo.SetActive(true);
            ((RectTransform)mObjZhenJiu.transform).anchoredPosition = new Vector2(-220, 30);
            mImgXueWeiBuy.gameObject.SetActive(true);
            mImgXueWeiYi.gameObject.SetActive(false);
            mTextWeiGouMai.gameObject.SetActive(true);
            mTextYiGouMai.gameObject.SetActive(false);
            if (QuanXianManager.IsUnlockXueWei)
            {
                mImgXueWeiBuy.gameObject.SetActive(false);
                mImgXueWeiYi.gameObject.SetActive(true);
            }
            else
            {
                mImgXueWeiBuy.gameObject.SetActive(true);
                mImgXueWeiYi.gameObject.SetActive(false);
            }
            if (QuanXianManager.IsUnlockJiRou)
            {
                mImgJiRouBuy.gameObject.SetActive(false);
                mImgJiRouYi.gameObject.SetActive(true);
            }
            else
            {
                mImgJiRouBuy.gameObject.SetActive(true);
                mImgJiRouYi.gameObject.SetActive(false);
            }
        }

        if (QuanXianManager.IsUnlockZhenJiu && QuanXianManager.IsUnlockCeShi)
        {
            mImgAllBuy.gameObject.SetActive(false);
            mImgAllYi.gameObject.SetActive(true);
        }
        else
        {
            mImgAllBuy.gameObject.SetActive(true);
            mImgAllYi.gameObject.SetActive(false);
        }
        if (QuanXianManager.IsUnlockZhenJiu)
        {
            mImgZhenJiuBuy.gameObject.SetActive(false);
            mImgZhenJiuYi.gameObject.SetActive(true);
        }
        else
        {
            mImgZhenJiuBuy.gameObject.SetActive(true);
            mImgZhenJiuYi.gameObject.SetActive(false);
        }
        if (QuanXianManager.IsUnlockCeShi)
        {
            mImgCeShiBuy.gameObject.SetActive(false);
            mImgCeShiYi.gameObject.SetActive(true);
        }
        else
        {
            mImgCeShiBuy.gameObject.SetActive(true);
            mImgCeShiYi.gameObject.SetActive(false);
        }

        PayManager.InitPlay();
    }

    #region 通用接口

    public override void OnUpdate()
    {
     
    }

    public override void OnNodeLoad()
    {
        ui_main = this;
#if UNITY_IOS
        mBtnResotre.gameObject.SetActive(true);
#else
        mBtnResotre.gameObject.SetActive(false);
#endif
    }

    public override void OnEnter()
    {
        if (QuanXianManager.IsTick && PlayerPrefs.GetInt("yindao_select_buy", 0) == 0)
        {
            PlayerPrefs.SetInt("yindao_select_buy", 1);
            PlayerPrefs.Save();

            if (QuanXianManager.IsUnlockXueWei && QuanXianManager.IsUnlockJiRou)
            {
                UI.EnterUI<UI_YinDao_SelectBuy>();
            }
            else
            {
                UI.EnterUI<UI_YinDao_SelectBuy_Wei>();
            }
        }
    }

    public override void OnExit()
    {
        ui_main = null;
    }

    public override void OnBack()
    {
        
    }

    public void AddHuiFu(string pro_id)
    {
        if(pro_id == QuanXianManager.GetVal("pro_all"))
        {
            mImgAllRestore.enabled = true;
            mImgAllBuy.enabled = false;
        }else if (pro_id == QuanXianManager.GetVal("pro_xuewei"))
        {
            mImgXueWeiRestore.enabled = true;
            mImgXueWeiBuy.enabled = false;
        }else if (pro_id == QuanXianManager.GetVal("pro_jirou"))
        {
            mImgJiRouRestore.enabled = true;
            mImgJiRouBuy.enabled = false;
        }else if (pro_id == QuanXianManager.GetVal("pro_zhenjiu"))
        {
            mImgZhenJiuRestore.enabled = true;
            mImgZhenJiuBuy.enabled = false;
        }else if (pro_id == QuanXianManager.GetVal("pro_ceshi"))
        {
            mImgCeShiRestore.enabled = true;
            mImgCeShiBuy.enabled = false;
        }
    }

    public void Buy(string type, string name)
    {
        if (type == "zhenjiu_all" && (QuanXianManager.IsUnlockZhenJiu && QuanXianManager.IsUnlockCeShi))
        {
            Tools.MessageHint(DB_Text.GetText("168"));
            return;
        }

        if (type == "zhenjiu_zhenjiu" && QuanXianManager.IsUnlockZhenJiu)
        {
            Tools.MessageHint(DB_Text.GetText("168"));
            return;
        }

        if (type == "zhenjiu_ceshi" && QuanXianManager.IsUnlockCeShi)
        {
            Tools.MessageHint(DB_Text.GetText("168"));
            return;
        }

        if (type == "zhenjiu_xuewei" && QuanXianManager.IsUnlockXueWei)
        {
            Tools.MessageHint(DB_Text.GetText("168"));
            return;
        }

        if (type == "zhenjiu_jirou" && QuanXianManager.IsUnlockJiRou)
        {
            Tools.MessageHint(DB_Text.GetText("168"));
            return;
        }

        if (type != "zhenjiu_xuewei" && !QuanXianManager.IsUnlockXueWei)
        {
            Tools.MessageHint(DB_Text.GetText("169") + mTextXueWei.text);
            return;
        }

        Dictionary<string, string> dic_data = new Dictionary<string, string>();
        dic_data.Add("type", type);
        dic_data.Add("dev_num", Tools.GetDevice());
        HttpComment.Call("Pay/get_cost_by_type", dic_data, (dic_resp) => {
            Close();
            UI.EnterUI<UI_Buy>().InitData(name, type, dic_resp);
        }, (msg) =>
        {
            Tools.MessageHint(DB_Text.GetText("51"));
        });
    }

    public override void OnButtonClick(string name, GameObject obj)
    {
        switch (name)
        {
            case "btn_back":
                Close();
                UI.EnterUI<UI_Login>().InitData();
                break;
            case "img_all_buy":
                Buy("zhenjiu_all", mTextAll.text);
                break;
            case "img_xuewei_buy":
                Buy("zhenjiu_xuewei", mTextXueWei.text);
                break;
            case "img_jirou_buy":
                Buy("zhenjiu_jirou", mTextJiRou.text);
                break;
            case "img_zhenjiu_buy":
                Buy("zhenjiu_zhenjiu", mTextZhenJiu.text);
                break;
            case "img_test_buy":
                Buy("zhenjiu_ceshi", mTextCeShi.text);
                break;
            case "btn_resotrebuy":
                PayManager.ResotreBuy();
                break;
        }
    }

    public override void OnNodeAsset(string name, GameObject obj)
    {
        switch (name)
        {
            case "img_all_buy":
                mImgAllBuy = obj.GetComponent<Image>();
                break;
            case "img_all_yi":
                mImgAllYi = obj.GetComponent<Image>();
                break;
            case "text_all":
                mTextAll = obj.GetComponent<Text>();
                break;
            case "text_all_cost":
                mTextAllCost = obj.GetComponent<Text>();
                break;
            case "img_all_restore":
                mImgAllRestore = obj.GetComponent<Image>();
                break;
            case "img_xuewei_buy":
                mImgXueWeiBuy = obj.GetComponent<Image>();
                break;
            case "img_xuewei_yi":
                mImgXueWeiYi = obj.GetComponent<Image>();
                break;
            case "text_xuewei":
                mTextXueWei = obj.GetComponent<Text>();
                break;
            case "text_xuewei_cost":
                mTextXueWeiCost = obj.GetComponent<Text>();
                break;
            case "img_xuewei_restore":
                mImgXueWeiRestore = obj.GetComponent<Image>();
                break;
            case "img_jirou_buy":
                mImgJiRouBuy = obj.GetComponent<Image>();
                break;
            case "img_jirou_yi":
                mImgJiRouYi = obj.GetComponent<Image>();
                break;
            case "text_jirou":
                mTextJiRou = obj.GetComponent<Text>();
                break;
            case "text_jirou_cost":
                mTextJiRouCost = obj.GetComponent<Text>();
                break;
            case "img_jirou_restore":
                mImgJiRouRestore = obj.GetComponent<Image>();
                break;

            case "img_zhenjiu_buy":
                mImgZhenJiuBuy = obj.GetComponent<Image>();
                break;
            case "img_zhenjiu_yi":
                mImgZhenJiuYi = obj.GetComponent<Image>();
                break;
            case "text_zhenjiu":
                mTextZhenJiu = obj.GetComponent<Text>();
                break;
            case "text_zhenjiu_cost":
                mTextZhenJiuCost = obj.GetComponent<Text>();
                break;
            case "img_zhenjiu_restore":
                mImgZhenJiuRestore = obj.GetComponent<Image>();
                break;

            case "img_test_buy":
                mImgCeShiBuy = obj.GetComponent<Image>();
                break;
            case "img_test_yi":
                mImgCeShiYi = obj.GetComponent<Image>();
                break;
            case "text_test":
                mTextCeShi = obj.GetComponent<Text>();
                break;
            case "text_test_cost":
                mTextCeShiCost = obj.GetComponent<Text>();
                break;
            case "img_test_restore":
                mImgCeShiRestore = obj.GetComponent<Image>();
                break;
            case "zhen_info":
                mObjZhenJiu = obj;
                break;
            case "xuewei_info":
                mObjXueInfo = obj;
                break;
            case "text_weigoumai":
                mTextWeiGouMai = obj.GetComponent<Text>();
                break;
            case "text_yigoumai":
                mTextYiGouMai = obj.GetComponent<Text>();
                break;
            case "btn_resotrebuy":
                mBtnResotre = obj.GetComponent<Button>();
                break;
        }
    }
    #endregion
}
