using UnityEngine;

/// <summary>
/// 针 (ZhenManager 放到穴位下并把位置归零后调用 ChaRu)
/// 穴位对象的本地 z 轴指向体内; 针尖在针的原点, 针身沿 -z 留在体外
/// </summary>
public class Zhen : MonoBehaviour
{
    /// <summary>
    /// 插入前针尖在穴位外的距离
    /// </summary>
    public const float OutLen = 1.5f;

    /// <summary>
    /// 插入后针尖进入穴位的深度 (针尖的碰撞体此时碰到穴位)
    /// </summary>
    public const float InLen = 0.25f;

    /// <summary>
    /// 插入时间
    /// </summary>
    public const float ChaRuTime = 0.5f;

    public DB_RuZhen db_ruzhen;

    private MoveAction mAction;

    /// <summary>
    /// 插入: 从穴位外沿穴位的本地 z 轴移入
    /// </summary>
    public void ChaRu(DB_RuZhen db)
    {
        db_ruzhen = db;
        transform.localPosition = new Vector3(0, 0, -OutLen);
        mAction = new MoveAction(transform, new Vector3(0, 0, InLen), ChaRuTime, null);
        GameAction.AddAction(mAction);
    }

    /// <summary>
    /// 拔出: 回到穴位外并隐藏, 等待 ZhenManager 重用
    /// </summary>
    public void Remove()
    {
        db_ruzhen = null;
        // 停掉还没插完的动作, 免得隐藏后还在移动
        GameAction.RemoveAction(mAction);
        transform.localPosition = new Vector3(0, 0, -OutLen);
        gameObject.SetActive(false);
    }
}
