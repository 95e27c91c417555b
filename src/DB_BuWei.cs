/// <summary>
/// 穴位部位: Type 分 分布区(None)、经外奇穴(QiXue)、耳穴(ErXue)
/// </summary>
public class DB_BuWei : DBBase
{
    public string Name;
    public BuWeiType Type;
    public int BuWei;
}
