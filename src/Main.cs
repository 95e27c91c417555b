/*
 * Scene entry component. Awake loads data and hands this instance and its prefab references to
 * static managers. Start finds the role model, opens the loading screen, and then either goes
 * straight to login when offline or asks the server for version info. Version checks and
 * auto-login retry after a delay on failure. The remaining public methods handle purchase results:
 * they record orders through IosPayManager or poll the server until a purchase is confirmed, and
 * then return to the login UI.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;


public class Main : MonoBehaviour
{
    /// <summary>
    /// Static handle to this component, set in Awake.
    /// </summary>
    public static Main main;

    public GameObject mItemNameInfo;

    public GameObject mItemZhen;

    /// <summary>
    /// 初始化数据
    /// </summary>
    public void Awake()
    {
        Data.InitData();
        main = this;
        // Copies the inspector prefabs into static fields so the static managers can reach them.
        MainManager.mItemNameInfo = mItemNameInfo;
        ZhenManager.mItemZhen = mItemZhen;
    }

    private void Start()
    {
        MainManager.mObjRole = GameObject.Find("role_mode");
		// Requires an object named role_mode with a change_mode child, because both lookups are
		// used without null checks.
		MainManager.mObjRoleParent = MainManager.mObjRole.transform.FindChild("change_mode").gameObject;
        MouseManager.InitData();
        Tools.InitData(UI.EnterUI<UI_Message>());
        UI.mUIList.Clear();
        
        UI_Loading ui_loading = UI.EnterUI<UI_Loading>();
        ui_loading.mTextLoading.gameObject.SetActive(false);

        if (GameConfig.IsOffLine)
        {
            UI.ExitAllUI();
            UI.EnterUI<UI_Login>().InitData();
        }
        else
        {

            if (Application.platform == RuntimePlatform.Android)
            {
                CheckVersion("android");
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                CheckVersion("ios");
                if (!GameConfig.IsOffLine)
                {
                    // Pending orders are reloaded from PlayerPrefs only on iOS.
                    IosPayManager.InitData();
                }
            }
            else
            {
                CheckVersion("pc");
            }
        }
    }

    /// <summary>
    /// 更新
    /// </summary>
    public void CheckVersion(string platform)
    {

        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("buy_type", GameConfig.BuyType);
        dic.Add("platform", platform);
        dic.Add("version", GameConfig.VersionCode.ToString());

        // The reply decides the next step. With no version key it goes to login, and a higher
        // version opens the update screen. An unparsable version or a request failure shows a hint
        // and retries after 3 seconds.
        HttpComment.Call(HttpDef.Http_GetVersionInfo, dic, (dic_resp) =>
        {
            if (!dic_resp.ContainsKey("version"))
            {
                EnterLogin();
            }
            else
            {
                int version;
                if (int.TryParse(dic_resp["version"], out version))
                {
                    // Example: with a local VersionCode of 5, a server version of 6 opens the
                    // update screen, while 5 or lower goes to login.
                    if (GameConfig.VersionCode < version)
                    {
                        UI.EnterUI<UI_VersionUpdate>().InitData(dic_resp);
                    }
                    else
                    {
                        EnterLogin();
                    }
                }
                else
                {
                    Tools.MessageHint(DB_Text.GetText("56"));
                    TimeManager.DelayExecute(3, () =>
                    {
                        CheckVersion(platform);
                    });
                }
            }
        }, (msg) =>
        {
            Tools.MessageHint(DB_Text.GetText("56"));
            TimeManager.DelayExecute(3, () =>
            {
                CheckVersion(platform);
            });
        });
    }

    /// <summary>
    /// 进入登陆界面
    /// </summary>
    public static void EnterLogin()
    {
        // A saved username triggers server auto-login. Without one, the manual login screen opens.
        string username = PlayerPrefs.GetString("auto_username", string.Empty);
        if (string.IsNullOrEmpty(username))
        {
            UI.ExitAllUI();
            UI.EnterUI<UI_UserLogin>().InitData();
        }
        else
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("type", "zhenjiu");
            dic.Add("dev_num", SystemInfo.deviceUniqueIdentifier);
            dic.Add("username", username);
            HttpComment.Call(HttpDef.Http_AutoLogin, dic, (dic_resp) =>
            {
                // A result key in the reply sends the user to manual login. Otherwise the username
                // is kept and permissions are refreshed from the reply.
                if (dic_resp.ContainsKey("result"))
                {
                    Debug.Log(dic_resp["result"]);
                    UI.ExitAllUI();
                    UI.EnterUI<UI_UserLogin>().InitData();
                }
                else
                {
                    Tools.UserName = username;
                    UI.ExitAllUI();
                    QuanXianManager.Refersh(dic_resp);
                    UI.EnterUI<UI_Login>().InitData();
                }
            }
            ,(msg)=>{
                // After a request failure, both the hint and the retry run 3 seconds later, and
                // this repeats until a reply arrives.
                TimeManager.DelayExecute(3f, () =>
                {
                    Tools.MessageHint(DB_Text.GetText("1"));
                    EnterLogin();
                });
            });
        }
    }
    /// <summary>
    /// 每帧更新
    /// </summary>
    public void Update()
    {
        TimeManager.GameUpdate();
        GameAction.ActionUpdate();
    }

    /// <summary>
    /// Counter for screenshot file names, so the first capture is 1.jpg and the next is 2.jpg.
    /// </summary>
    int index = 0;
    /// <summary>
    /// 截屏
    /// </summary>
    public void Screen()
    {
        index++;
        Application.CaptureScreenshot(index + ".jpg");
    }

    /// <summary>
    /// 检测活动购买结果
    /// </summary>
    public void CheckActivity(int order_id)
    {

        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("buy_type", "zhenjiu");
        dic.Add("order_id", order_id.ToString());
        HttpComment.Call(
             "Pay/CheckBuyInfo_by_type",
             dic,
             (dic_resp) =>
             {
                 // An error_code of "0" applies the purchase and returns to login, "1" polls again
                 // after 1 second, and "2" only logs a text. Other codes do nothing.
                 if (dic_resp["error_code"] == "0")
                 {
                     Tools.MessageHint(DB_Text.GetText("57"));
                     QuanXianManager.Refersh(dic_resp);
                     UI.ExitAllUI();
                     UI.EnterUI<UI_Login>().InitData();
                 }
                 else if (dic_resp["error_code"] == "1")
                 {
                     TimeManager.DelayExecute(1f, () =>
                     {
                         CheckActivity(order_id);
                     });
                 }
                 else if (dic_resp["error_code"] == "2")
                 {
                     Debug.Log(DB_Text.GetText("161"));
                 }

             },
             (msg) =>
             {
                 // Request failures also poll again after 1 second.
                 TimeManager.DelayExecute(1f, () =>
                 {
                     CheckActivity(order_id);
                 });
             }
        );
    }

    /// <summary>
    /// Paypal验证
    /// </summary>
    public void PaypalCheck(string order_id)
    {
        Tools.MessageHint(DB_Text.GetText("58"));
        // The current PayManager order node becomes the order id and the passed string becomes its
        // stored receipt, and then the newest order is verified.
        IosPayManager.AddPay(PayManager.OrderNode.ToString(),order_id);
        IosPayManager.IOSCheck();
    }

    /// <summary>
    /// IOS验证
    /// </summary>
    public void IOSCheck(string str)
    {
        Tools.MessageHint(DB_Text.GetText("58"));
        // Same steps as PaypalCheck. IosPayManager.IOSCheck chooses the endpoint by platform.
        IosPayManager.AddPay(PayManager.OrderNode.ToString(), str);
        IosPayManager.IOSCheck();
    }

    /// <summary>
    /// 设置设备类型
    /// </summary>
    public void SetDeivce(string str)
    {
        // Sent later as dev_type in verification and restore requests.
        IosPayManager.device = str;
    }

    /// <summary>
    /// IOS验证取消
    /// </summary>
    public void IOSCancelCheck()
    {
        UI.ExitAllUI();
        UI.EnterUI<UI_Login>().InitData();
    }


    /// <summary>
    /// IOS恢复购买
    /// </summary>
    public void IOSHuiFu(string pro_id)
    {
        IosPayManager.AddHuiFu(pro_id);
    }
    
    /// <summary>
    /// 开启恢复购买
    /// </summary>
    public void StartHuiFu(string receipt)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();

        dic.Add("buy_type", "zhenjiu");
        dic.Add("dev_num", Tools.GetDevice());
        dic.Add("receipt", receipt);
        dic.Add("dev_type", IosPayManager.device);
        // The hint shows before the request. An error_code of "0" refreshes permissions and
        // returns to login, and any other code shows a failure hint.
        Tools.MessageHint(DB_Text.GetText("10001"));
        HttpComment.Call("Pay/IOSResoreBuy_by_type", dic, (dic_resp) =>
        {
            if (dic_resp["error_code"] == "0")
            {
                Tools.MessageHint(DB_Text.GetText("10002"));
                QuanXianManager.Refersh(dic_resp);
                UI.ExitAllUI();
                UI.EnterUI<UI_Login>().InitData();
            }
            else
            {
                Tools.MessageHint(DB_Text.GetText("10003"));
            }
        }
        , (msg) => {
            Tools.MessageHint(msg);
        });
    }

     /// <summary>
    /// Android正常购买支付宝充值回调
    /// </summary>
    public void pay_call(string payResult)
    {
        // Only "9000" starts verification. The other listed codes and any unknown code are
        // ignored.
        switch (payResult)
        {
            case "9000":
                Tools.MessageHint(DB_Text.GetText("58"));
                // Shows the loading screen while CheckActivity polls the server for this order.
                UI.EnterUI<UI_Loading>();
                CheckActivity(PayManager.OrderNode);
                break;
            case "8000":
                break;
            case "4000":
                break;
            case "6001":
                break;
            case "6002":
                break;
            default:
                break;
        }
    }
}
