/// <summary>
/// 入针: 穴位、刺法、深度
/// </summary>
public class DB_RuZhen : DBBase
{
    public string XueWeiNo;
    public string InsertStr;
    public string LenStr;
}
