/*
 * Per-item count limits and weights for the Cannon, Bomb, Tank and TopGun loadout, all readonly so
 * they cannot be reassigned at runtime.
 */
using UnityEngine;

public class AssembLingInfo
{
    // 巡航导弹规定数
    public static readonly int Cannon_MaxNum = 5;
    public static readonly int Cannon_MinNum = 0;
    // 巡航导弹重量
    public static readonly int Cannon_Weight = 10;

    // 燃烧弹炸弹规定数
    public static readonly int Bomb_MaxNum = 12;
    public static readonly int Bomb_MinNum = 0;
    // 燃烧炸弹重量
    public static readonly int Bomb_Weight = 5;

    // 坦克规定数
    public static readonly int Tank_MaxNum = 10;
    /// <summary>
    /// Tank is the only item with a minimum of 1; every other minimum is 0.
    /// </summary>
    public static readonly int Tank_MinNum = 1;
    // 坦克重量
    public static readonly int Tank_Weight = 20;

    // 机尾导弹数量
    public static readonly int TopGun_MaxNum = 1;
    public static readonly int TopGun_MinNum = 0;
    /// <summary>
    /// TopGun caps at one unit, so it is either absent or fitted once.
    /// </summary>
    public static readonly int TopGun_Weight = 10;


    /// <summary>
    /// 油耗和坦克的比例相关
    /// </summary>
    public static readonly float TankToFuelProportion = 100;//质量基数
}
