/*
 * Static helpers: device identity, on-screen messages routed through a UI_Message set by InitData,
 * material colour, picking objects under a screen point, recursive child search by name, clipboard
 * copy and string width.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Runtime.InteropServices;


public class Tools
{
    public static string UserName;

    [DllImport("__Internal", EntryPoint = "_CopyText")]
    extern static int _CopyText(string order);

    /// <summary>
    /// A non-empty UserName takes priority over the device's unique identifier.
    /// </summary>
    public static string GetDevice()
    {
        if (string.IsNullOrEmpty(UserName))
        {
            return SystemInfo.deviceUniqueIdentifier;
        }
        else
        {
            return UserName;
        }
    }

    public static UI_Message ui_message;
    public static void InitData(UI_Message ui)
    {
        ui_message = ui;
    }

    //显示信息
    public static void MessageHint(string msg)
    {
        MessageHint(msg, Color.red);
    }

    /// <summary>
    /// InitData must have set ui_message before any message is shown.
    /// </summary>
    public static void MessageHint(string msg, Color color)
    {
        ui_message.MessageHint(msg, color);
    }

    /// <summary>
    /// 设置材质参数
    /// </summary>
    public static void ChangeMaterialColor(Material meterial, string name, Color color)
    {
        // Materials without the property are left unchanged.
        if (meterial.HasProperty(name))
        {
            meterial.SetColor(name, color);
        }
    }



    private static Ray __ray;
    private static RaycastHit __hit;
    private static RaycastHit[] hits;

    //获取点击到的对象
    public static GameObject GetTouchGameObject(Vector2 pos)
    {
        __ray = Camera.main.ScreenPointToRay(pos);
        // Returns null when nothing is hit; otherwise it returns the nearest hit, except in the
        // case below.
        if (Physics.Raycast(__ray, out __hit))
        {
            //治疗状态下皮肤京路碰撞进行二次射线检测
            if (MainManager.mModeRole.m_pifu_alpha <= GameConfig.PiFuShowQiGuanAlpha && MainManager.mModeRole.m_jirou_alpha <= GameConfig.PiFuShowQiGuanAlpha)
            {
                // The second pick applies only when the nearest hit is model_main and both alphas
                // are at or below PiFuShowQiGuanAlpha.
                if (__hit.collider.name == "model_main")
                {
                    hits = Physics.RaycastAll(__ray);
                    // RaycastAll gives no order, so the hits are sorted nearest first; hits[1] is
                    // then the part behind the skin. With a single hit, the skin itself is returned.
                    System.Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
                    if (hits.Length > 1)
                    {
                        return hits[1].collider.gameObject;
                    }
                    else
                    {
                        return __hit.collider.gameObject;
                    }
                }
                else
                {
                    return __hit.collider.gameObject;
                }
            }
            else
            {
                return __hit.collider.gameObject;
            }
        }
        else
        {
            return null;
        }
    }


    public static List<Transform> GetTransformChilds(Transform tf, string name)
    {
        List<Transform> list = new List<Transform>();
        __get_transform_childs(tf, name, list);
        return list;
    }

    /// <summary>
    /// Depth-first search that includes tf itself, so a matching root is listed first, followed by
    /// matching descendants in child order.
    /// </summary>
    public static void __get_transform_childs(Transform tf, string name, List<Transform> list)
    {
        if (tf.name == name)
        {
            list.Add(tf);
        }
        for (int i = 0; i < tf.childCount; i++)
        {
            __get_transform_childs(tf.GetChild(i), name, list);
        }
    }

    public static void CopyText(string text)
    {
        TextEditor editor = new TextEditor();
        editor.text = text;
        editor.SelectAll();
        editor.Copy();
    }

    /// <summary>
    /// For example, "ab中" counts 1 + 1 + 2 = 4.
    /// </summary>
    public static int GetLen(string str)
    { //获取字符串的字符长度（汉字2个字符；一个字母或字符1个字符）,编码小于255就为1
        int lenTotal = 0;
        for (int i = 0; i < str.Length; i++)
        {
            if (str[i] <= 255)
            {
                lenTotal++;
            }
            else
            {
                lenTotal += 2;
            }
        }
        return lenTotal;
    }

}
