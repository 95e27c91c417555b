/*
 * Disease rows: Link, called once per row after all tables load, collects the rows whose ParentID
 * equals this ID into ChildList in table order, and resolves the ZhuXue and PeiXue IDs into
 * DB_RuZhen lists plus display strings of acupoint names.
 */
using System.Collections.Generic;

/// <summary>
/// 疾病: Type 1 疾病, 2 证型, 3 症状; 主穴、配穴为 DB_RuZhen 的ID
/// </summary>
public class DB_JiBing : DBBase
{
    public string Name;
    public int Type;
    public string BuWei;
    public string ParentID;
    public string Details;
    public string Symptom;
    public string Tick;
    public string TeShu;
    public string Info;
    public List<string> ZhuXue;
    public List<string> PeiXue;
    /// <summary> 主穴、配穴加减的文字ID, 0 为无 </summary>
    public int ZhuXueTick;
    public int PeiXueTick;

    public List<DB_JiBing> ChildList = new List<DB_JiBing>();
    public List<DB_RuZhen> ZhuXueList = new List<DB_RuZhen>();
    public List<DB_RuZhen> PeiXueList = new List<DB_RuZhen>();
    public string ZhuXueStr;
    public string PeiXueStr;

    public void Link()
    {
        foreach (DB_JiBing db in Data.GetData<DB_JiBing>())
        {
            if (db.ParentID == ID) ChildList.Add(db);
        }
        ZhuXueStr = Link(ZhuXue, ZhuXueList);
        PeiXueStr = Link(PeiXue, PeiXueList);
    }

    static string Link(List<string> ids, List<DB_RuZhen> list)
    {
        List<string> names = new List<string>();
        foreach (string id in ids)
        {
            DB_RuZhen db = Data.FindData<DB_RuZhen>(id);
            list.Add(db);
            // The name comes from the DB_Node whose ID is the needle row's XueWeiNo; for example,
            // two IDs give "name1、name2", and an empty list gives an empty string.
            names.Add(Data.FindData<DB_Node>(db.XueWeiNo).Name);
        }
        return string.Join("、", names);
    }
}
