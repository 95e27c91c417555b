/*
 * Draws random quiz questions from the loaded tables. GetQuest picks from all questions, and
 * GetQuestByZhangJie picks from those whose ZhanJie matches. GetXueWeiQuest builds questions whose
 * options mix the correct nodes with three random wrong XueWei nodes.
 */
using System.Collections.Generic;
using UnityEngine;

public class TestManager
{
    public const string Keys = "ABCDEFG";

    /// <summary>
    /// 生成考试随机题目
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    public static List<DB_Test> GetQuest(int count)
    {
        List<DB_Test> all_list = Data.GetData<DB_Test>();
        List<DB_Test> ret_list = new List<DB_Test>();

        DB_Test t;
        // Retries until an unused question is drawn; a count above the table size draws the whole
        // table.
        for (int i = 0; i < count && i < all_list.Count; i++)
        {
            do
            {
                // With int arguments, Random.Range excludes the upper bound, so every index from 0
                // to Count - 1 can be drawn.
                t = all_list[Random.Range(0, all_list.Count)];
            } while (ret_list.Contains(t));

            ret_list.Add(t);
        }

        return ret_list;
    }

    /// <summary>
    /// 生成考试随机题目
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    public static List<DB_Test> GetQuestByZhangJie(string zhangjie, int count)
    {
        List<DB_Test> data_list = Data.GetData<DB_Test>();

        List<DB_Test> all_list = new List<DB_Test>();

        // Keeps only questions whose ZhanJie equals zhangjie exactly. When no more than count
        // match, they are returned in table order, without shuffling.
        for (int i = 0; i < data_list.Count; i++)
        {
            if (data_list[i].ZhanJie == zhangjie)
            {
                all_list.Add(data_list[i]);
            }
        }

        //数量不足 全部返回
        if (all_list.Count <= count) return all_list;

        List<DB_Test> ret_list = new List<DB_Test>();

        DB_Test t;
        for (int i = 0; i < count; i++)
        {
            do
            {
                t = all_list[Random.Range(0, all_list.Count)];
            } while (ret_list.Contains(t));

            ret_list.Add(t);
        }

        return ret_list;
    }

    /// <summary>
    /// 生成考试随机题目
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    public static List<TestXueWeiInfo> GetXueWeiQuest(int count)
    {
        //所有的穴位
        List<DB_Node> node_list = Data.GetData<DB_Node>();

        // The pool of wrong options is every node typed XueWei.
        List<DB_Node> all_list = new List<DB_Node>();

        for (int i = 0; i < node_list.Count; i++)
        {
            if (node_list[i].Has(NodeType.XueWei))
            {
                all_list.Add(node_list[i]);
            }
        }

        List<DB_Test_XueWei> ret_list = new List<DB_Test_XueWei>();

        // Only questions with at most three answers in each list qualify, so an option list holds
        // at most six right answers plus three wrong ones.
        List<DB_Test_XueWei> data_list = Data.GetData<DB_Test_XueWei>().FindAll(d => d.AnswerList1.Count <= 3 && d.AnswerList2.Count <= 3);

        //随机选择可以回答的题目
        DB_Test_XueWei t;
        for (int i = 0; i < count && i < data_list.Count; i++)
        {
            do
            {
                t = data_list[Random.Range(0, data_list.Count)];
            } while (ret_list.Contains(t));

            ret_list.Add(t);
        }

        List<TestXueWeiInfo> quest_list = new List<TestXueWeiInfo>();

        TestXueWeiInfo info;
        DB_Node wrong_node;

        for (int i = 0; i < ret_list.Count; i++)
        {
            info = new TestXueWeiInfo();

            info.db_xuewei = ret_list[i];

            //添加答案
            info.mNodeList.AddRange(ret_list[i].AnswerList1);
            // Options list the correct nodes first, then the three wrong ones; no shuffling
            // happens here.
            info.mNodeList.AddRange(ret_list[i].AnswerList2);

            // Each wrong option is redrawn until it differs from every option already in the list.
            for (int j = 0; j < 3; j++)
            {
                //添加三个错误的
                do
                {
                    wrong_node = all_list[Random.Range(0, all_list.Count)];
                } while (info.mNodeList.Contains(wrong_node));

                info.mNodeList.Add(wrong_node);
            }

            quest_list.Add(info);         
        }

        return quest_list;
    }

 
}
