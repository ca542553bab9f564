/*
 * Numbers scene elements by group and lists a fixed integer score for each named element.
 */
using UnityEngine;

public enum ElementID
{   
    /// <summary>
    /// Planes start at 20, so ShenFengPlane is 21.
    /// </summary>
    NormalPlane = 20,        //普胎布算机
    ShenFengPlane,      //神风飞机

    /// <summary>
    /// Buildings restart at 30 and count up by one, so OilTank ends at 40.
    /// </summary>
    House = 30,          //民房
    Factory,            //工厂
    MilitarBase,        //军事基地
    FlakCannon,         //高射炮
    Jinja,               //神社
    RadarStation,       //雷达站
    ImperialPalace,     //皇宫
    Hospital,           //医院
    Ship,               //商船
    WarShip,            //战舰
    OilTank             //油箱
}

/// <summary>
/// These constants share names with ElementID members but are not keyed by their numeric values.
/// </summary>
public static class ElementScore
{
    public const int NormalPlane = 40;  //40
    public const int ShenFengPlane = 80; // 80

    public const int Factory = 40;      // 40
    public const int MilitarBase = 80;  // 80 
    public const int FlakCannon = 20;   //20
    public const int Jinja = 20;       //20
    public const int RadarStation = 30;  //30
    public const int ImperialPalace = 500;//500
    public const int Hospital = 40;      //40

    /// <summary>
    /// House is the only negative score.
    /// </summary>
    public const int House = -50;       // -50
    public const int Ship = 50;        // 50
    public const int WarShip = 100;    // 100

    public const int OilTank = 40;     
}
