/*
 * Drives one model node's visibility from three flags (shown, name allowed and facing the camera),
 * plus whether a needle is in and whether a highlight effect exists. Each state change ends in
 * SetEnabled, which sets the renderer and collider, and usually in RefershName, which decides
 * whether the name label shows. GetItemName creates the label on first need under the node's
 * current UI layer, and RefershNamePos keeps it at the node's screen position.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 模型上的一个节点 (穴位, 经脉, 器官, 骨骼, 肌肉...), 对象名是 DB_Node 的 ID
/// 隐藏时关掉渲染器; 碰撞体在显示, 高亮 (点击可重新显示) 或插着针 (名字要检测朝向) 时打开
/// 名字标签 (Item_NodeInfo) 在所属界面的 item_content 下, 用到时才创建
/// </summary>
public class NodeInfo : MonoBehaviour
{
    public DB_Node db_node;

    /// <summary>
    /// 名字标签所在的界面
    /// </summary>
    public UILayer ui;

    /// <summary>
    /// 初始缩放
    /// </summary>
    public Vector3 mInitScale;

    /// <summary>
    /// 名字能否显示
    /// </summary>
    public bool mIsShowUI;

    /// <summary>
    /// 插在这里的针
    /// </summary>
    public Zhen mZhenInfo;

    private bool mIsShow = true;
    /// <summary> 是否正对摄像机 (MainManager.CheckNodeIsShow 的结果) </summary>
    private bool mIsFace;
    private DB_RuZhen mRuZhen;
    private Item_NodeInfo mItemName;
    private UILayer mItemUI;
    private GameObject mObjEffect;
    private Renderer mRenderer;
    private Collider mCollider;

    public bool IsShow
    {
        get { return mIsShow; }
    }

    /// <summary>
    /// 是否有特效 (高亮)
    /// </summary>
    public bool IsHighLight
    {
        get { return mObjEffect != null; }
    }

    void Awake()
    {
        mInitScale = transform.localScale;
        mRenderer = GetComponent<Renderer>();
        mCollider = GetComponent<Collider>();
    }

    /// <summary>
    /// 初始化: 只有器官一开始显示
    /// </summary>
    public void InitData(UILayer layer, DB_Node db)
    {
        ui = layer;
        db_node = db;
        mInitScale = transform.localScale;
        if (db.Has(NodeType.QiGuan))
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    public void Show()
    {
        mIsShow = true;
        // Showing also re-allows the name, undoing an earlier SetShowUI(false).
        mIsShowUI = true;
        SetEnabled();
        RefershName();
    }

    public void Hide()
    {
        // Hiding leaves mIsShowUI as it is, so a needled node keeps its label.
        mIsShow = false;
        SetEnabled();
        RefershName();
    }

    /// <summary>
    /// 名字能否显示
    /// </summary>
    public void SetShowUI(bool is_show)
    {
        mIsShowUI = is_show;
        RefershName();
    }

    /// <summary>
    /// 是否正对摄像机 (显示的节点)
    /// </summary>
    public void SetShow(bool is_show)
    {
        mIsFace = is_show;
        RefershName();
    }

    /// <summary>
    /// 是否正对摄像机 (插针的节点)
    /// </summary>
    public void CheckNameShow(bool is_show)
    {
        mIsFace = is_show;
        RefershName();
    }

    /// <summary>
    /// 名字放到节点的屏幕位置
    /// </summary>
    public void RefershNamePos()
    {
        if (mItemName == null || !mItemName.gameObject.activeSelf)
        {
            return;
        }
        Vector3 pos = GameConfig.ScreenToIntUIPos(GetScreenPos());
        // UI 坐标从屏幕左下角算起, 换到父节点 (铺满屏幕) 的坐标
        RectTransform rt = mItemName.transform.parent as RectTransform;
        if (rt != null)
        {
            // With a full-screen parent of 1136 by 640 and a centred pivot, rect.x is -568 and
            // rect.y is -320, so the UI point (568, 320) lands at local (0, 0).
            pos.x += rt.rect.x;
            pos.y += rt.rect.y;
        }
        mItemName.transform.localPosition = pos;
    }

    public Vector3 GetScreenPos()
    {
        return Camera.main.WorldToScreenPoint(transform.position);
    }

    /// <summary>
    /// 特效 1 显示 2 选中
    /// </summary>
    public void CreateEffect(int type)
    {
        DeleteEffect();
        // Type 1 uses the show effect; any other value uses the select effect.
        mObjEffect = EffectManager.CreateEffect(type == 1 ? "Effect/eff_node_show" : "Effect/eff_node_select", transform);
        SetEnabled();
    }

    public void DeleteEffect()
    {
        if (mObjEffect != null)
        {
            Destroy(mObjEffect);
        }
        // Clearing the reference makes IsHighLight false and lets SetEnabled turn the collider off
        // for a hidden, unneedled node.
        mObjEffect = null;
        SetEnabled();
    }

    /// <summary>
    /// 入针: 名字显示针法
    /// </summary>
    public void RuZhen(DB_RuZhen db)
    {
        mRuZhen = db;
        SetEnabled();
        // Facing is checked now because a needled node's label shows even when the node is hidden.
        mIsFace = MainManager.CheckNodeIsShow(this);
        if (mItemName != null)
        {
            mItemName.SetRuZhenInfo(db);
        }
        RefershName();
    }

    /// <summary>
    /// 去掉针和针法
    /// </summary>
    public void RemoveZhen()
    {
        mRuZhen = null;
        mZhenInfo = null;
        if (mItemName != null)
        {
            mItemName.SetRuZhenInfo(null);
        }
        SetEnabled();
        RefershName();
    }

    private void SetEnabled()
    {
        if (mRenderer != null)
        {
            mRenderer.enabled = mIsShow;
        }
        if (mCollider != null)
        {
            // The collider stays on for hidden nodes that are highlighted or needled, so they can
            // still be picked; a hidden point with a select effect is one example.
            mCollider.enabled = mIsShow || mObjEffect != null || mRuZhen != null;
        }
    }

    /// <summary>
    /// 名字: 正对摄像机时, 显示且允许显示名字, 或插着针
    /// </summary>
    private void RefershName()
    {
        // For example, a hidden node facing the camera with a needle shows its label, while a
        // shown node whose name was turned off and has no needle shows none.
        if (mIsFace && ((mIsShow && mIsShowUI) || mRuZhen != null))
        {
            Item_NodeInfo item = GetItemName();
            if (item != null)
            {
                item.SetShow(true);
                RefershNamePos();
            }
        }
        else if (mItemName != null)
        {
            mItemName.SetShow(false);
        }
    }

    /// <summary>
    /// 名字标签; 界面换了或关了就在当前界面重新创建
    /// </summary>
    private Item_NodeInfo GetItemName()
    {
        // A label built under an earlier layer is destroyed, so the name moves to the current one.
        if (mItemName != null && mItemUI != ui)
        {
            Destroy(mItemName.gameObject);
            mItemName = null;
        }
        if (mItemName == null && ui != null)
        {
            mItemUI = ui;
            List<Transform> list = Tools.GetTransformChilds(ui.transform, "item_content");
            // Without an item_content child, the label goes straight under the layer.
            mItemName = ui.AddItem<Item_NodeInfo>(MainManager.mItemNameInfo, list.Count > 0 ? list[0] : ui.transform);
            mItemName.InitData(this);
            // A rebuilt label gets the current needle info, which may be null.
            mItemName.SetRuZhenInfo(mRuZhen);
        }
        return mItemName;
    }
}
