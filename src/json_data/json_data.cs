/*
 * Request and reply shapes exchanged with the server as JSON through LitJson, used as
 * HttpComment's TRequest and TResponse. Field names are the JSON keys, so renaming a field changes
 * what is sent or read.
 */
namespace json_data
{
    #region 正式服务器 登录注册

    public class LoginRequest
    {
        public string UserName;
        public string Password;
    }

    public class LoginResponse
    {
        public int ErrorCode; 
        public long UserRandomCode;
    }

    public class RegisterRequest
    {
        public string UserName;
        public string Password;
    }

    public class RegisterResponse 
    {
        public int ErrorCode; 
        public long UserRandomCode;
    }
    #endregion

    #region 正式服务器 激活
    public class IsActivityRequest 
    { 
        public string DeviceNumber;
    }

    public class IsActivityResponse 
    {
        public int ErrorCode;
    }

    public class GetActivityInfoRequest 
    {
        public string DeviceNumber;
    }

    public class GetActivityInfoResponse 
    {
        /// <summary>
        /// Carries three unlock flags; there is no ZhenJiu flag here, unlike the four unlock keys
        /// in QuanXianManager.
        /// </summary>
        public bool IsUnlockXueWei;
        public bool IsUnlockJiRou;
        public bool IsUnlockCeShi;
        public int AllCost;
        public int XueWeiCost;
        public int JiRouCost;
        public int CeShiCost;
    }


    public class ActivityRequest 
    {
        public string DeviceNumber;
    }

    public class ActivityResponse 
    {
        public int ErrorCode;
    }
    #endregion

    #region 正式服务器 支付

    public class CreateOrderRequest 
    {
        public string DeviceNumber;
        public string Channel;
    }

    public class CreateOrderResponse 
    {
        public string OrderStr;
    }

    /// <summary>
    /// Carries only the order id, whereas CreateOrderRequest sends a device number and channel.
    /// </summary>
    public class CreateOrder2Request 
    {
        public int OrderID;
    }

    public class CreateOrder2Response 
    {
        public string OrderStr;
    }

    public class GetCostRequest 
    {
        public string DeviceNumber;
        public string Channel;
    }

    public class GetCostResponse 
    {
        /// <summary>
        /// Cost is a double and InitCost an int, so only Cost can hold a fractional price.
        /// </summary>
        public double Cost;          //本次购买价格
        public int InitCost;       //原始价格 购买后 获得
        public string ProductID;
    }

    public class GetCost2Request 
    {
        public string DeviceNumber;
        public string Channel;
        public int BuyType;
    }

    public class GetCost2Response 
    {
        public int ErrorCode;
        public double Cost;
        public int InitCost;
        public string ProductID;
        /// <summary>
        /// An int, the same type PayManager.StartPay takes as order_id.
        /// </summary>
        public int OrderNo;
    }
    #endregion

    #region 正式服务器 检查更新

    public class GetVersionInfoRequest 
    {
        public int VersionCode;
        public int Platform;
    }

    public class GetVersionInfoResponse 
    {
        public int VersionCode;
        public string VersionName;
        public string DownURL;
        public string VersionInfo;
    }

    #endregion

    #region 正式服务器 支付校验

    public class IOSPayCheckRequest
    {
        public int OrderID;
        public string Receipt;
        public bool IsTest;
    }

    public class IOSPayCheckResponse
    {
        public bool XueWei;
        public bool JiRou;
        public bool CeShi;
        /// <summary>
        /// Starts at 1, so a reply without an ErrorCode field keeps 1 rather than 0.
        /// </summary>
        public int ErrorCode = 1;
    }

    public class CheckBuyInfoRequest
    {
        public int OrderID;
    }

    public class CheckBuyInfoResponse
    {
        public bool XueWei;
        public bool JiRou;
        public bool CeShi;
        /// <summary>
        /// Same default of 1 as in IOSPayCheckResponse.
        /// </summary>
        public int ErrorCode = 1;
    }

    #endregion
}
