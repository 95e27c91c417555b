/*
 * Holds purchase and unlock state received from the server as a string map and reports which
 * content is unlocked. Refersh merges server values into dic_resp, and the unlock properties read
 * from that map. The IsUnlock overloads map a disease or a node to the right unlock flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class QuanXianManager 
{
    public const string is_unlock_zhenjiu = "is_unlock_zhenjiu";
    public const string is_unlock_xuewei = "is_unlock_xuewei";
    public const string is_unlock_jirou = "is_unlock_jirou";
    public const string is_unlock_ceshi = "is_unlock_ceshi";

    public const string cost_all = "cost_all";
    public const string cost_zhenjiu = "cost_zhenjiu";
    public const string cost_ceshi = "cost_ceshi";
    public const string cost_xuewei = "cost_xuewei";
    public const string cost_jirou = "cost_jirou";

    public const string pro_all = "pro_all";
    public const string pro_zhenjiu = "pro_zhenjiu";
    public const string pro_ceshi = "pro_ceshi";
    public const string pro_xuewei = "pro_xuewei";
    public const string pro_jirou = "pro_jirou";


    /// <summary>
    /// Values are stored as strings; a key that has not been received yet reads as locked.
    /// </summary>
    public static Dictionary<string, string> dic_resp = new Dictionary<string, string>();

    public static void Refersh(Dictionary<string, string> dic)
    {
        // Merges rather than replaces: keys in dic overwrite existing values, and keys absent from
        // dic keep their old value.
        foreach (KeyValuePair<string, string> item in dic)
        {
            SetInfo(item.Key, item.Value);
        }
    }

    public static void SetInfo(string type, object val)
    {
        if (dic_resp.ContainsKey(type))
        {
            // Convert.ToString turns a null value into an empty string.
            dic_resp[type] = Convert.ToString(val);
        }
        else
        {
              dic_resp.Add(type, Convert.ToString(val));
        }
    }

    public static string GetVal(string key)
    {
        if (dic_resp.ContainsKey(key)) return dic_resp[key];

        return string.Empty;
    }

    public static bool IsUnlockZhenJiu
    {
        get
        {
            if (GameConfig.IsOffLine) return true;

            if (dic_resp.ContainsKey(is_unlock_zhenjiu))
            {
                // Convert.ToBoolean accepts only True or False, in any letter case, and throws
                // FormatException on any other text, such as 1.
                return Convert.ToBoolean(dic_resp[is_unlock_zhenjiu]);
            }
            return false;
        }
    }

    public static bool IsUnlockXueWei
    {
        get
        {
            if (GameConfig.IsOffLine) return true;

            if (dic_resp.ContainsKey(is_unlock_xuewei))
            {
                return Convert.ToBoolean(dic_resp[is_unlock_xuewei]);
            }
            return false;
        }
    }

    public static bool IsUnlockJiRou
    {
        get
        {
            if (GameConfig.IsOffLine) return true;

            if (dic_resp.ContainsKey(is_unlock_jirou))
            {
                return Convert.ToBoolean(dic_resp[is_unlock_jirou]);
            }
            return false;
        }
    }

    public static bool IsUnlockCeShi
    {
        get
        {
            if (GameConfig.IsOffLine) return true;

            if (dic_resp.ContainsKey(is_unlock_ceshi))
            {
                return Convert.ToBoolean(dic_resp[is_unlock_ceshi]);
            }
            return false;
        }
    }

    public static bool IsAllBuy
    {
        get
        {
            // True only when all four are unlocked, which is always the case offline.
            return IsUnlockZhenJiu && IsUnlockXueWei && IsUnlockJiRou && IsUnlockCeShi;
        }
    }

    public static bool IsTick
    {
        get
        {
            // True only when none of the four is unlocked, so it is always false offline.
            return !(IsUnlockCeShi || IsUnlockJiRou || IsUnlockXueWei || IsUnlockZhenJiu);
        }
    }

    /// <summary>
    /// 是否是解锁的疾病
    /// </summary>
    /// <returns></returns>
    public static bool IsUnlock(DB_JiBing db)
    {
        // The disease itself is not examined; every disease follows the ZhenJiu flag.
        return IsUnlockZhenJiu;
    }

    /// <summary>
    /// 节点的解锁
    /// </summary>
    public static bool IsUnlock(DB_Node db)
    {
        // Checks run in order, so a node typed both GuGe and QiJing follows IsUnlockJiRou. GuGe,
        // JiRou and QiGuan nodes all share the JiRou flag.
        if (db == null) return true;

        //肌肉 骨骼分开
        if (db.Has(NodeType.GuGe))
        {
            return IsUnlockJiRou;
        }

        //肌肉 骨骼分开
        if (db.Has(NodeType.JiRou))
        {
            return IsUnlockJiRou;
        }

        if (db.Has(NodeType.QiGuan))
        {
            return IsUnlockJiRou;
        }

        if (db.Has(NodeType.QiJing))
        {
            return IsUnlockXueWei;
        }

        if (IsUnlockXueWei)
        {
            return true;
        }

        // With XueWei locked, the remaining nodes are free only when their ID starts with LU.
        return db.ID.StartsWith("LU");
    }
}
