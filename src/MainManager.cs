/*
 * Static state for the body-model view: the role model and its parent, which node ids are shown,
 * the NodeInfo components made visible, and the needles placed for the selected treatment item.
 * The public ShowNode and HideNode work per database id and fan out to every scene object
 * NodeManager finds for it. They keep mNodeList, mNodeDic (keyed by instance id) and mDicShow
 * (only key presence is read) in step. Label visibility depends on the model's layer alphas, or on
 * Tools.GetTouchGameObject at the node's screen point returning the node itself. SetAnchor and
 * LocationNode move the view and then re-run CheckNodeShow and RefershNodePos so labels follow.
 */
using System.Collections.Generic;

using UnityEngine;

public class MainManager
{
    public static GameObject mObjRole;

    public static GameObject mObjRoleParent;

    public static GameObject mItemNameInfo;

    public static Role mModeRole;

    /// <summary>
    /// Scratch field shared by several methods; its value only matters inside the method that just
    /// set it.
    /// </summary>
    private static NodeInfo _node;

    /// <summary>
    /// 已经显示的节点列表
    /// </summary>
    public static List<NodeInfo> mNodeList = new List<NodeInfo>();

    /// <summary>
    /// 已经显示的节点列表
    /// </summary>
    public static Dictionary<int, NodeInfo> mNodeDic = new Dictionary<int, NodeInfo>();

    /// <summary>
    /// 显示的节点ID 列表
    /// </summary>
    public static Dictionary<string, bool> mDicShow = new Dictionary<string, bool>();

    /// <summary>
    /// 当前显示的疗法
    /// </summary>
    public static Item_Model_Node mShowItem = null;

    /// <summary>
    /// 区分证列表
    /// </summary>
    public static List<Zhen> mZhenList = new List<Zhen>();

    /// <summary>
    /// 证节点列表
    /// </summary>
    public static List<NodeInfo> mZhenNodeList = new List<NodeInfo>();

    /// <summary>
    /// 显示人体
    /// </summary>
    public static void ShowMode<T>(DB_ModeInfo db) where T : UILayer
    {
        MouseManager.Reset();
        // The UI of type T is entered and NodeManager is initialized only after the model finishes
        // loading, inside the callback. The Role component is added last.
        ModelManager.AsyncCreateModel(db, mObjRoleParent.transform, (obj_role) =>
        {
            T ui = UI.EnterUI<T>();
            NodeManager.InitData(ui, obj_role);
            mModeRole = obj_role.AddComponent<Role>();
        });
    }

    /// <summary>
    /// 是否显示节点
    /// </summary>
    public static bool IsShow(string id)
    {
        if (mDicShow.ContainsKey(id))
        {
            return true;
        }
        return false;
    }

    public static List<NodeInfo> GetNodeInfos(DB_Node db)
    {
        List<NodeInfo> list = new List<NodeInfo>();

        List<GameObject> _nodeList = NodeManager.FindNode(db.ID);
        for (int i = 0; i < _nodeList.Count; i++)
        {
            _node = _nodeList[i].GetComponent<NodeInfo>();
            if (_node == null)
            {
                // Objects without a NodeInfo get one added, so the list has one entry per found
                // object.
                _node = _nodeList[i].AddComponent<NodeInfo>();
            }
            list.Add(_node);
        }
        return list;
    }

    /// <summary>
    /// 显示节点
    /// </summary>
    /// <param name="is_eff">是否显示特效</param>
    public static void ShowNode(DB_Node db, bool is_eff)
    {
        // Skips ids that are already shown and nodes QuanXianManager reports as locked. The id is
        // recorded before any object is shown.
        if (mDicShow.ContainsKey(db.ID) || !QuanXianManager.IsUnlock(db))
        {
            return;
        }
        mDicShow.Add(db.ID, true);

        List<GameObject> _nodeList = NodeManager.FindNode(db.ID);
        for (int i = 0; i < _nodeList.Count; i++)
        {
            ShowNode(_nodeList[i], is_eff);
        }
    }

