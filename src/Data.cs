/*
 * Keeps every table twice, keyed by row type: as a list in file order and as an ID dictionary.
 * GetData reads the list and FindData reads the dictionary. InitData must run first, because both
 * calls index the type's entry and an unloaded type has none. Only after every load does it link
 * the disease and find-acupoint rows, which look up other tables.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// 数据表: 每张表读自 Resources/Data/类名.txt (JSON 数组, 键名即字段名), 读入后建立行间关联
/// </summary>
public class Data
{
    static Dictionary<System.Type, object> mLists = new Dictionary<System.Type, object>();
    static Dictionary<System.Type, Dictionary<string, DBBase>> mDics = new Dictionary<System.Type, Dictionary<string, DBBase>>();

    /// <summary>
    /// 读入所有表, 只读一次
    /// </summary>
    public static void InitData()
    {
        // Any loaded table makes a second call do nothing.
        if (mLists.Count > 0) return;

        Load<DB_Text>();
        Load<DB_ModeInfo>();
        Load<DB_Node>();
        Load<DB_BuWei>();
        Load<DB_JiBingBuWei>();
        Load<DB_RuZhen>();
        Load<DB_JiBing>();
        Load<DB_Test_ZhangJie>();
        Load<DB_Test>();
        Load<DB_Test_XueWei>();

        // Linking waits for every load because disease rows read needle rows, node rows and other
        // disease rows.
        foreach (DB_JiBing db in GetData<DB_JiBing>()) db.Link();
        foreach (DB_Test_XueWei db in GetData<DB_Test_XueWei>()) db.Link();
    }

    static void Load<T>() where T : DBBase
    {
        List<T> list = JsonMapper.ToObject<List<T>>(Resources.Load<TextAsset>("Data/" + typeof(T).Name).text);
        Dictionary<string, DBBase> dic = new Dictionary<string, DBBase>();
        foreach (T db in list)
        {
            // A repeated ID keeps the later row here, while both rows stay in the list.
            dic[db.ID] = db;
        }
        mLists[typeof(T)] = list;
        mDics[typeof(T)] = dic;
    }

    /// <summary>
    /// 整张表, 按文件顺序
    /// </summary>
    public static List<T> GetData<T>() where T : DBBase
    {
        return (List<T>)mLists[typeof(T)];
    }

    public static T FindData<T>(string id) where T : DBBase
    {
        return FindData<T>(id, true);
    }

    /// <summary>
    /// 按ID查找, 没有返回 null; is_log 为 true 时打印缺失的ID
    /// </summary>
    public static T FindData<T>(string id, bool is_log) where T : DBBase
    {
        DBBase db;
        if (mDics[typeof(T)].TryGetValue(id, out db))
        {
            return (T)db;
        }
        if (is_log)
        {
            Debug.Log(typeof(T).Name + " not found: " + id);
        }
        return null;
    }
}
