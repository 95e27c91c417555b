/*
 * Clones effect prefabs under a parent transform, loading each Resources path once and keeping the
 * loaded prefab in a static dictionary so later calls for that path skip loading. Each clone is
 * activated and reset to the parent's local origin, unit scale and identity rotation.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// 特效管理类
/// </summary>
public class EffectManager
{
    public static Dictionary<string, GameObject> mDicEffect = new Dictionary<string, GameObject>();

    /// <summary>
    /// 创建一个特效
    /// </summary>
    public static GameObject CreateEffect(string path, Transform parent)
    {
        GameObject objTemp;
        if (mDicEffect.ContainsKey(path)) {
            objTemp = UnityEngine.Object.Instantiate(mDicEffect[path]);
        } else {
            GameObject obj = Resources.Load<GameObject>(path);
            mDicEffect.Add(path, obj);
            objTemp = UnityEngine.Object.Instantiate(obj);
        }
		objTemp.SetActive(true);
        // Parenting comes before the local resets, so they are relative to the parent.
        objTemp.transform.SetParent(parent);
        objTemp.transform.localPosition = Vector3.zero;
		objTemp.transform.localScale=Vector3.one;
		objTemp.transform.localRotation=Quaternion.identity;

        return objTemp;
    }

}
