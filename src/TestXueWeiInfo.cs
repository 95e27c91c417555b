/*
 * Checks a find-acupoint answer against the question's combined Answer1 and Answer2 nodes.
 */
using System.Collections.Generic;

/// <summary>
/// 一道找穴题: 题目、带字母的候选穴位
/// </summary>
public class TestXueWeiInfo
{
    public DB_Test_XueWei db_xuewei;
    public List<DB_Node> mNodeList = new List<DB_Node>();

    /// <summary>
    /// 答错时查看的穴位
    /// </summary>
    public DB_Node mKey
    {
        get { return db_xuewei.AnswerList1[0]; }
    }

    /// <summary>
    /// 选中的穴位(不计顺序)正好是全部答案
    /// </summary>
    public bool CheckAnswer(List<DB_Node> picks)
    {
        List<DB_Node> all = new List<DB_Node>(db_xuewei.AnswerList1);
        all.AddRange(db_xuewei.AnswerList2);
        // Equal count plus containment: with answers A and B, the picks B, A pass, while A, A or
        // A, B, C fail.
        if (picks.Count != all.Count) return false;
        foreach (DB_Node db in all)
        {
            if (!picks.Contains(db)) return false;
        }
        return true;
    }
}
