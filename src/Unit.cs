/*
 * Unit is a serializable stat record with rules for losing HP and fuel and a short invincibility
 * window after reviving. UnitFactory is a lazily created singleton that parses the unit XML once
 * from the config stream, pairs each ID with its node, and builds a new Unit from that node on
 * every GetUnit call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Unit
{
    public int ID;
    public int MaxHP;
    public int HP;
    public UnitType Type;
    public float Speed;
    public int TankNum;
    public float MaxFuel;
    public float Fuel;
    public int MaxBombNum;
    public int BombNum;
    public int BoomRange;
    public float Intervals;
    public int Bullet;
    public int CannonNum;//对应的炮台个数
    public int TopCannon;
    public RunningMode _RunningMode;
    public FireMode _FireMode;

    /// <summary>
    /// Timestamp in milliseconds (DateTime ticks divided by 10000); 0 or less means there is no
    /// revive window.
    /// </summary>
    public long reviveTime;
    /// <summary>
    /// Defaults are all zero, type Building, player modes and Bullet -1; fields with no XML tag
    /// keep these values.
    /// </summary>
    public Unit()
    {
        TankNum = 0;
        MaxHP = 0;
        HP = 0;
        Type = UnitType.UnitType_Building;
        Speed = 0.0f;
        MaxFuel = 0.0f;
        Fuel = 0.0f;
        MaxBombNum = 0; BombNum = 0; BoomRange = 0;
        Intervals = 0.0f;
        TopCannon = 0;
        Bullet = -1;
        _RunningMode = RunningMode.Player;
        _FireMode = FireMode.Player;
        reviveTime = 0;
    }

    /// <summary>
    /// Returns whether the unit is still alive, and non-negative deltas leave HP unchanged and
    /// return true. Example: HP 10 with -4 gives 6 and true, and with -10 gives 0 and false.
    /// </summary>
    public virtual bool ChangeHP(int deltaHP)
    {
        if (deltaHP >= 0)
            return true;
        HP += deltaHP;
        if (HP <= 0)
            return false;
        return true;
    }

    /// <summary>
    /// True for 2000 ms after reviveTime on the same millisecond scale: a unit revived at T stays
    /// invincible through T + 2000.
    /// </summary>
    public bool InvincibleTime()//无敌时间
    {
        if (reviveTime <= 0)
            return false;
        else if ((DateTime.Now.Ticks) / 10000 - reviveTime <= 2000)
            return true;
        return false;
    }
    public virtual bool ChangeFuel(float deltaFuel)
    {
        // A player inside the invincibility window ignores any single loss larger than
        // ln(lastPlaneAllBurden / 10). Example: a burden of 100 gives ln 10 ≈ 2.3, so a loss of 5
        // is skipped but a loss of 2 is taken.
        if (Type == UnitType.UnitType_Player && deltaFuel < 0 && Mathf.Abs(deltaFuel) > Mathf.Log(GameManager.Shop.lastPlaneAllBurden / 10, 2.718f) && InvincibleTime())
            return true;
        if (deltaFuel >= 0)
            return true;
        // Returns false once fuel is at or below zero.
        Fuel += deltaFuel;
        if (Fuel > 0)
            return true;
        return false;
    }
}
public class UnitFactory
{
    private static UnitFactory _this;

    private List<int> UnitIDList;
    private List<System.Xml.XmlNode> UnitNodeList;
    private System.Xml.XmlNodeList RootNode;

    /// <summary>
    /// The first call builds the factory, which reads GameManager.Config.unitConfigStream, so that
    /// stream must be ready by then.
    /// </summary>
    public static UnitFactory GetInstance()
    {
        if (_this == null)
            _this = new UnitFactory();
        return _this;
    }
    public UnitFactory()
    {
        //1 创建一个Xml文档
        UnitIDList = new List<int>();
        UnitNodeList = new List<System.Xml.XmlNode>();
        System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
        // With no resolver, loading fetches no external DTDs or entities.
        xmlDoc.XmlResolver = null;

        //2加载xml文件
        xmlDoc.Load(GameManager.Config.unitConfigStream);

        // Expects a root element named Unit; if it is missing, SelectSingleNode returns null and
        // the next line throws NullReferenceException.
        System.Xml.XmlNode rootNode = xmlDoc.SelectSingleNode("Unit");
        RootNode = rootNode.ChildNodes;

        CollectIDs();
    }
    private void CollectIDs()
    {
        // Only children that hold an ID element are indexed, and the ID text must be an integer or
        // int.Parse throws FormatException.
        for (int iPos = 0; iPos < RootNode.Count; ++iPos)
        {
            System.Xml.XmlNode node = RootNode.Item(iPos);
            foreach (System.Xml.XmlNode item in node)
            {
                string strName = item.Name;
                if (strName == "ID")
                {
                    // UnitNodeList keeps each ID's node at the same index, whatever other nodes
                    // the root holds.
                    UnitIDList.Add(int.Parse(item.InnerText));
                    UnitNodeList.Add(node);
                }
            }
        }
    }
    /// <summary>
    /// Linear search: for a repeated ID the first node wins, and an unknown ID returns null. Each
    /// call returns a new Unit, so callers never share stats.
    /// </summary>
    public Unit GetUnit(int _nType)
    {
        Unit u = new Unit();
        int index = -1;
        for (int i = 0; i < UnitIDList.Count; ++i)
        {
            if (UnitIDList[i] == _nType)
            {
                index = i;
                break;
            }
        }
        if (index == -1) return null;
        System.Xml.XmlNode node = UnitNodeList[index];
        PutUnitData(node, u);
        return u;
    }
    /// <summary>
    /// HP, Fuel and BombNum set both their current and maximum values. Fuel and IntervalTime use
    /// int.Parse, so "1.5" throws, while Speed accepts decimals in any locale. Unknown tags and
    /// last are ignored, and TankNum, CannonNum and TopCannon have no tag here.
    /// </summary>
    private void PutUnitData(System.Xml.XmlNode _node, Unit _unit)
    {
        foreach (System.Xml.XmlNode item in _node)
        {
            string strName = item.Name;
            switch (strName)
            {
                case "ID":
                    _unit.ID = int.Parse(item.InnerText);
                    break;
                case "HP":
                    _unit.HP = _unit.MaxHP = int.Parse(item.InnerText);
                    break;
                case "Type":
                    _unit.Type = (UnitType)int.Parse(item.InnerText);
                    break;
                case "Speed":
                    _unit.Speed = float.Parse(item.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case "Fuel":
                    _unit.Fuel = _unit.MaxFuel = int.Parse(item.InnerText);
                    break;
                case "BombNum":
                    _unit.BombNum = _unit.MaxBombNum = int.Parse(item.InnerText);
                    break;
                case "BoomRange":
                    _unit.BoomRange = int.Parse(item.InnerText);
                    break;
                case "IntervalTime":
                    _unit.Intervals = int.Parse(item.InnerText);
                    break;
                case "BulletID":
                    _unit.Bullet = int.Parse(item.InnerText);
                    break;
                case "RunningMode":

                    _unit._RunningMode = (RunningMode)int.Parse(item.InnerText);
                    break;
                case "FireMode":

                    _unit._FireMode = (FireMode)int.Parse(item.InnerText);
                    break;
                case "last":
                    break;
                default:
                    break;
            }
        }
    }
}
