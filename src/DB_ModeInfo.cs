/// <summary>
/// 人体模型: 1 男, 2 女; ModelName 是 Resources/Model/Role/ 下的模型名
/// </summary>
public class DB_ModeInfo : DBBase
{
    public string ModelName;
}
