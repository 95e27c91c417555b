/*
 * Opens full-screen layers from prefabs under the Canvas_UI object and keeps them in a list with
 * the newest last, which UILayer reads to decide who gets the back key.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class UI  {
     public const string UIPath = "UIPrefabs/";
     public static GameObject mObjRoot;
     public static List<UILayer> mUIList = new List<UILayer>();
     public static T EnterUI<T>() where T:UILayer{
        if(mObjRoot == null)
            mObjRoot = GameObject.Find("Canvas_UI");
        // The prefab path is UIPrefabs/ followed by the full type name of T.
        GameObject obj = GameObject.Instantiate(Resources.Load<GameObject>(UIPath + typeof(T).ToString()));
        obj.transform.SetParent(mObjRoot.transform);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;

        RectTransform rt = obj.GetComponent<RectTransform>();
        // Anchors spanning 0 to 1 with zero offsets stretch the layer over the whole root.
        rt.anchorMin = Vector2.zero;
        rt.anchorMax = Vector2.one;
        rt.offsetMin = new Vector2(0, 0);
        rt.offsetMax = new Vector2(0, 0);

        T uilayer = obj.AddComponent<T>();
        // Node references and button hooks are bound before OnNodeLoad, and OnEnter follows later
        // from Unity's Start.
        uilayer._init_ui(uilayer.transform);
        uilayer.OnNodeLoad();
        mUIList.Add(uilayer);
        return uilayer;
    }

    public static void ExitUI(UILayer ui)
    {
        for (int i = mUIList.Count-1; i >= 0; i--)
        {
            if(mUIList[i] == ui)
            {
                ui.OnExit(); // 退出接口
                // OnExit runs while the object still exists, because Destroy only takes effect at
                // the end of the frame.
                GameObject.Destroy(ui.gameObject);
                mUIList.RemoveAt(i);
                break;
            }
        }
    }

    public static void ExitAllUI()
    {
        for (int i = mUIList.Count-1; i >= 0; i--)
        {
            mUIList[i].OnExit(); // 退出接口
            GameObject.Destroy(mUIList[i].gameObject);
        }
        mUIList.Clear();
    }
}
