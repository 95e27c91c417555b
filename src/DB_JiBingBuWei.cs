/// <summary>
/// 疾病部位
/// </summary>
public class DB_JiBingBuWei : DBBase
{
    public string Name;
}
