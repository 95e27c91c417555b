/*
 * Sorts the model's child renderers once, at Awake, into skin, muscle, bone and organ lists; each
 * setter then records an alpha and writes it into every renderer of its list. Sorting reads
 * NodeInfo.db_node, so nodes must already be set up when this component is added. Apart from the
 * named skin and muscle objects, renderers without node data join no list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 人体的四层透明度 (MainManager.ShowMode 加在模型根节点上, 此时节点已有 NodeInfo)
/// 皮肤: 名为 model_main 的渲染器 (身体外形)
/// 肌肉: DB_Node 类型含 JiRou 的节点, 以及名字以 Muscular_ 开头的对象
/// 骨骼: 类型含 GuGe 的节点
/// 器官 (内脏): 类型含 QiGuan 的节点
/// 穴位, 经络等其它节点不属于任何层
/// </summary>
public class Role : MonoBehaviour
{
    public float m_pifu_alpha = 1;
    public float m_jirou_alpha = 1;
    public float m_guge_alpha = 1;
    public float m_qiguan_alpha = 1;

    private List<Renderer> mPiFuList = new List<Renderer>();
    private List<Renderer> mJiRouList = new List<Renderer>();
    private List<Renderer> mGuGeList = new List<Renderer>();
    private List<Renderer> mQiGuanList = new List<Renderer>();

    void Awake()
    {
        NodeInfo node;
        foreach (Renderer r in GetComponentsInChildren<Renderer>())
        {
            // The name checks come first, so these two names decide the list before any node type
            // is read.
            if (r.name == "model_main")
            {
                mPiFuList.Add(r);
                continue;
            }
            if (r.name.StartsWith("Muscular_"))
            {
                mJiRouList.Add(r);
                continue;
            }
            node = r.GetComponent<NodeInfo>();
            if (node == null || node.db_node == null)
            {
                continue;
            }
            // A node whose type has several of these flags joins only the first match: muscle
            // before bone, and bone before organ.
            if (node.db_node.Has(NodeType.JiRou))
            {
                mJiRouList.Add(r);
            }
            else if (node.db_node.Has(NodeType.GuGe))
            {
                mGuGeList.Add(r);
            }
            else if (node.db_node.Has(NodeType.QiGuan))
            {
                mQiGuanList.Add(r);
            }
        }
    }

    /// <summary>
    /// 皮肤
    /// </summary>
    public void SetPifuAlpha(float a)
    {
        m_pifu_alpha = a;
        SetAlpha(mPiFuList, a);
    }

    /// <summary>
    /// 肌肉
    /// </summary>
    public void SetJirouAlpha(float a)
    {
        m_jirou_alpha = a;
        SetAlpha(mJiRouList, a);
    }

    /// <summary>
    /// 骨骼
    /// </summary>
    public void SetGugeAlpha(float a)
    {
        m_guge_alpha = a;
        SetAlpha(mGuGeList, a);
    }

    /// <summary>
    /// 内脏 (器官)
    /// </summary>
    public void SetNeiZangAlpha(float a)
    {
        m_qiguan_alpha = a;
        SetAlpha(mQiGuanList, a);
    }

    private void SetAlpha(List<Renderer> list, float a)
    {
        Color c;
        for (int i = 0; i < list.Count; i++)
        {
            c = list[i].material.color;
            // Only alpha changes: a = 0.3 keeps the material's red, green and blue and sets its
            // alpha to 0.3.
            c.a = a;
            Tools.ChangeMaterialColor(list[i].material, "_Color", c);
        }
    }
}