    /// <summary>
    /// 隐藏节点
    /// </summary>
    public static void HideNode(DB_Node db)
    {
        // Removing an absent id does nothing, and objects missing from mNodeDic are skipped by the
        // private HideNode.
        mDicShow.Remove(db.ID);
        List<GameObject> _nodeList = NodeManager.FindNode(db.ID);
        for (int i = 0; i < _nodeList.Count; i++)
        {
            HideNode(_nodeList[i]);
        }
    }

    /// <summary>
    /// 显示节点
    /// </summary>
    private static void ShowNode(GameObject obj, bool is_eff)
    {
        // Objects without a NodeInfo are left untracked here, unlike in GetNodeInfos, which adds
        // one.
        if (!mNodeDic.ContainsKey(obj.GetInstanceID()))
        {
            _node = obj.GetComponent<NodeInfo>();
            if (_node != null)
            {
                _node.Show();
                if (is_eff)
                {
                    _node.CreateEffect(1);
                }
                mNodeList.Add(_node);
                mNodeDic.Add(obj.GetInstanceID(), _node);
                // The label state is set right away from the current model alphas and the pick
                // test.
                if (CheckNodeIsShow(_node))
                {
                    _node.SetShow(true);
                }
                else
                {
                    _node.SetShow(false);
                }

            }
        }
    }

    /// <summary>
    /// 隐藏节点
    /// </summary>
    private static void HideNode(GameObject obj)
    {
        if (mNodeDic.TryGetValue(obj.GetInstanceID(), out _node))
        {
            _node.DeleteEffect();
            mNodeList.Remove(_node);
            mNodeDic.Remove(obj.GetInstanceID());
            _node.Hide();
        }
    }

    /// <summary>
    /// 显示疗法
    /// </summary>
    public static void ShowLiaoFa(Item_Model_Node node)
    {
        // The previous treatment's needles are cleared first, so only one item is selected at a
        // time.
        HideLiaoFa();
        mShowItem = node;
        mShowItem.SetSelectState(true);
        NodeInfo node_info;
        // Main points and then secondary points are handled the same way. Each matching object
        // gets the RuZhen data and a needle from ZhenManager, and is tracked for HideLiaoFa.
        foreach (DB_RuZhen ru_zhen in node.db_jibing.ZhuXueList)
        {

            foreach (GameObject obj in NodeManager.FindNode(ru_zhen.XueWeiNo))
            {
                // Every found object must carry a NodeInfo, because the result is used without a
                // check.
                node_info = obj.GetComponent<NodeInfo>();
                node_info.RuZhen(ru_zhen);
                mZhenNodeList.Add(node_info);
                node_info.mZhenInfo =  ZhenManager.CreateZhen(ru_zhen, obj);
                mZhenList.Add(node_info.mZhenInfo);
            }
        }

        foreach (DB_RuZhen ru_zhen in node.db_jibing.PeiXueList)
        {

            foreach (GameObject obj in NodeManager.FindNode(ru_zhen.XueWeiNo))
            {
                node_info = obj.GetComponent<NodeInfo>();
                node_info.RuZhen(ru_zhen);
                mZhenNodeList.Add(node_info);
                node_info.mZhenInfo = ZhenManager.CreateZhen(ru_zhen, obj);
                mZhenList.Add(node_info.mZhenInfo);
            }
        }

    }

    /// <summary>
    /// 隐藏证
    /// </summary>
    public static void HideLiaoFa()
    {
        if (mShowItem != null)
        {
            mShowItem.SetSelectState(false);
        }
        for (int i = 0; i < mZhenList.Count; i++ )
        {
            if (mZhenList[i] != null)
            {
                mZhenList[i].Remove();
            }
        }
        mZhenList.Clear();

        for (int i = 0; i < mZhenNodeList.Count; i++)
        {
            if (mZhenNodeList[i] != null)
            {
                mZhenNodeList[i].RemoveZhen();
            }
        }
        mZhenNodeList.Clear();

    }

    /// <summary>
    /// 重置
    /// </summary>
    public static void Reset()
    {
        // Clears the tracking state only; the role model is kept, unlike in ClearModel.
        NodeManager.Reset();
        mZhenNodeList.Clear();
        mNodeList.Clear();
        mNodeDic.Clear();
        mDicShow.Clear();
    }

