using System.Collections.Generic;

/// <summary>
/// 测试题: 五个选项, Key 从 1 开始
/// </summary>
public class DB_Test : DBBase
{
    public string ZhanJie;
    public string Quest;
    public List<string> Answers;
    public int Key;
}
