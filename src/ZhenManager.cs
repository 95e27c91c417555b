/*
 * Pools Zhen objects. CreateZhen reuses an inactive Zhen from mZhenList or instantiates mItemZhen.
 * It then attaches the Zhen to the given xuewei object with a reset local transform, activates it
 * and calls ChaRu. Deactivating a Zhen makes it reusable.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZhenManager
{
    public static GameObject mItemZhen;



    static List<Zhen> mZhenList = new List<Zhen>();

    /// <summary>
    /// 插入一个针灸, 
    /// </summary>
    public static Zhen CreateZhen(DB_RuZhen ruzhen, GameObject xuewei)
    {
        Zhen zhen = null;

        //查找可用的 
        for (int i = mZhenList.Count - 1; i >= 0; i--)
        {
            // Walking backwards lets RemoveAt drop destroyed entries without skipping the next
            // one.
            if (mZhenList[i] == null)
            {
                mZhenList.RemoveAt(i);
            }
            else if (mZhenList[i].gameObject.activeSelf == false)
            {
                zhen = mZhenList[i];
                break;
            }
        }

        //没有足够的数据
        if (zhen == null)
        {
            zhen = GameObject.Instantiate(mItemZhen).GetComponent<Zhen>();
            mZhenList.Add(zhen);
        }

        zhen.transform.SetParent(xuewei.transform);

        zhen.transform.localScale = Vector3.one;
        zhen.transform.localEulerAngles = Vector3.zero;
        // Resetting after SetParent places it exactly at the parent's origin, at unit scale.
        zhen.transform.localPosition = Vector3.zero;

        zhen.gameObject.SetActive(true);

        zhen.ChaRu(ruzhen);

        return zhen;
    }
}
