using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// UI 工具
/// </summary>
public class UITools
{
    /// <summary>
    /// 是否按在UI上 (按在UI上时不操作模型)
    /// </summary>
    public static bool IsTouchUI()
    {
        return EventSystem.current.IsPointerOverGameObject();
    }

    /// <summary>
    /// 滚动到边缘: Top 顶部, Bottom 底部; 其它对齐不滚动
    /// </summary>
    public static void MoveScroll(ScrollRect scroll, Align align)
    {
        switch (align)
        {
            case Align.Top: scroll.verticalNormalizedPosition = 1; break;
            case Align.Bottom: scroll.verticalNormalizedPosition = 0; break;
        }
    }
}
