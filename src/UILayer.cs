/*
 * Base behaviour for a screen opened by UI.EnterUI: it binds its hierarchy the way UIItem does,
 * runs OnEnter from Start and OnUpdate each frame, and attaches UIItem components to existing or
 * cloned objects.
 */
using UnityEngine;
using UnityEngine.UI;


public class UILayer : MonoBehaviour
{
    private static Button __btn;
    public void _init_ui(Transform tf)
    {
        // The root is reported first, then each child in order, so a subclass can keep references
        // by node name.
        OnNodeAsset(tf.name, tf.gameObject); // 设定对应的孩子节点
        __btn = tf.GetComponent<Button>();
        if (__btn != null)
            __btn.onClick.AddListener(() => { OnButtonClick(tf.name, tf.gameObject); });
        for (int i = 0; i < tf.childCount; ++i)
        {
            _init_ui(tf.GetChild(i));
        }
    }


    public void Close() {
        UI.ExitUI(this);
    }

    public void Start() {
        OnEnter();
    }

    public void Update()
    {
        // Only the newest open screen takes the back key, so the screens below it stay as they are.
        if(Input.GetKeyDown(KeyCode.Escape) && UI.mUIList.Count > 0 && UI.mUIList[UI.mUIList.Count - 1] == this)
        {
            OnBack();
        }
        // On a frame with the back key, OnBack runs before OnUpdate.
        OnUpdate();
    }

    /// <summary>
    /// 添加ITEM 初始化
    /// </summary>
    public T BingItem<T>(GameObject obj) where T : UIItem
    {
        T item = obj.AddComponent<T>();
        item._init_ui(item.transform);
        return item;
    }

    public T AddItem<T>(GameObject obj,Transform parent) where T : UIItem
    {
        // The template may be inactive; Unity names the copy with a (Clone) suffix, and that is
        // the name the item's root passes to OnNodeAsset.
        GameObject newObj = GameObject.Instantiate(obj);
        newObj.SetActive(true);
        newObj.transform.SetParent(parent);
        // Scale and position are reset after parenting because SetParent keeps the world transform
        // by default.
        newObj.transform.localScale = Vector3.one;
        newObj.transform.localPosition = Vector3.zero;

        T item = newObj.AddComponent<T>();
        item._init_ui(item.transform);
        return item;
    }

    public virtual void OnUpdate() {
    }
    public virtual void OnNodeLoad(){
    }
    public virtual void OnEnter(){
    }
    public virtual void OnExit() {
    }

    public virtual void OnBack()
    {
    }
    public virtual void OnButtonClick(string name,GameObject obj)
    {
    }

    public virtual void OnNodeAsset(string name, GameObject obj)
    {
    }

}
