using System;
using System.Collections.Generic;

/// <summary>
/// 玩家存档：金币、体力、商店等级、最高分记录与玩家战机。RecordManager 以二进制序列化保存。
/// A new record starts with full stamina and every shop level at its minimum; RecordManager's
/// CheckRecord gives it its records and its default unit.
/// </summary>
[Serializable]
public class PlayerRecord
{
    public int nCoins;
    public int nPhysical = ShopInfo.Physical_Max;
    /// <summary>
    /// One level per ShopItemType, in the enum's order.
    /// </summary>
    public List<int> ShopLevelList = new List<int>
    {
        ShopInfo.BurdenLevel_Min, ShopInfo.BombLevel_Min, ShopInfo.CannonLevel_Min, ShopInfo.TankLevel_Min, ShopInfo.TopGunLevel_Min
    };
    public SortedSet<Record> Records;
    public Unit playerUnit;
    /// <summary>
    /// 上次记录时间（暂停、退出时）与当时已恢复体力的秒数
    /// </summary>
    public DateTime RecordTime;
    public int RecoverPhysicalTime;
    /// <summary>
    /// 本次读档时间
    /// </summary>
    public DateTime RecordTime_read;
}
