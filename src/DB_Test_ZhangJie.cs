/// <summary>
/// 测试章节
/// </summary>
public class DB_Test_ZhangJie : DBBase
{
    public string Name;
}
