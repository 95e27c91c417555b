/*
 * Keeps pending purchase orders in memory and mirrors them to PlayerPrefs, so an order whose
 * server check has not yet succeeded survives a restart. The list is stored under one key as a
 * '|'-joined string, and each order's receipt is stored under its own key prefixed "ios_".
 * InitData reloads the list, AddPay appends and saves, IOSCheck verifies the newest order, and
 * RemovePay drops it once the server accepts. Restored product ids are kept separately and pushed
 * to the purchase screen whenever it exists.
 */
using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

/// <summary>
///IOS支付管理器
/// </summary>
public class IosPayManager
{
    //支付列表
    public static List<string> pay_list = new List<string>();

    //恢复购买列表
    private static List<string> pro_list = new List<string>();

    //设备类型
    public static string device = string.Empty;

    /// <summary>
    /// 初始化数据
    /// </summary>
    public static void InitData()
    {
        string str_pay = PlayerPrefs.GetString("ios_pay");
        if (string.IsNullOrEmpty(str_pay)) {
            pay_list = new List<string>();
        } else {
            // Example: a stored value "101|102" reloads as two orders, 101 and 102.
            pay_list = new List<string>(str_pay.Split('|'));
        }
    }

    /// <summary>
    /// 增加恢复列表
    /// </summary>
    public static void AddHuiFu(string pro_id)
    {
        // The id is kept even when no screen is open, so InitHuiFu can replay it once the screen
        // appears.
        pro_list.Add(pro_id);
        if (UI_SelectBuy.ui_main != null) {
            UI_SelectBuy.ui_main.AddHuiFu(pro_id);        
        }
    }

    /// <summary>
    /// 初始化恢复列表
    /// </summary>
    public static void InitHuiFu()
    {
        if (UI_SelectBuy.ui_main != null) {
            for (int i = 0; i < pro_list.Count; i++) {
                UI_SelectBuy.ui_main.AddHuiFu(pro_list[i]);
            }
        }
    }

    /// <summary>
    /// 增加支付单
    /// </summary>
    public static void AddPay(string order, string key)
    {
        pay_list.Add(order);
        // The whole list is rewritten on each change; for orders A and B the stored value is
        // "A|B".
        StringBuilder str_pay = new StringBuilder();
        for (int i = 0; i < pay_list.Count; i++) {
            if (i == 0) {
                str_pay.Append(pay_list[i]);
            } else {
                str_pay.AppendFormat("|{0}", pay_list[i]);
            }
        }
        PlayerPrefs.SetString("ios_pay", str_pay.ToString());
        PlayerPrefs.SetString("ios_" + order, key);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 删除支付单
    /// </summary>
    public static void RemovePay(string order)
    {
        pay_list.Remove(order);
        StringBuilder str_pay = new StringBuilder();
        for (int i = 0; i < pay_list.Count; i++) {
            if (i == 0) {
                str_pay.Append(pay_list[i]);
            } else {
                str_pay.AppendFormat("|{0}", pay_list[i]);
            }
        }
        PlayerPrefs.SetString("ios_pay", str_pay.ToString());
        // The receipt key is deleted as well, so GetKeyByOrder returns an empty string for this
        // order afterwards.
        PlayerPrefs.DeleteKey("ios_" + order);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 根据订单号获取
    /// </summary>
    public static string GetKeyByOrder(string order)
    {
        return PlayerPrefs.GetString("ios_" + order, string.Empty);
    }

    /// <summary>
    /// IOS验证
    /// </summary>
    public static void IOSCheck()
    {
        // Only the most recently added order is checked, and pay_list must not be empty here.
        string order = pay_list[pay_list.Count - 1];
        string key = GetKeyByOrder(order);

        string url = "Pay/IOSPayCheck_by_type";
        if (Application.platform == RuntimePlatform.Android) {
            url = "Pay/PaypalCheck_by_type";
        }

        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("buy_type", "zhenjiu");
        dic.Add("dev_type", device);
        dic.Add("order_id", order);
        dic.Add("receipt", key);
        HttpComment.Call(
            url,
            dic,
            (dic_resp) => {
                // On success the stored order is cleared before permissions are refreshed and the
                // login screen is shown.
                RemovePay(order);
                QuanXianManager.Refersh(dic_resp);
                UI.ExitAllUI();
                UI.EnterUI<UI_Login>().InitData();
            },
            (msg) => {
                // On request failure it calls itself again at once.
                IOSCheck();
            }
        );
    }
}
