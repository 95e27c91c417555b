/*
 * Link resolves Answer1 and then Answer2 into DB_Node rows, in list order, and joins all their
 * names into AnswerStr, so Answer1 names come first.
 */
using System.Collections.Generic;

/// <summary>
/// 找穴题: Answer1、Answer2 为答案穴位ID, 各不超过三个
/// </summary>
public class DB_Test_XueWei : DBBase
{
    public string Question;
    public List<string> Answer1;
    public List<string> Answer2;

    public List<DB_Node> AnswerList1 = new List<DB_Node>();
    public List<DB_Node> AnswerList2 = new List<DB_Node>();
    public string AnswerStr;

    public void Link()
    {
        List<string> names = new List<string>();
        foreach (string id in Answer1)
        {
            AnswerList1.Add(Data.FindData<DB_Node>(id));
            names.Add(AnswerList1[AnswerList1.Count - 1].Name);
        }
        foreach (string id in Answer2)
        {
            AnswerList2.Add(Data.FindData<DB_Node>(id));
            names.Add(AnswerList2[AnswerList2.Count - 1].Name);
        }
        // For example, one Answer1 ID and two Answer2 IDs give "a、b、c"; no IDs give an empty
        // string.
        AnswerStr = string.Join("、", names);
    }
}
