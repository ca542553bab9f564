/*
 * Chinese prompt strings for the main screen. Some are composite format templates meant for
 * string.Format.
 */
using UnityEngine;
/// <summary>
/// 主界面提示信息
/// </summary>
public static class MainUIMessage
{
    public static string MSG_NeedCoins = "金币不足！";
    public static string MSG_ItemLevelUp = "{0}等级提升！";
    public static string MSG_GetCoins = "获得{0}金币！";
    public static string MSG_NeedPhysical = "体力不足！";
    public static string MSG_GetPhysical = "获得{0}体力！";
    public static string MSG_NoMorePhysical="超过体力上限！";
    public static string MSG_ADNotReady = "广告未准备好~";
    public static string MSG_MaxLevel = "已升至满级！";
    /// <summary>
    /// Takes two arguments: formatting with "Bomb" and 3 gives "Bomb数量：3".
    /// </summary>
    public static string Msg_ItemNum= "{0}数量：{1}";
}