    /// <summary>
    /// 清理
    /// </summary>
    public static void ClearModel()
    {
        mZhenNodeList.Clear();
        mNodeList.Clear();
        mNodeDic.Clear();
        mDicShow.Clear();
        if (mModeRole != null)
        {
            UnityEngine.Object.Destroy(mModeRole.gameObject);
        }
        NodeManager.Clear();
    }

    /// <summary>
    /// 检测节点的显示与否
    /// </summary>
    public static void CheckNodeShow()
    {
        for (int i = 0; i < mNodeList.Count; i++)
        {
            // Only nodes of these types get their label state recomputed; other tracked nodes keep
            // their last state.
            if (mNodeList[i].db_node.Has(NodeType.XueWei) ||
                mNodeList[i].db_node.Has(NodeType.JingXueMai) ||
                mNodeList[i].db_node.Has(NodeType.JingMai) ||
                mNodeList[i].db_node.Has(NodeType.QiGuan) ||
                mNodeList[i].db_node.Has(NodeType.GuGe) ||
                mNodeList[i].db_node.Has(NodeType.JiRou) ||
                mNodeList[i].db_node.Has(NodeType.QiJing) ||
                mNodeList[i].db_node.Has(NodeType.TeShuXueWei)
                )
            {
                if (CheckNodeIsShow(mNodeList[i]))
                {
                    mNodeList[i].SetShow(true);
                }
                else
                {
                    mNodeList[i].SetShow(false);
                }
            }
        }

        for (int i = 0; i < mZhenNodeList.Count; i++)
        {
            // Needle nodes update only their name display, using the same test.
            if (CheckNodeIsShow(mZhenNodeList[i]))
            {
                mZhenNodeList[i].CheckNameShow(true);
            }
            else
            {
                mZhenNodeList[i].CheckNameShow(false);
            }
        }
    }

