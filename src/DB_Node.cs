using System.Collections.Generic;

/// <summary>
/// 模型节点: 穴位、经脉、奇经、耳穴、器官、骨骼、肌肉; ID 即模型中物体的名字
/// </summary>
public class DB_Node : DBBase
{
    public string Name;
    public string No;
    public string PinYin;
    /// <summary> 特定穴等属性 </summary>
    public string Attr;
    /// <summary> 定位 </summary>
    public string AccuratePos;
    /// <summary> 简便取穴 / 循行 / 位置 </summary>
    public string QuickPos;
    /// <summary> 主治 / 功能 </summary>
    public string Func;
    public NodeType Type;
    /// <summary> 经脉、奇经所属的穴位ID </summary>
    public List<string> XueWei;
    /// <summary> 所在部位, 对应 DB_BuWei.BuWei </summary>
    public List<int> BuWei;

    public bool Has(params NodeType[] types)
    {
        foreach (NodeType t in types)
        {
            if ((Type & t) != 0) return true;
        }
        return false;
    }
}
