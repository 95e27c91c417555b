/*
 * Builds a name-indexed registry of the nodes under a loaded model and sets their starting display
 * state. InitData walks the model's transforms, attaches NodeInfo where DB_Node data exists, hides
 * other objects as needed, and records each one in both collections. SetUI, Reset and FindNode
 * then work on that registry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NodeManager
{
    /// <summary> 所有节点列表， 可能同名 </summary>
    public static Dictionary<string, List<GameObject>> DicNodeList = new Dictionary<string, List<GameObject>>();
    public static List<GameObject> NodeAllList = new List<GameObject>();
    public static GameObject ObjBiaoChi = null;

    /// <summary>
    /// Shared scratch reference, filled by TryGetValue in both InitData and FindNode.
    /// </summary>
    private static List<GameObject> _list;

    public static void InitData(UILayer layer, GameObject obj)
    {
        // GetComponentsInChildren includes obj itself and, called with no argument, only active
        // objects.
        foreach (Transform item in obj.GetComponentsInChildren<Transform>())
        {
            if (item.name == "biaoci")
            {
                ObjBiaoChi = item.gameObject;
                ObjBiaoChi.SetActive(false);
                continue;
            }

            if (item.name == "model_main") continue;

            // Names can repeat, so each name maps to a list of every object carrying it.
            if (DicNodeList.TryGetValue(item.name, out _list) == false)
            {
                _list = new List<GameObject>();
                DicNodeList.Add(item.name, _list);
            }

            _list.Add(item.gameObject);
            NodeAllList.Add(item.gameObject);

            // Objects with data get a NodeInfo with its UI hidden. Of the rest, qg_ names are
            // deactivated, anim_eff is left alone, and any other object only has its renderer
            // turned off.
            DB_Node db = Data.FindData<DB_Node>(item.name, false);

            if (db != null)
            {
                //数据方面的设置
                NodeInfo info = item.gameObject.AddComponent<NodeInfo>();
                info.InitData(layer,db);
                info.SetShowUI(false);
            }
            else if (item.name.StartsWith("qg_") && item.name.Length > 3)
            {
                item.gameObject.SetActive(false);
            }
            else if (item.name == "anim_eff")
            {
                //持续动画的  不需要隐藏
            }
            else
            {
                //装饰相关的 直接隐藏 隐藏
                Renderer r = item.GetComponent<Renderer>();
                if (r != null)
                {
                    r.enabled = false;
                    continue;
                }

            }
        }
    }

    /// <summary>
    /// 刷新UI界面
    /// </summary>
    /// <param name="ui"></param>
    public static void SetUI(UILayer ui)
    {
        foreach (GameObject item in NodeAllList)
        {
            //可能为空
            NodeInfo n = item.GetComponent<NodeInfo>();

            if (n != null)
            {
                n.ui = ui;
            }           
        }

    }

    /// <summary>
    /// 复位所有节点显示状态
    /// </summary>
    public static void Reset()
    {
        foreach (GameObject item in NodeAllList)
        {
            //可能为空
            NodeInfo n = item.GetComponent<NodeInfo>();

            if (n != null)
            {
                // Only QiGuan nodes are shown again, with their UI off; every other node with a
                // NodeInfo is hidden.
                if (n.db_node.Has(NodeType.QiGuan))
                {
                    n.Show();
                    n.SetShowUI(false);
                }
                else
                {
                    n.Hide();
                }
            }
        }
        ObjBiaoChi.SetActive(false);
    }

    public static void Clear()
    {
        // InitData only appends, so entries from an earlier model stay until this empties both
        // collections. ObjBiaoChi is not reset here.
        DicNodeList.Clear();
        NodeAllList.Clear();
    }

    /// <summary>
    /// 查找节点
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static List<GameObject> FindNode(string name)
    {
        // A missing name yields a new empty list. A found name returns the registry's own list, so
        // changing that list changes the registry.
        if (DicNodeList.TryGetValue(name, out _list) == false)
        {
            return new List<GameObject>();
        }

        return _list;
    }
}
