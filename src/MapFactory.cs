/*
 * Loads map zone data from the XML stream in GameManager.Config once, through a lazily created
 * single instance. The constructor walks every child of the Map root and records each child's ID
 * with its node in two parallel lists. GetMapData later finds the node by ID and builds a fresh
 * MapData of Zone corners from it on every call.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.Globalization;

/// <summary>
/// Four corner points of one zone; each stays zero unless set from the XML.
/// </summary>
public class Zone
{
    public Vector2 leftbottom;
    public Vector2 rightbottom;
    public Vector2 lefttop;
    public Vector2 righttop;

    public Zone()
    {
        leftbottom = Vector2.zero;
        rightbottom = Vector2.zero;
        lefttop = Vector2.zero;
        righttop = Vector2.zero;
    }
}

/// <summary>
/// One map's ID and its zones, in document order.
/// </summary>
public class MapData
{
    public int ID;
    public List<Zone> DataPairs;

    public MapData()
    {
        DataPairs = new List<Zone>();
    }
}

//读取XML文件中的地图数据
public class MapFactory
{
    /// <summary>
    /// Created on the first GetInstance call and reused after that.
    /// </summary>
    private static MapFactory _this;

    private XmlNodeList RootNode;

    private List<MapData> MapDatas;

    private List<int> MapIds;

    private List<XmlNode> MapNodes;

    public static MapFactory GetInstance()
    {
        if (_this == null)
        {
            _this = new MapFactory();
        }

        return _this;
    }

    public MapFactory()
    {
        MapDatas = new List<MapData>();
        MapIds = new List<int>();
        MapNodes = new List<XmlNode>();

        XmlDocument doc = new XmlDocument();
        // With no resolver, external references in the XML aren't fetched.
        doc.XmlResolver = null;

        doc.Load(GameManager.Config.mapConfigStream);

        // Expects a root element named Map whose children are the map entries.
        XmlNode RootNode_ = doc.SelectSingleNode("Map");
        RootNode = RootNode_.ChildNodes;

        CollectIDs();
    }

    public MapData GetMapData(int _nID)
    {
        // A new MapData is built on every call, so callers get separate copies of the zones.
        MapData _data = new MapData();

        //搜寻

        int searchID = -1;

        // MapNodes holds the node of each ID in MapIds at the same position.
        for (int i = 0; i < MapIds.Count; ++i)
        {
            if (MapIds[i] == _nID)
            {
                searchID = i;
                break;
            }
        }

        // Unknown IDs give null, which callers must check.
        if (searchID == -1)
        {
            return null;
        }

        XmlNode UnitNode = MapNodes[searchID];

        PutUnitData(UnitNode, _data);

        return _data;
    }

    private Zone GetPairs(XmlNode _node)
    {
        Zone _data = new Zone();

        // Unknown tags are skipped, and a repeated tag overwrites the earlier value.
        foreach (XmlNode node in _node)
        {
            string tag = node.Name;

            switch (tag)
            {
                case "leftbottomX":
                    // Read in the invariant culture, so "1.5" means the same in every locale.
                    // Corners that are missing stay at zero.
                    _data.leftbottom.x = float.Parse(node.InnerText, CultureInfo.InvariantCulture);
                    break;
                case "leftbottomY":
                    _data.leftbottom.y = float.Parse(node.InnerText, CultureInfo.InvariantCulture);
                    break;
                case "rightbottomX":
                    _data.rightbottom.x = float.Parse(node.InnerText, CultureInfo.InvariantCulture);
                    break;
                case "rightbottomY":
                    _data.rightbottom.y = float.Parse(node.InnerText, CultureInfo.InvariantCulture);
                    break;
                case "lefttopX":
                    _data.lefttop.x = float.Parse(node.InnerText, CultureInfo.InvariantCulture);
                    break;
                case "lefttopY":
                    _data.lefttop.y = float.Parse(node.InnerText, CultureInfo.InvariantCulture);
                    break;
                case "righttopX":
                    _data.righttop.x = float.Parse(node.InnerText, CultureInfo.InvariantCulture);
                    break;
                case "righttopY":
                    _data.righttop.y = float.Parse(node.InnerText, CultureInfo.InvariantCulture);
                    break;
            }
        }

        return _data;
    }

    private void CollectIDs()
    {
        for (int i = 0; i < RootNode.Count; ++i)
        {
            // An entry with several ID children is listed once for each, and one with no ID can't
            // be found; when IDs repeat across entries, GetMapData takes the first.
            foreach (XmlNode node in RootNode.Item(i))
            {
                string tag = node.Name;

                switch (tag)
                {
                    case "ID":
                        // Throws on text that isn't an integer, so a bad ID stops loading.
                        MapIds.Add(int.Parse(node.InnerText));
                        MapNodes.Add(RootNode.Item(i));
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Fills _data from the entry's ID and appends one Zone per Zone child, in order.
    /// </summary>
    private void PutUnitData(XmlNode _node, MapData _data)
    {
        foreach (XmlNode node in _node)
        {
            string tag = node.Name;

            switch (tag)
            {
                case "ID":
                    _data.ID = int.Parse(node.InnerText);
                    break;
                case "Zone":
                    _data.DataPairs.Add(GetPairs(node));
                    break;
            }
        }
    }
}
