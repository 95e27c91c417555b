/*
 * Walks a transform and all its descendants depth first, reporting each node to OnNodeAsset and
 * wiring each Button it finds so a click calls OnButtonClick with that node's name and object.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIItem : MonoBehaviour  {
    private static Button __btn;
    public void _init_ui(Transform tf)
    {
        OnNodeAsset(tf.name,tf.gameObject); // 设定Item引用
        __btn = tf.GetComponent<Button>();
        if (__btn != null)
            __btn.onClick.AddListener(() => { OnButtonClick(tf.name, tf.gameObject); });
        for (int i = 0; i < tf.childCount; ++i)
        {
            _init_ui(tf.GetChild(i));
        }
    }
    public virtual void OnButtonClick(string name, GameObject obj)
    {
    }

    public virtual void OnNodeAsset(string name, GameObject obj)
    {
    }
}
