/*
 * Builds the level's background maps and spawns pooled enemy planes. StartUp must run before the
 * stage's prepare event. On that event the generator places a coast map carrying a warship, with a
 * city map above it, and then creates five enemy planes and three kamikaze planes. While the stage
 * is running, LateUpdate ticks once per second. Each tick builds the zones that have come within
 * three units of the top border, and every 8 to 13 ticks it launches all planes that are not
 * visible. SendMsgToMap appends the next background when the bottom one is erased, and stops the
 * timed work on MSG_StopFiring.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class MapGenerator : MonoBehaviour , IStageUpdator
{
    [SerializeField]
    private List<MapElement> EnemyPlanePrefabs;

    /// <summary>
    /// Scratch lists refilled on each DelayedUpdate by splitting EnemyPlaneInstances on IsVisble.
    /// </summary>
    private List<MapElement> EnemyVisblePlane;
    private List<MapElement> EnemyInvisblePlane;
    /// <summary>
    /// Pool of enemy planes created once in InstantiateMap and relaunched rather than instantiated
    /// again.
    /// </summary>
    private List<MapElement> EnemyPlaneInstances;
    private List<MapElement> KamikazeInstances;
    private List<MapElement> KamikazeInvisible;
    private List<MapElement> KamikazeVisible;
    private List<MapElement> ZeroInstances;
    private List<MapElement> ZeroInvisible;
    private List<MapElement> ZeroVisbile;
    private List<MapElement> CoolInstances;
    private List<MapElement> CoolInvisible;
    private List<MapElement> CoolVisbile;
    private List<MapElement> FightPlaneInstances;
    private List<MapElement> FightPlaneInvisible;
    private List<MapElement> FightPlaneVisbile;

    /// <summary>
    /// Seconds accumulated toward the next one-second tick; nCurTimeInt counts whole ticks since
    /// the last wave.
    /// </summary>
    private float nDelayedTime = 0;

    private int nCurTimeInt = 0;

    private ScreenBorder border;
    /// <summary>
    /// Background maps in scroll order: index 0 is the bottom map and index 1 the one above it,
    /// which SendMsgToMap relies on when placing a new map.
    /// </summary>
    private List<MapElement> RunningMaps;

    [SerializeField]
    private List<MapElement> CityMapPrefabs;
    [SerializeField]
    private MapElement CoastMapPrefab;
    [SerializeField]
    private MapElement WarShipPrefabe;
    [SerializeField]
    private MapElement CountryMapPrefab;

    /// <summary>
    /// Zone lists per background; CheckAndCreateBuildings removes each zone from its list once it
    /// is built.
    /// </summary>
    private MapData Seashore;
    private List<MapData> City;
    private MapData Country;

    [SerializeField]
    private List<MapElement> ZHUANGSHI;
    [SerializeField]
    private List<MapElement> Cars;
    [SerializeField]
    private List<MapElement> Light;
    [SerializeField]
    private List<MapElement> BuildingsPrefabs;
    [SerializeField]
    private List<MapElement> LargerHouses;
    [SerializeField]
    private List<MapElement> TargetBuildings;

    /// <summary>
    /// Range in seconds from which each wave's delay is drawn.
    /// </summary>
    private Vector2 UpdateTime;
    private float ThisUpdateDelayedtime;

    private float curZ = 10f;

    /// <summary>
    /// InstantiateMap places the enemy planes relative to border.topBorder, so this must run before
    /// the prepare event.
    /// </summary>
    public void StartUp()
    {
        border = StageManager.Border;
    }

    /// <summary>
    /// The handlers are attached here and detached in OnDestroy; the events are reached through the
    /// StageManager type, so a destroyed generator left subscribed would still be called.
    /// </summary>
    private void Awake()
    {
        StageManager.OnPrepare += MapOnPrepare;
        StageManager.OnRunning += MapOnRunning;
        StageManager.OnPause += MapOnPause;
        StageManager.OnComplete += MapOnComplete;
        UpdateTime = new Vector2(8.0f, 13.0f);
        // The delay is a float in [8, 13) while ticks are whole numbers, so a delay of 9.4
        // triggers on the tenth tick.
        ThisUpdateDelayedtime = Random.Range(UpdateTime.x, UpdateTime.y);
    }
    private void OnDestroy()
    {
        StageManager.OnPrepare -= MapOnPrepare;
        StageManager.OnRunning -= MapOnRunning;
        StageManager.OnPause -= MapOnPause;
        StageManager.OnComplete -= MapOnComplete;
    }
    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Cleared by MSG_StopFiring; nothing in this class sets it back.
    /// </summary>
    private bool OnRunning = true;
    private void LateUpdate()
    {
        // In any stage state other than OnRunning, or once OnRunning is cleared, the timer keeps
        // its partial value and nothing advances.
        if(StageManager.GetInstance()._StageState != StageState.OnRunning)
        {
            return;
        }
        if(!this.OnRunning)
        {
            return;
        }
        nDelayedTime += Time.deltaTime;
        // The accumulator is reset to zero rather than carried over, so each tick falls at least
        // one second after the last.
        if (nDelayedTime >= 1.0f)
        {
            nCurTimeInt++;
            nDelayedTime = 0.0f;

            CheckAndCreateBuildings();


            if (nCurTimeInt >= ThisUpdateDelayedtime)
            {
                DelayedUpdate();

                ThisUpdateDelayedtime = Random.Range(UpdateTime.x, UpdateTime.y);
                nCurTimeInt = 0;
            }
        }
    }
    private void DelayedUpdate()
    {
        // A warning dialog is requested before each wave. Planes still visible are left alone;
        // only those not visible are launched again.
        StageManager.GetInstance().SendMsgToStage(StageMsg.MSG_ShowWarningDiglog, null);

        this.EnemyVisblePlane.Clear();
        this.EnemyInvisblePlane.Clear();
        for (int i = 0; i < EnemyPlaneInstances.Count; i++)
        {
            if (EnemyPlaneInstances[i].IsVisble)
            {
                EnemyVisblePlane.Add(EnemyPlaneInstances[i]);
            }
            else
            {
                EnemyInvisblePlane.Add(EnemyPlaneInstances[i]);
            }
        }

        foreach (var plane in EnemyInvisblePlane)
        {
            plane.LaunchIt();
        }


        KamikazeVisible.Clear();
        KamikazeInvisible.Clear();
        for (int i = 0; i < KamikazeInstances.Count; i++)
        {
            if (KamikazeInstances[i].IsVisble)
            {
                KamikazeVisible.Add(KamikazeInstances[i]);
            }
            else
            {
                KamikazeInvisible.Add(KamikazeInstances[i]);
            }
        }

        foreach (var plane in KamikazeInvisible)
        {
            plane.LaunchIt();
        }
    }

    private void DelayedUpdateRandomSec()
    {
        int nRand = Random.Range(0, 4);
        nRand = 2;

        switch (nRand)
        {
            case 0:
                KamikazeVisible.Clear();
                KamikazeInvisible.Clear();
                for (int i = 0; i < KamikazeInstances.Count; i++)
                {
                    if (KamikazeInstances[i].IsVisble)
                    {
                        KamikazeVisible.Add(KamikazeInstances[i]);
                    }
                    else
                    {
                        KamikazeInvisible.Add(KamikazeInstances[i]);
                    }
                }
                if (KamikazeInvisible.Count >= 2)
                {
                    KamikazeInvisible[0].LaunchIt();
                    KamikazeInvisible[1].LaunchIt();
                }
                break;
            case 1:
                ZeroVisbile.Clear();
                ZeroInvisible.Clear();
                for (int i = 0; i < ZeroInstances.Count; i++)
                {
                    if (ZeroInstances[i].IsVisble)
                    {
                        ZeroVisbile.Add(ZeroInstances[i]);
                    }
                    else
                    {
                        ZeroInvisible.Add(ZeroInstances[i]);
                    }
                }
                if (ZeroInvisible.Count > 0)
                {
                    ZeroInvisible[0].LaunchIt();
                }
                break;
            case 2:
                FightPlaneInvisible.Clear();
                FightPlaneVisbile.Clear();
                for (int i = 0; i < FightPlaneInstances.Count; i++)
                {
                    if (FightPlaneInstances[i].IsVisble)
                    {
                        FightPlaneVisbile.Add(FightPlaneInstances[i]);
                    }
                    else
                    {
                        FightPlaneInvisible.Add(FightPlaneInstances[i]);
                    }
                }
                if (FightPlaneInvisible.Count > 0)
                {
                    FightPlaneInvisible[0].LaunchIt();
                }
                break;
            default:
                CoolVisbile.Clear();
                CoolInvisible.Clear();
                for (int i = 0; i < CoolInstances.Count; i++)
                {
                    if (CoolInstances[i].IsVisble)
                    {
                        CoolVisbile.Add(CoolInstances[i]);
                    }
                    else
                    {
                        CoolInvisible.Add(CoolInstances[i]);
                    }
                }
                if (CoolInvisible.Count > 0)
                {
                    CoolInvisible[0].LaunchIt();
                }
                break;

        }
    }
    
    private void CheckAndCreateBuildings()
    {
        for (int i = 0; i < RunningMaps.Count; i++)
        {
            // Seashore is the fallback for a BKIdx outside 0–3.
            var zoneList = Seashore.DataPairs;

            switch (RunningMaps[i].BKIdx)
            {
                case 0:
                    zoneList = Seashore.DataPairs;
                    break;
                case 1:
                    zoneList = City[0].DataPairs;
                    break;
                case 2:
                    zoneList = City[1].DataPairs;
                    break;
                case 3:
                    zoneList = Country.DataPairs;
                    break;
            }

            // Walks backward so that RemoveAt(j) does not shift zones that are still to be
            // checked.
            for (int j = zoneList.Count - 1; j >= 0; j--)
            {
                // The zone's bottom edge goes from 0–1 map space to world y as centre + (v − 0.5)
                // × height. Example: a map centred at 20 with height 10 and a zone at v = 0.2
                // gives 17, which is built when topBorder is 15, since 17 ≤ 18.
                float tempPos = RunningMaps[i].gameObject.transform.position.y + (zoneList[j].leftbottom.y - 0.5f) * RunningMaps[i].GetComponent<SpriteRenderer>().bounds.extents.y * 2;
                if (!(tempPos > StageManager.Border.topBorder + 3))
                {
                    CreateZone(zoneList[j], RunningMaps[i].gameObject);
                    // Removing the zone after building it means it is built only once.
                    zoneList.RemoveAt(j);
                }

            }
        }
    }

    public void SendMsgToMap(StageMsg _msg, object _obj = null)
    {
        switch (_msg)
        {
            case StageMsg.MSG_EraseTheMap:
                {
                    // The new map goes on top of RunningMaps[1]: its centre is that map's top edge
                    // plus its own half height, lowered by 0.03 so the two overlap slightly.
                    // Example: a map at 10 with extents 5 and a new map with extents 5 give 19.97.
                    // Seashore (0) is followed by the second city (2), and the first city (1) by
                    // the country map (3) with a dialog request; erasing 2 or 3 adds nothing.
                    switch (RunningMaps[0].BKIdx)
                    {
                        case 0:
                            var newMap1 = GameObject.Instantiate(CityMapPrefabs[City[1].ID], Vector3.zero, Quaternion.identity);
                            newMap1.BKIdx = 2;
                            var tempPos1 = RunningMaps[1].transform.position.y + RunningMaps[1].GetComponent<SpriteRenderer>().bounds.extents.y + newMap1.GetComponent<SpriteRenderer>().bounds.extents.y;
                            newMap1.transform.position = new Vector3(newMap1.transform.position.x, tempPos1 - 0.03f, newMap1.transform.position.z);
                            RunningMaps.Add(newMap1);
                            break;
                        case 1:
                            var newMap2 = GameObject.Instantiate(CountryMapPrefab, Vector3.zero, Quaternion.identity);
                            newMap2.BKIdx = 3;
                            var tempPos2 = RunningMaps[1].transform.position.y + RunningMaps[1].GetComponent<SpriteRenderer>().bounds.extents.y + newMap2.GetComponent<SpriteRenderer>().bounds.extents.y;
                            newMap2.transform.position = new Vector3(newMap2.transform.position.x, tempPos2 - 0.03f, newMap2.transform.position.z);
                            RunningMaps.Add(newMap2);
                            StageManager.GetInstance().SendMsgToStage(StageMsg.MSG_DialogEnter, null);
                            break;
                        case 2:
                            break;
                        case 3:
                            break;
                    }
                    // Index 0 is dropped only after the new map has been placed from
                    // RunningMaps[1].
                    RunningMaps.RemoveAt(0);
                }
                break;
            case StageMsg.MSG_StopFiring:
                // Stops LateUpdate's ticks, so no more zones are built and no more waves are
                // launched.
                this.OnRunning = false;
                break;
        }
    }

    private void MapOnPrepare()
    {
        InstantiateMap();
    }
    private void MapOnRunning()
    {

    }
    private void MapOnPause()
    {

    }
    private void MapOnComplete(bool isSuccess)
    {

    }

    // 动态地图生成

    private void InstantiateMap()
    {
        // GetMapData resets RunningMaps and builds the first zones before either plane pool
        // exists.
        GetMapData();
        EnemyVisblePlane = new List<MapElement>();
        EnemyInvisblePlane = new List<MapElement>();
        EnemyPlaneInstances = new List<MapElement>();
        KamikazeInstances = new List<MapElement>();
        KamikazeInvisible = new List<MapElement>();
        KamikazeVisible = new List<MapElement>();
        {
            // 生成敌方飞机
            for (int i = 0; i < 5; i++)
            {
                // Five enemy planes wait two units above the top border at a random x in [−2, 2]
                // and at z −5; the three kamikazes start at the origin. Each plane is reset with
                // the same index as its prefab.
                float tempX = UnityEngine.Random.Range(-2f, 2f);

                var tempMapElement = GameObject.Instantiate(EnemyPlanePrefabs[0],
                    new Vector3(tempX, border.topBorder + 2f, -5),
                    Quaternion.Euler(new Vector3(0, 0, 0)));

                tempMapElement.Reset(0);
                this.EnemyPlaneInstances.Add(tempMapElement);
            }
            for (int i = 0; i < 3; i++)
            {

                var element = GameObject.Instantiate(EnemyPlanePrefabs[1], Vector3.zero, Quaternion.identity);
                element.Reset(1);
                KamikazeInstances.Add(element);
            }



        }
    }
    private void GetMapData()
    {
        RunningMaps = new List<MapElement>();
        {
            Seashore = MapFactory.GetInstance().GetMapData(20);
            Country = MapFactory.GetInstance().GetMapData(30);
            City = new List<MapData>();
            City.Add(MapFactory.GetInstance().GetMapData(0));
            City.Add(MapFactory.GetInstance().GetMapData(0));
            var newMap = GameObject.Instantiate(CoastMapPrefab, Vector3.zero, Quaternion.identity);
            float tempPos = newMap.GetComponent<SpriteRenderer>().bounds.extents.y;
            // Subtracting the negated bottom border adds it, so the centre sits half a height
            // above bottomBorder and the map's lower edge lines up with the border. Example:
            // extents 6 and bottomBorder −5 give a centre of 1.
            tempPos -= -StageManager.Border.bottomBorder;
            newMap.transform.position = new Vector3(newMap.transform.position.x, tempPos, newMap.transform.position.z);
            newMap.BKIdx = 0;

            // The warship is parented to the coast map, so it moves with it.
            var newShip = GameObject.Instantiate(WarShipPrefabe, newMap.transform);

            newMap.BKIdx = 0;
            var newMap1 = GameObject.Instantiate(CityMapPrefabs[City[0].ID], Vector3.zero, Quaternion.identity);
            // The first city map sits directly on top of the coast map with no overlap, unlike the
            // maps appended in SendMsgToMap.
            tempPos = newMap.GetComponent<SpriteRenderer>().bounds.extents.y + newMap.transform.position.y + newMap1.GetComponent<SpriteRenderer>().bounds.extents.y;
            newMap1.transform.position = new Vector3(newMap1.transform.position.x, tempPos, newMap1.transform.position.z);
            newMap1.BKIdx = 1;

            RunningMaps.Add(newMap);
            RunningMaps.Add(newMap1);
            // Builds the zones already within reach of the screen before the first tick.
            CheckAndCreateBuildings();
        }
    }
    private void CreateZone(Zone _zone, GameObject _targetmap)
    {
        // A zone 0.19 wide, for example, gives 0.19 / 0.076 × 3 = 7.5, which truncates to 7
        // columns.
        int columns = (int)((_zone.rightbottom.x - _zone.leftbottom.x) / 0.076f * 3);
        // Rows follow the same rule: a height of 0.05 gives 0.05 / 0.026 × 3 ≈ 5.77, so 5 rows.
        // Each cell starts at 1, meaning free; placing a marked object sets its cells to 0.
        int rows = (int)((_zone.lefttop.y - _zone.leftbottom.y) / 0.026f * 3);
        List<List<int>> buildingList = new List<List<int>>();
        for (int i = 0; i < rows; i++)
        {
            List<int> row = new List<int>();
            for (int j = 0; j < columns; j++)
            {
                row.Add(1);
            }
            buildingList.Add(row);
        }
        // Each cell raises z by 0.1, so cells visited later, higher up or further right, get
        // larger z values.
        float curZ = 10f;
        // One light prefab is chosen per zone; large houses and target buildings are each capped
        // at two per zone.
        MapElement lightRes = Light[Random.Range(0, Light.Count)];
        int bigcounter = 2;
        int towercount = 2;
        // Rows run from the bottom row (rows − 1) up to the top row.
        for (int i = rows - 1; i >= 0; i--)
        {
            for (int j = 0; j < columns; j++)
            {
                curZ += 0.1f;

                // Lights go on the bottom row when the zone does not start at the map's bottom
                // edge, and on the top row when it does not reach the top. They stand at column 0
                // and every ninth column (8, 17, …).
                if (i == rows - 1 && _zone.rightbottom.y > 0)
                {
                    if ((j + 1) % 9 == 0|| j==0)
                    {
                        // Lights are not marked in the grid, because isCheck is false.
                        CreateZoneObj(_zone, rows, columns, i, j, lightRes, buildingList, _targetmap, curZ,false);
                        continue;
                    }
                }
                if (i == 0 && _zone.righttop.y < 1)
                {
                    if((j+1)%9==0 || j==0)
                    {
                        CreateZoneObj(_zone, rows, columns, i, j, lightRes, buildingList, _targetmap, curZ, false);
                        continue;
                    }
                }


                // The left and right edge columns get lights at row 0 and every ninth row when the
                // zone is clear of that side of the map, shifted 0.25 outward in world x.
                if (j == 0 && _zone.leftbottom.x > 0)
                {
                    if ((i + 1) % 9 == 0 || i == 0)
                    {
                        GameObject tempLight = CreateZoneObj(_zone, rows, columns, i, j, lightRes, buildingList, _targetmap, curZ, false).gameObject;
                        tempLight.transform.position = new Vector3(tempLight.transform.position.x - 0.25f, tempLight.transform.position.y, tempLight.transform.position.z);
                        continue;
                    }
                }
                if (j == columns - 1 && _zone.rightbottom.x < 1)
                {
                    if ((i + 1) % 9 == 0 || i == 0)
                    {

                        GameObject tempLight = CreateZoneObj(_zone, rows, columns, i, j, lightRes, buildingList, _targetmap, curZ,false).gameObject;
                        tempLight.transform.position = new Vector3(tempLight.transform.position.x + 0.25f, tempLight.transform.position.y, tempLight.transform.position.z);
                        continue;
                    }
                }

            

                // Grid border cells hold only lights, and interior cells are left empty half the
                // time.
                if (i == 0 || i == rows - 1)
                {
                    continue;
                }
                if (j == 0 || j == columns - 1)
                {
                    continue;
                }
                if (UnityEngine.Random.Range(0, 1f) > 0.5)
                {
                    continue;
                }
                // Draw outcome: below 0.1 a large house and 0.1–0.2 a target building while their
                // caps last, 0.7 or more a building, and anything else an entry from ZHUANGSHI,
                // including the first two bands once their caps are spent.
                float tempValue = UnityEngine.Random.Range(0f, 1f);
                MapElement target;
                if (tempValue < 0.1 && bigcounter > 0)
                {
                    int rand = Random.Range(0, LargerHouses.Count);
                    target = LargerHouses[rand];
                    bigcounter--;
                }
                else if (tempValue >= 0.1 && tempValue < 0.2 && towercount > 0)
                {
                    int rand = Random.Range(0, TargetBuildings.Count);
                    target = TargetBuildings[rand];
                    towercount--;
                }
                else if (tempValue >= 0.7f)
                {
                    int rand = Random.Range(0, BuildingsPrefabs.Count);
                    target = BuildingsPrefabs[rand];
                }
                else
                {
                    int rand = Random.Range(0, ZHUANGSHI.Count);
                    target = ZHUANGSHI[rand];
                }
                Vector2 imageSize = target.ImageSize;
                Vector2 trueArea = target.TrueArea;
                // The footprint grows upward from row i, so it must fit above it: at i = 3, a
                // TrueArea.y of 5 gives −1 and the object is skipped. It must also fit to the
                // right within the columns.
                if (i - trueArea.y + 1 < 0)
                {
                    continue;
                }
                if (j + imageSize.x > columns)
                {
                    continue;
                }

                // Cells in row i already taken by earlier objects block the placement.
                bool free = true;
                for (int k = 0; k < imageSize.x; k++)
                {
                    if (buildingList[i][j + k] == 0)
                    {
                        free = false;
                        break;
                    }
                }

                if (free)
                {
                    CreateZoneObj(_zone, rows, columns, i, j, target, buildingList, _targetmap, curZ);
                }


            }
        }
    }
    private MapElement CreateZoneObj(Zone _zone, int rows, int columns, int row, int column, MapElement _target, List<List<int>> _buildingList, GameObject _targetmap, float curZ, bool isCheck = true)
    {
        // Cell position is converted back to 0–1 map space; the row is flipped, so grid row rows −
        // 1 lies at the zone's bottom edge.
        Vector2 pos = new Vector2(_zone.leftbottom.x + 0.076f * column / 3f + 0.5f * _target.ImageSize.x * 0.076f / 3, _zone.leftbottom.y + 0.026f * (rows - 1 - row) / 3 + 0.5f * _target.ImageSize.y * 0.026f / 3);
        // Marked objects get a random world-x shift of up to 0.25; lights are placed without it.
        float offset = (isCheck == true ? UnityEngine.Random.Range(0f, 0.25f) : 0f);
        // 0–1 map coordinates become world coordinates around the map's centre: a pos.x of 0.75 on
        // a map 8 wide lands 2 units right of its centre, before the offset is added.
        float tempX = _targetmap.gameObject.transform.position.x + offset + (pos.x - 0.5f) * _targetmap.GetComponent<SpriteRenderer>().bounds.extents.x * 2;
        float tempY = _targetmap.gameObject.transform.position.y + (pos.y - 0.5f) * _targetmap.GetComponent<SpriteRenderer>().bounds.extents.y * 2;
        var tempMapElement = GameObject.Instantiate(_target,
            new Vector3(tempX, tempY, curZ),
            Quaternion.identity);
        {
            // Every placed object is launched at once, lights included.
            tempMapElement.LaunchIt();
        }
        if(!isCheck)
        {
            return tempMapElement;
        }
        // Marks the TrueArea cells as taken, counting rows upward from row and columns rightward
        // from column.
        for (int i = 0; i < _target.TrueArea.y; i++)
        {
            for (int j = 0; j < _target.TrueArea.x; j++)
            {
                _buildingList[row - i][column + j] = 0;
            }
        }
        return tempMapElement;

    }

    /// <summary>
    /// True while any kamikaze or enemy plane is visible; the other plane lists are not counted.
    /// </summary>
    public bool CouldFire()
    {
        for (int i = 0; i < this.KamikazeInstances.Count; i++)
        {
            if(KamikazeInstances[i].IsVisble)
            {
                return true;
            }
        }
        for (int i = 0; i < this.EnemyPlaneInstances.Count; i++)
        {
            if(EnemyPlaneInstances[i].IsVisble)
            {
                return true;
            }
        }




        return false;
    }
}
