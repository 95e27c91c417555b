/*
 * Shared constants and helpers: camera limits used by the zoom and pan code, the UI reference
 * height, and a mapping from node types to display text.
 */
using System;
using UnityEngine;

public class GameConfig
{
    /// <summary>
    /// When true, every unlock check in QuanXianManager returns true without looking at server
    /// data.
    /// </summary>
    public static bool IsOffLine = false;

    public const string BuyType = "zhenjiu";

    public const int VersionCode = 8;

    /// <summary>
    /// Reference UI height; ScreenToIntUIPos scales screen coordinates so that the full screen
    /// height maps onto this many units.
    /// </summary>
    public const int UI_Height = 640;

    //人体模型的高度
    public const float CameraDistance = 120;

    /// <summary>
    /// 摄像机视野
    /// </summary>
    public const float CameraFieldView = 9.6f;

    /// <summary>
    /// 最小
    /// </summary>
    public const float CameraMinFieldView = 1f;

    /// <summary>
    /// 等待 
    /// </summary>
    public const float WaitTime = 0.05f;

    /// <summary>
    /// 皮肤显示时 气管透明参数
    /// </summary>
    public const float PiFuShowQiGuanAlpha = 0.6f;

    /// <summary>
    /// 后缀
    /// </summary>
    public const string JingXueMaiSuffix = "-jm";

    /// <summary>
    /// Scales by UI_Height / Screen.height, rounds x and y to the nearest whole unit with floor(v +
    /// 0.5) and zeroes z; on a 1080-pixel-high screen, (540, 270) becomes (320, 160).
    /// </summary>
    public static Vector3 ScreenToIntUIPos(Vector3 pos)
    {
        pos = pos / Screen.height * UI_Height;
        pos.x = Mathf.FloorToInt(pos.x + 0.5f);
        pos.y = Mathf.FloorToInt(pos.y + 0.5f);
        pos.z = 0;

        return pos;
    }

    /// <summary>
    /// 类型名称
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static string GetTypeName(NodeType type)
    {
        // Any type not listed here falls through to an empty string.
        switch (type)
        {
            case NodeType.XueWei: return DB_Text.GetText("20");
            case NodeType.QiGuan: return DB_Text.GetText("171");
            case NodeType.JingXueMai: return DB_Text.GetText("166");
            case NodeType.JiBingBuWei: return DB_Text.GetText("10004");
            case NodeType.JiBing: return DB_Text.GetText("29");
            case NodeType.JingMai: return DB_Text.GetText("167");
            case NodeType.GuGe: return DB_Text.GetText("78");
            case NodeType.JiRou: return DB_Text.GetText("77");
            case NodeType.QiJing: return DB_Text.GetText("163");
            case NodeType.JingWaiXue: return DB_Text.GetText("164");
            case NodeType.FenBuQuXue: return DB_Text.GetText("165");
            case NodeType.ErXue: return DB_Text.GetText("182");
            case NodeType.TeShuXueWei: return DB_Text.GetText("10005");
        }

        return String.Empty;
    }
}
