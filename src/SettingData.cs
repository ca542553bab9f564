/*
 * Declares plain data types for records, screen borders and shop entries, plus string constants
 * for resource paths and scene names, fixed safe-area offsets and a device category enum.
 */
using UnityEngine;

/// <summary>
/// 协议
/// </summary>
[System.Serializable]
public struct Record
{
    public int Score;    //分数

    /// <summary>
    /// Time holds DateTime.MinValue when a Record is created without setting it.
    /// </summary>
    public System.DateTime Time;    //时间
}
public struct ScreenBorder
{
    public float leftBorder;    //左侧边界（屏幕坐标系）
    public float rightBorder;   //右侧边界
    public float topBorder;     //上侧边界
    public float bottomBorder;  //下侧边界
}

public struct ShopCoinsInfo
{
    public ShopCoinsType coinsType;
    public string CoinsName;
    public int addNum;//购买得到飞机的慢饭能量数量
    public int price;
    public string ImgPath;
    public string bigImgPath;
    public string productID;//匹配苹果产品ID
}

public struct ShopItemInfo
{
    public ShopItemType itemType;
    public string itemName;
    public string ImgPath;
    public string bigImgPath;
}

//路径名字管理
public static class PathData
{
    /// <summary>
    /// Each path ends in a slash and is built from Images by constant concatenation, so a file name
    /// can be appended directly.
    /// </summary>
    public const string Images = "Images/";
    public const string UI = Images + "UI/";
    public const string StageUI = Images + "stageUI/";
    public const string Estimate = Images + "Estimate/";
    public const string EstimateItems = Estimate + "ItemImg/";
    /// <summary>
    /// StageFuel sits under the same folder as StageUI but is written out in full rather than built
    /// from StageUI.
    /// </summary>
    public const string StageFuel = Images + "stageUI/fuel/";
    public const string TileUI = Images + "UI/TileUI/";
    public const string Number = Images + "UI/Number/";
    public const string Assembling = Images + "UI/assembling/";
    public const string Shop = Images + "UI/shop/";
    public const string AssemblingItem = Images + "UI/assembling/Item/";
    public const string ShopItem = Images + "UI/shop/Item/";
    public const string ShopNodeSprit = Images + "UI/shop/NodeSprite/";
    public const string AddPhysicalPanel = Images + "UI/TileUI/AddPhysicalPanel/";
    public const string RecordPanel = Images + "UI/TileUI/RecordPanel/";
    public const string SettingPanel = Images + "UI/TileUI/SettingPanel/";
    public const string Avg = Images + "AVG/";
}

public static class SceneName
{
    /// <summary>
    /// These are scene names; Loading maps to the scene named StartUp.
    /// </summary>
    public const string MainUI = "Main";
    public const string AVG = "AVG";
    public const string Stage = "Stage";
    public const string Loading = "StartUp";
    public const string Estimate = "FinalEstimate";
}

public struct SafeArea
{
    /// <summary>
    /// Both offsets are float constants inside a struct, so they are read as SafeArea.Up or
    /// SafeArea.Button without an instance.
    /// </summary>
    public const float Up = 44f;
    public const float Button = 34f;
}
public enum HandheldDeviceType
{
    IphoneX,
    Iphone,
    Ipad,
    Other
}
