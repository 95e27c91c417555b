/*
 * Loads two button sprites from Resources into static fields for shared use; they stay null until
 * InitData runs and go back to null after Release.
 */
using UnityEngine;

/// <summary>
/// 管理资源
/// </summary>
public class ResManager
{
    public static Sprite Img_Normal;
    public static Sprite Img_Select;
    public static void InitData()
    {
        Img_Normal = Resources.Load<Sprite>("Texture/ui_model_info/btn_func");
        Img_Select = Resources.Load<Sprite>("Texture/ui_model_info/btn_func_bg");
    }

    public static void Release()
    {
        Img_Normal = null;
        Img_Select = null;
    }
}
