/*
 * Chinese dialogue strings for flight events: launch, entry, danger, safety, a broken gun and an
 * incoming-enemy warning.
 */
using UnityEngine;

public class Doolittle
{
    public static string Launch = "当瞄准镜变成绿色的时候,轰炸目标就在你的附近,走起！";
    public static string Enter = "同志们小心了！";
    public static string InDanger = "臭小子当心!我们要坠毁了！";
    public static string Safe = "我们安全了";
    public static string BrokenCanon = "我们的机枪整烂了！";
    public static string PreWarning = "前方敌机袭来！小心!";
}
