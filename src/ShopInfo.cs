/*
 * Upgrade level bounds for shop items, plus caps and exchange amounts for physical and coins.
 */
using UnityEngine;
using System.Collections.Generic;
public static class ShopInfo
{
    public const int BurdenLevel_Min = 1;
    const int BurdenLevel_Max = 5;
    public const int CannonLevel_Min = 1;
    const int CannonLevel_Max = 5;
    public const int TankLevel_Min = 1;
    const int TankLevel_Max = 5;
    /// <summary>
    /// TopGun is the only item whose minimum level is 0.
    /// </summary>
    public const int TopGunLevel_Min = 0;
    const int TopGunLevel_Max = 1;
    public const int BombLevel_Min = 1;
    const int BombLevel_Max = 6;

    /// <summary>
    /// The private maxima are reachable only through this list. Order matters: index 0 is Burden
    /// (5), 1 Bomb (6), 2 Cannon (5), 3 Tank (5), 4 TopGun (1).
    /// </summary>
    public static List<int> MaxLevelList = new List<int>() { BurdenLevel_Max, BombLevel_Max, CannonLevel_Max, TankLevel_Max, TopGunLevel_Max };

    public const int Physical_Max=60;
    public const int playerPhysical_Max=999;
    public const int playerCoins_Max=999999;

    public const int GetPhysicalNeedCoins = 100;
    public const int CoinsGetPhysicalNum = 10;
    public const int ADGetPhysicalNum = 10;
    public const int ADGetCoinNum = 50;

    public const int CoinsGetReviveNum = 100;
}
