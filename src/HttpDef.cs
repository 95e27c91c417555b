/// <summary>
/// Server base address and endpoint paths. HttpComment appends the path given to Call onto URL, and
/// because URL already ends in a slash, none of these paths starts with one.
/// </summary>
public class HttpDef
{
    public const string URL = "https://www.anatomy-model.example/";

    public const string Http_CreateOrder = "Pay/CreateOrder2";
    public const string Http_GetCost = "Pay/get_cost_by_type";
    public const string Http_IOSPayCheck = "Pay/IOSPayCheck_by_type";
    public const string Http_CheckBuyInfo = "Pay/CheckBuyInfo_by_type";
    public const string Http_GetVersionInfo = "Version/GetVersionInfo_by_type";
    public const string Http_PaypalCheck = "Pay/PaypalCheck_by_type";
    public const string Http_IOSRestore = "Pay/IOSResoreBuy_by_type";
    public const string Http_UserGetCode = "User/GetCode";
    public const string Http_AutoLogin = "User/AutoLogin";
    public const string Http_Login = "User/Login";
}
