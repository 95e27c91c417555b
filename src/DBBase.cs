/// <summary>
/// 表行的基类
/// </summary>
public class DBBase
{
    public string ID;
}