    /// <summary>
    /// 检测节点是否显示
    /// </summary>
    public static bool CheckNodeIsShow(NodeInfo node)
    {
	        // Layer nodes skip the pick test. Muscle needs skin alpha at or below the threshold
	        // and muscle alpha above 0.1, and bone uses bone alpha the same way. Organs also need
	        // muscle alpha at or below the threshold. A node with several types uses the first
	        // match in this order.
	        if(node.db_node.Has(NodeType.JiRou)){
				return mModeRole.m_pifu_alpha<=GameConfig.PiFuShowQiGuanAlpha&&mModeRole.m_jirou_alpha>0.1f;

			}
			
			if(node.db_node.Has(NodeType.GuGe)){

				return mModeRole.m_pifu_alpha<=GameConfig.PiFuShowQiGuanAlpha&&mModeRole.m_guge_alpha>0.1f;
			}
			if(node.db_node.Has(NodeType.QiGuan)){

				return mModeRole.m_pifu_alpha<=GameConfig.PiFuShowQiGuanAlpha&&mModeRole.m_jirou_alpha<=GameConfig.PiFuShowQiGuanAlpha&&mModeRole.m_qiguan_alpha>0.1f;
			}

        // Any other node counts as visible only when the object picked at its screen position is
        // the node itself, so a covered node fails.
        if (Tools.GetTouchGameObject(node.GetScreenPos()) != node.gameObject)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 定位节点
    /// </summary>
    public static void LocationNode(NodeInfo node)
    {
        // Acupoint nodes pulse through 1.5, 0.9 and 1.3 times their initial scale and then back to
        // 1.0, at 0.5 s per step, for 2 s in total.
        if (node.db_node.Has(NodeType.XueWei))
        {
            Action.ScaleTo(node.gameObject, node.mInitScale * 1.5f, 0.5f, (obj) =>
            {
                Action.ScaleTo(node.gameObject, node.mInitScale * 0.9f, 0.5f, (obj1) =>
                {
                    Action.ScaleTo(node.gameObject, node.mInitScale * 1.3f, 0.5f, (obj2) =>
                    {
                        Action.ScaleTo(node.gameObject, node.mInitScale, 0.5f, null);
                    });
                });
            });
        }
        if (CheckNodeIsShow(node))
        {
            // A scale of 1/fieldOfView makes the new view 1 before clamping. For example, 60 ×
            // (1/60) = 1, which is clamped up to CameraMinFieldView, so the view zooms fully in.
            SetAnchor(node.GetScreenPos(), 1 / Camera.main.fieldOfView, true);
            return;
        }

        // Both rotations are saved so they can be restored if no angle makes the node visible.
        Quaternion rotation = mObjRole.transform.rotation;
        Vector3 euler = mModeRole.transform.localEulerAngles;

        // The outer rotation is zeroed so only the model's local yaw varies during the search. On
        // success it stays zeroed.
        mObjRole.transform.rotation = Quaternion.identity;
        // Sixteen yaw angles are tried: opposite pairs first, then 90, 45 and 30 degree steps. The
        // first angle at which the node passes CheckNodeIsShow is kept.
        float[] angles = new float[]{ 0, 180, 90, 270, 45, 315, 135, 225, 30, 210, 120, 300, 60, 240, 150, 330 };

        for (int i = 0; i < angles.Length; i++)
        {
            mModeRole.transform.localEulerAngles = new Vector3(0, angles[i], 0);
            if (CheckNodeIsShow(node))
            {
                SetAnchor(node.GetScreenPos(), 1 / Camera.main.fieldOfView, true);
                return;
            }
        }

        mObjRole.transform.rotation = rotation;
        mModeRole.transform.localEulerAngles = euler;

    }

    /// <summary>
    /// 位置锚点
    /// </summary>
    public static void SetAnchor(Vector3 screen_pos, float camera_scale, bool is_anim = false)
    {
        // Depth is set to the configured camera distance, so the screen point maps to a world
        // point at that distance.
        screen_pos.z = GameConfig.CameraDistance;
        Vector3 position = mObjRole.transform.position;
        position -= Camera.main.ScreenToWorldPoint(screen_pos);
        // x is forced to 0 so the role never shifts sideways.
        position.x = 0;
        if (is_anim)
        {

            // Converts the world target to a local one by moving the role there briefly and
            // reading localPosition, then restores the role before the animated move.
            Vector3 temp = mObjRole.transform.localPosition;
            mObjRole.transform.position = position;
            position = mObjRole.transform.localPosition;
            mObjRole.transform.localPosition = temp;


            // Move and zoom run together for 0.15 s. Each completion refreshes the labels, so they
            // update twice.
            Action.MoveTo(mObjRole, position, 0.15f, (obj) =>
            {
                CheckNodeShow();
                RefershNodePos();
            });
            Action.CameraFOVTo(Camera.main.gameObject, Mathf.Clamp(Camera.main.fieldOfView * camera_scale, GameConfig.CameraMinFieldView, GameConfig.CameraFieldView), 0.15f, (obj) =>
            {
                CheckNodeShow();
                RefershNodePos();
            });
        }
        else
        {
            mObjRole.transform.position = position;
            Camera.main.fieldOfView = Mathf.Clamp(Camera.main.fieldOfView * camera_scale, GameConfig.CameraMinFieldView, GameConfig.CameraFieldView);
            CheckNodeShow();
            RefershNodePos();
        }

    }

    /// <summary>
    /// 复位
    /// </summary>
    public static void ResetAnchor()
    {
        // Returns to the local origin and the widest field of view, then refreshes the labels.
        mObjRole.transform.localPosition = Vector3.zero;
        Camera.main.fieldOfView = GameConfig.CameraFieldView;
        CheckNodeShow();
        RefershNodePos();
    }

    /// <summary>
    /// 刷新节点
    /// </summary>
    public static void RefershNodePos()
    {
        for (int i = 0; i < mNodeList.Count; i++)
        {
                mNodeList[i].RefershNamePos();
        }
        for (int i = 0; i < mZhenNodeList.Count; i++)
        {
            if (mZhenNodeList[i] != null)
            {
                mZhenNodeList[i].RefershNamePos();
            }
        }
    }


}
