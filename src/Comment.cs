/*
 * Shared enums and callback delegate shapes used across the program: display modes, role kinds,
 * power-of-two category sets for body parts, menus and nodes, anchor positions, and generic void
 * and value-returning callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// Numbering starts at 1, so a default-initialised field (value 0) matches no named member.
/// </summary>
public enum ShowType
{
    One = 1,
    Eudipleural = 2,//双侧
    OngitudinalSymmetry = 3,//纵向对称
    EudipleuralAndOngitudinalSymmetry = 4,//双侧+纵向对称
}

public enum RoleType
{
    Man = 1,
    Woman = 2,
}

[System.Flags]
public enum BuWeiType
{
    None = 0,
    QiXue = 1,
    ErXue = 2,
}


/// <summary>
/// Values are powers of two but the type lacks [Flags], so XueWei|QiGuan (3) prints as "3". Members
/// 1–128 match NodeType by value. From there they differ: MenuType.JingWaiXue (256) equals
/// NodeType.TeShuXueWei.
/// </summary>
public enum MenuType
{
    None = 0,
    XueWei = 1,
    QiGuan = 2,
    JingXueMai = 4,
    JiBing = 8,
    JingMai = 16,
    GuGe = 32,
    JiRou = 64,
    QiJing = 128,
    JingWaiXue = 256,
    FenBuQuXue = 512,

    BuWeiXiangQing=1024,
    JiBingBuWei=2048,
    JiBingZhengZhuang=4096,

    TeShuXueWei=8192
}

[System.Flags]
public enum NodeType
{
    None = 0,
    XueWei = 1,
    QiGuan = 2,
    JingXueMai = 4,
    JiBing = 8,
    JingMai = 16,
    GuGe = 32,
    JiRou = 64,
    QiJing = 128,
    TeShuXueWei = 256,

    /// <summary>
    /// Members are not listed in value order, and 512 is unused here.
    /// </summary>
    ErXue = 2048,
    JingWaiXue=1024,
    FenBuQuXue = 32768,

    BuWeiXiangQing=4096,
    JiBingBuWei = 8192,
    JiBingZhengZhuang= 16384
}

/// <summary>
/// Implicit values run from Top = 0 to RightBottom = 8.
/// </summary>
public enum Align
{
    Top,
    Bottom,
    Left,
    Right,
    Center,
    LeftTop,
    RightTop,
    LeftBottom,
    RightBottom,
}

public delegate void VoidCall();
public delegate void VoidCall<T>(T t);
public delegate void VoidCall<T1,T2>(T1 t1,T2 t2);

/// <summary>
/// The result type comes first: FunCall&lt;int, string&gt; takes a string and returns an int.
/// </summary>
public delegate T FunCall<T, T1>(T1 t1);
