/*
 * Title and body text of the pilot briefing. The body uses newlines and leading spaces to indent
 * paragraphs.
 */
using UnityEngine;
using UnityEngine.UI;
public static class Notice
{
    public static string Notice_Title="各位飞行员请注意！";
    public static string Notice_Content="    轰炸机的操作可能会比你们想象的困难许多，你们需要预判轰炸地点，提前操作！\n    我们本次行动的主要目标！是完成对敌后战场的重要建筑进行轰炸打击！不要和敌方战斗机过多纠缠。时刻牢记，你们的目标是轰炸！是完成轰炸！活着回来！\n    带好你们的装备，起飞吧！";
}
