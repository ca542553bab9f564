using System.Collections.Generic;
using UnityEngine;
using System.Xml;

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
    private static MapFactory _this;

    private XmlNodeList RootNode;

    private List<MapData> MapDatas;

    private List<int> MapIds;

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

        XmlDocument doc = new XmlDocument();
        // Turns off external entity and DTD resolution while the map configuration is loaded.
        doc.XmlResolver = null;

        doc.Load(GameManager.Config.mapConfigStream);

        XmlNode RootNode_ = doc.SelectSingleNode("Map");
        RootNode = RootNode_.ChildNodes;

        CollectIDs();
    }

    public MapData GetMapData(int _nID)
    {
        MapData _data = new MapData();

        //搜寻

        int searchID = -1;

        // The position of an ID in MapIds is taken to be the position of its node under Map, so
        // every map node needs exactly one ID child, or later lookups pick the wrong node.
        for (int i = 0; i < MapIds.Count; ++i)
        {
            if (MapIds[i] == _nID)
            {
                searchID = i;
                break;
            }
        }

        if (searchID == -1)
        {
            // An unknown ID returns null rather than an empty map.
            return null;
        }

        XmlNode UnitNode = RootNode.Item(searchID);

        PutUnitData(UnitNode, _data);

        return _data;
    }

    private Zone GetPairs(XmlNode _node)
    {
        Zone _data = new Zone();

        foreach (XmlNode node in _node)
        {
            string tag = node.Name;

            switch (tag)
            {
                case "leftbottomX":
                    // float.Parse follows the current culture, so a comma-decimal locale can
                    // misread "1.5". Corners that are missing stay at zero.
                    _data.leftbottom.x = float.Parse(node.InnerText);
                    break;
                case "leftbottomY":
                    _data.leftbottom.y = float.Parse(node.InnerText);
                    break;
                case "rightbottomX":
                    _data.rightbottom.x = float.Parse(node.InnerText);
                    break;
                case "rightbottomY":
                    _data.rightbottom.y = float.Parse(node.InnerText);
                    break;
                case "lefttopX":
                    _data.lefttop.x = float.Parse(node.InnerText);
                    break;
                case "lefttopY":
                    _data.lefttop.y = float.Parse(node.InnerText);
                    break;
                case "righttopX":
                    _data.righttop.x = float.Parse(node.InnerText);
                    break;
                case "righttopY":
                    _data.righttop.y = float.Parse(node.InnerText);
                    break;
            }
        }

        return _data;
    }

    private void CollectIDs()
    {
        for (int i = 0; i < RootNode.Count; ++i)
        {
            foreach (XmlNode node in RootNode.Item(i))
            {
                string tag = node.Name;

                switch (tag)
                {
                    case "ID":
                        MapIds.Add(int.Parse(node.InnerText));
                        break;
                }
            }
        }
    }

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
