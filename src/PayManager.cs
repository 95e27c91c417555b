/*
 * Starts payments. StartPay stores the order id in OrderNode, opens that order's payment page in
 * the system browser and asks Main to check activation for it. Restoring purchases goes through a
 * native call.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class PayManager
{
    public static int OrderNode;

    /// <summary>
    /// 支付
    /// </summary>
    /// <param name="order"></param>
    /// <returns></returns>
    [DllImport("__Internal")]
    private static extern int _StartPay(string order);

    /// <summary>
    /// 获取设置标识
    /// </summary>
    /// <returns></returns>
    [DllImport("__Internal")]
    private static extern string _getDevice();

    /// <summary>
    /// 初始化支付
    /// </summary>
    /// <returns></returns>
    [DllImport("__Internal")]
    private static extern int _initPlay();
    
    /// <summary>
    /// 苹果恢复购买
    /// </summary>
    /// <returns></returns>
    [DllImport("__Internal")]
    private static extern int _ReturnBuy();
    

    public static void InitPlay()
    {
        IosPayManager.InitHuiFu();
    }

    public static void ResotreBuy()
    {
        // DllImport "__Internal" binds to a function linked into the native app, as on iOS; its
        // int result is ignored here.
        _ReturnBuy();
    }

    public static void StartPay(int order_id, string product_id)
    {
        OrderNode = order_id;

        //使用浏览器打开地址
		Application.OpenURL("https://www.anatomy-model.example//pay/StartPay?OrderNo=" + order_id);
        Main.main.CheckActivity(order_id);
    }
}
