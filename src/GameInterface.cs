/*
 * Holds several game managers and controllers that work through the shared GameManager.
 * SceneLoader loads scenes and raises one event per finished load. Tongji listens to its
 * main-scene event to reset the per-run tally, so GameManager.Scene must exist before
 * Tongji.StartUp runs. ShopManager reads upgrade counts and prices from tables indexed by item
 * type and by the player's stored level, and charges coins through GameManager.Record.
 * StartUpController shows loading progress and starts the opening AVG scene. TapsdkManager
 * forwards startup and pause state to the anti-addiction library.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Each Load method calls LoadScene and then adds a sceneLoaded handler that raises the matching
/// event and removes itself, so every load raises its event once. Unity completes a single-mode
/// LoadScene on a later frame, which is why subscribing after the call still catches the load.
/// </summary>
public class SceneLoader : MonoBehaviour,IGameInterface
{
    public event System.Action<bool> LoadMainSceneAction;
    public event System.Action LoadStageSceneAction;
    public event System.Action LoadAvgSceneAction;
    public event System.Action LoadFinalEstimateAction;

    public ManagerStatus Status { get; private set; }
    public AVGID NextAVGID { get; set; }
    public string avgNextScene;


    public void StartUp()
    {
        Status = ManagerStatus.Started;
    }
    public void UpdateData()
    {

    }
    /// <summary>
    /// 第一次從pressStart load
    /// </summary>
    public void LoadMainScene(bool firstLoad)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(SceneName.MainUI);
        // firstLoad only picks the handler. The two handlers differ only in passing true or false
        // to LoadMainSceneAction.
        if (firstLoad)
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += firstLoadedMainScene;
        else
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += ReLoadedMainScene;
    }
    private void firstLoadedMainScene(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode sceneMode)
    {
        // The event is raised only if MainUI is the active scene, but the handler unsubscribes
        // either way. If a different scene finishes loading first, this main-scene event is
        // dropped.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == SceneName.MainUI)
        {
            LoadMainSceneAction?.Invoke(true);
        }
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= firstLoadedMainScene;
    }
    /// <summary>
    /// 關卡結束回到Mainscene
    /// </summary>
    private void ReLoadedMainScene(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode sceneMode)
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == SceneName.MainUI)
        {
            LoadMainSceneAction?.Invoke(false);
        }
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= ReLoadedMainScene;
    }



    public void LoadStageScene()
    {
        //進入關卡的時候先把data記錄下來
        GameManager.Record.SaveRecord();
        // The record is saved before the stage loads, so the save reflects the state on leaving
        // the main scene.
        UnityEngine.SceneManagement.SceneManager.LoadScene(SceneName.Stage);
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += StageLoaded;

    }
    private void StageLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode sceneMode)
    {
        LoadStageSceneAction?.Invoke();
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= StageLoaded;
    }
    public void LoadAvgScene(AVGID _avgID, string _avgNextScene)
    {
        // Both values are kept on this loader so the AVG scene can read NextAVGID after it loads,
        // and LoadAvgNextScene can later pick the follow-up scene.
        NextAVGID = _avgID;
        avgNextScene = _avgNextScene;
        UnityEngine.SceneManagement.SceneManager.LoadScene(SceneName.AVG);
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += AvgLoaded;
    }
    private void AvgLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode sceneMode)
    {
        LoadAvgSceneAction?.Invoke();
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= AvgLoaded;
    }
    //avg結束後要前往的場景
    public void LoadAvgNextScene()
    {
        // For MainUI, only the GameStart story takes the first-load path. Any other AVGID reloads
        // the main scene. A scene name matching none of the cases loads nothing.
        switch (avgNextScene)
        {
            case SceneName.MainUI:
                if (NextAVGID == AVGID.GameStart)
                    LoadMainScene(true);
                else
                    LoadMainScene(false);
                break;
            case SceneName.Stage:
                LoadStageScene();
                break;
            case SceneName.Estimate:
                LoadFinalEstimateScene();
                break;
        }
    }
    public void LoadFinalEstimateScene()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(SceneName.Estimate);
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += FinalEstimateLoaded;
    }
    private void FinalEstimateLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode sceneMode)
    {
        LoadFinalEstimateAction?.Invoke();
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= FinalEstimateLoaded;
    }
}
/// <summary>
/// Every lookup indexes the outer table by (int)ShopItemType and the inner list by the player's
/// level for that type, read from record.ShopLevelList on each access.
/// </summary>
public class ShopManager : MonoBehaviour,IGameInterface
{
    private PlayerRecord record;
    public ManagerStatus Status { get; private set; }
    public List<List<int>> ItemLevelNum;
    public List<List<int>> ItemPriceList;
    /// <summary>
    /// 炸弹的个数
    /// </summary>
    public int BombNum
    {
        get
        {
            // For example, with the bomb level stored as 2, this reads the bomb list { 0, 1, 2,
            // ... } at index 2 and returns 2 bombs.
            return ItemLevelNum[(int)ShopItemType.Bomb][record.ShopLevelList[(int)ShopItemType.Bomb]];
        }
    }
    /// <summary>
    /// 机炮个数
    /// </summary>
    public int CannonNum
    {
        get
        {
            return ItemLevelNum[(int)ShopItemType.Cannon][record.ShopLevelList[(int)ShopItemType.Cannon]];
        }
    }
    /// <summary>
    /// 油箱个数
    /// </summary>
    public int TankNum
    {
        get
        {
            return ItemLevelNum[(int)ShopItemType.Tank][record.ShopLevelList[(int)ShopItemType.Tank]];
        }
    }
    /// <summary>
    /// 旋转炮塔个数
    /// </summary>
    public int TopcannonNum
    {
        get
        {
            return ItemLevelNum[(int)ShopItemType.TopGun][record.ShopLevelList[(int)ShopItemType.TopGun]];
        }
    }
    /// <summary>
    /// 总载荷
    /// </summary>
    public int Burden
    {
        get
        {
            // Burden comes from the plane table. For example, plane level 3 reads index 3 of { 0,
            // 48, 96, 154, ... } and returns 154.
            return ItemLevelNum[(int)ShopItemType.Plane][record.ShopLevelList[(int)ShopItemType.Plane]];
        }
    }

    /// <summary>
    /// 战机原总载荷
    /// </summary>
    public int lastPlaneAllBurden = 0;


    public void StartUp()
    {
        // PlayerRecord must already be loaded in GameManager.Record. The tables have to be built
        // here before any count property or GetItemPrice is used.
        record = GameManager.Record.PlayerRecord;
        InitItemLevel();
        InitShopItem();
        Status = ManagerStatus.Started;
    }
    /// <summary>
    /// 设置升级数值
    /// </summary>
    private void InitItemLevel()
    {
        #region 飞机
        List<int> plane = new List<int> { 0, 48, 96, 154, 202, 250 };
        #endregion
        #region 机炮
        List<int> cannon = new List<int> { 0, 2, 4, 6, 8, 10, 12 };
        #endregion
        #region 炸弹
        List<int> bomb = new List<int> { 0, 1, 2, 3, 4, 5 };
        #endregion
        #region 油箱
        List<int> tank = new List<int> { 0, 2, 4, 6, 8, 10 };
        #endregion
        #region 旋转炮塔
        List<int> topcannon = new List<int> { 0, 1 };
        #endregion
        // The order plane, cannon, bomb, tank, topcannon has to line up with the integer values of
        // ShopItemType, because every lookup uses the cast type as the index.
        ItemLevelNum = new List<List<int>>() {plane,cannon,bomb,tank,topcannon };


        #region 战机价格
        List<int> planePrice = new List<int>() { 0, 20, 40, 60, 80 },
        #endregion
        #region 机炮价格
        cannonPrice = new List<int>() { 0, 10, 20, 30, 40, 50 },
        #endregion
        #region 炸弹价格
        bombPrice = new List<int>() { 0, 15, 30, 45, 60 },
        #endregion
        #region 油箱价格
        tankPrice = new List<int>() { 0, 30, 60, 90, 120 },
        #endregion
        #region 回旋机枪
        topCannonPrice = new List<int>() { 100 };
        #endregion
        // Prices follow the same outer order as ItemLevelNum. The top-gun list has a single entry,
        // 100, at index 0.
        ItemPriceList = new List<List<int>>() { planePrice, cannonPrice, bombPrice, tankPrice, topCannonPrice };
    }
    /// <summary>
    /// 获取道具升级金额
    /// </summary>
    public int GetItemPrice(ShopItemType type)
    {
        // The price is read at the current level. For example, tank level 2 reads tankPrice[2] and
        // returns 60.
        return ItemPriceList[(int)type][record.ShopLevelList[(int)type]];
    }

    /// <summary>
    /// 设置商品列表
    /// </summary>
    #region 道具
    public List<ShopItemInfo> SaleItemList;
    private void InitShopItem()
    {
        // SaleItemList is filled in the order plane, cannon, bomb, tank, top gun. SaleCoinsList is
        // created empty here.
        SaleItemList = new List<ShopItemInfo>();
        SaleCoinsList = new List<ShopCoinsInfo>();
        ShopItemInfo plane = new ShopItemInfo
        {
            itemType = ShopItemType.Plane,
            ImgPath = "Images/UI/shop/Item/img_shop_plane",
            bigImgPath = "Images/UI/shop/NodeSprite/plane",
            itemName = "总载荷",
        };
        SaleItemList.Add(plane);

        ShopItemInfo Cannon = new ShopItemInfo
        {
            itemType = ShopItemType.Cannon,
            ImgPath = "Images/UI/shop/Item/img_shop_canon",
            bigImgPath = "Images/UI/shop/NodeSprite/cannon",
            itemName = "机炮数量",
        };
        SaleItemList.Add(Cannon);

        ShopItemInfo bomb = new ShopItemInfo
        {
            itemType = ShopItemType.Bomb,
            ImgPath = "Images/UI/shop/Item/img_shop_boomb",
            bigImgPath = "Images/UI/shop/NodeSprite/bomb",
            itemName = "炸弹数量"
        };
        SaleItemList.Add(bomb);

        ShopItemInfo tank = new ShopItemInfo
        {
            itemType = ShopItemType.Tank,
            ImgPath = "Images/UI/shop/Item/img_shop_tank",
            bigImgPath = "Images/UI/shop/NodeSprite/tank",
            itemName = "油箱数量",
        };
        SaleItemList.Add(tank);

        ShopItemInfo topGun = new ShopItemInfo
        {
            itemType = ShopItemType.TopGun,
            ImgPath = "Images/UI/shop/Item/img_shop_topcanon",
            bigImgPath = "Images/UI/shop/NodeSprite/topGun",
            itemName = "旋转机枪",
        };
        SaleItemList.Add(topGun);


    }
    #endregion

    #region 金币
    public List<ShopCoinsInfo> SaleCoinsList;
    #endregion

    public void UpdateData()
    {
    }
    /// <summary>
    /// 購買
    /// </summary>
    /// <param name="needCoins"></param>
    /// <param name="getPhysicalNum"></param>
    /// <returns>true表示购买成功</returns>
    public bool GetPhysical(int needCoins, int getPhysicalNum, bool needFading = true)
    {
        var mainUI = MainUIManager.GetInterface();
        // Coins are checked before the physical cap. Either failure shows its message when the
        // main UI is present and changes no record values.
        if (record.nCoins < needCoins)
        {
            if (mainUI != null)
                MainUIManager.GetInterface().PlayFadingMessage(MainUIMessage.MSG_NeedCoins);
            return false;
        }
        // For example, with nPhysical 8 and getPhysicalNum 5, any cap below 13 refuses the
        // purchase.
        if (record.nPhysical + getPhysicalNum > ShopInfo.playerPhysical_Max)
        {
            if (mainUI != null)
                MainUIManager.GetInterface().PlayFadingMessage(MainUIMessage.MSG_NoMorePhysical);
            return false;
        }
        // A zero cost skips the coin change, but with needFading it still shows "-0".
        if (needCoins != 0)
            GameManager.Record.ChangeCoins(-needCoins);
        GameManager.Record.ChangePhysical(getPhysicalNum);
        if (mainUI != null)
        {
            if (needFading)
                mainUI.PlayFadingCoins(FadingCoinsType.Coins, "-" + needCoins.ToString());
            mainUI.PlayFadingMessage(string.Format(MainUIMessage.MSG_GetPhysical, getPhysicalNum));
        }
        return true;
    }
    /// <summary>
    /// 升级購買
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    public bool GetItem(ShopItemInfo info)
    {
        // The price is taken at the current level before UpdateItemLevel runs, so the next
        // GetItemPrice call for this type reads the following level's price.
        var needCoins = GetItemPrice(info.itemType);
        var mainUI = MainUIManager.GetInterface();
        if (record.nCoins < needCoins)
        {
            if (mainUI != null)
                MainUIManager.GetInterface().PlayFadingMessage(MainUIMessage.MSG_NeedCoins);
            return false;
        }
        GameManager.Record.ChangeCoins(-needCoins);
        GameManager.Record.UpdateItemLevel(info.itemType);
        if (mainUI != null)
        {
            mainUI.PlayFadingCoins(FadingCoinsType.Coins, "-" + needCoins.ToString());
            mainUI.PlayFadingMessage(string.Format(MainUIMessage.MSG_ItemLevelUp, info.itemName));
        }
        GameManager.Sound.PlaySound(SoundID.Sd_Buy1);
        return true;

    }
    public bool GetCoins(int addNum, int needMoney, bool needFading = true)
    {
        var mainUI = MainUIManager.GetInterface();
        // No balance check is made, and addNum may be negative. The method returns true in every
        // case.
        GameManager.Record.ChangeCoins(addNum);
        if (mainUI != null)
        {
            if (needFading)
            {
                // A positive amount gets a "+" prefix. A negative one already prints its own "-",
                // and zero prints "0".
                if (addNum > 0)
                    mainUI.PlayFadingCoins(FadingCoinsType.Coins, "+" + addNum.ToString());
                else
                    mainUI.PlayFadingCoins(FadingCoinsType.Coins, addNum.ToString());
            }
            mainUI.PlayFadingMessage(string.Format(MainUIMessage.MSG_GetCoins, addNum.ToString()));
        }
        GameManager.Sound.PlaySound(SoundID.Sd_Buy1);
        return true;
    }
}
/// <summary>
/// Acts as the loading screen: as GameManager reports init progress, the handle area and plane
/// image slide right, and once init is ready the start panel appears. Pressing Start fades a cover
/// image in, then loads the GameStart AVG with MainUI as the following scene.
/// </summary>
public class StartUpController : MonoBehaviour
{
    #region Editor
    [SerializeField]
    Canvas HUDCanvas;
    [SerializeField]
    UnityEngine.UI.Image PlaneImage;
    float speed = 100f;
    [SerializeField]
    UnityEngine.UI.Image HandleAreaImage;
    [SerializeField]
    GameObject SliderNode;
    [SerializeField]
    UnityEngine.UI.Image SwitchImage;
    [SerializeField]
    GameObject StartPanelNode;
    [SerializeField]
    UnityEngine.UI.Button StartButton;
    [SerializeField]
    UnityEngine.UI.Button SettingButton;
    [SerializeField]
    GameObject SetPanelPerfabs;
    SettingPanel setting;
    #endregion

    float areaWidth;//全畫面寬度
    float planeDtl;//飛機差距
    float HandleAreaTargetPos;
    float PlaneImageTargetPos;
    void Awake()
    {
        SwitchImage.gameObject.SetActive(false);
        StartPanelNode.SetActive(false);
        // These are static GameManager events, so OnDestroy removes both handlers to stop
        // callbacks reaching a destroyed controller.
        GameManager.GameInitNumAction += SetInitArea;
        GameManager.GameInitReadyAction += InitComplete;
        StartButton.onClick.AddListener(OnStartGame);
        SettingButton.onClick.AddListener(OnSettingPanel);

    }

    void Start()
    {
        planeDtl = 5f;
        areaWidth = HandleAreaImage.rectTransform.rect.width;
        // The handle area starts shifted one full width to the left, and the plane starts 5 units
        // left of the handle's centre line. SetInitArea keeps that same offset.
        HandleAreaImage.transform.localPosition = new Vector3(-areaWidth, 0, 0);
        PlaneImage.transform.localPosition = new Vector3(-areaWidth / 2 - planeDtl, 0, 0);
    }

    private void OnDestroy()
    {
        GameManager.GameInitNumAction -= SetInitArea;
        GameManager.GameInitReadyAction -= InitComplete;
    }
    // Update is called once per frame
    void Update()
    {
    }
    private void SetInitArea(int readyNum, int allCount)
    {
        // For example, with areaWidth 800 and 3 of 4 items ready, percent is 0.75 and width is
        // 600. The handle then targets -200 and the plane targets 600 - 400 - 5 = 195.
        float percent = readyNum / (float)allCount;
        float width = percent * areaWidth;
        HandleAreaTargetPos = width - areaWidth;
        PlaneImageTargetPos = width - areaWidth / 2 - planeDtl;
        HandleAreaImage.transform.DOLocalMoveX(HandleAreaTargetPos, 0.3f).SetEase(Ease.Linear);
        PlaneImage.transform.DOLocalMoveX(PlaneImageTargetPos, 0.3f).SetEase(Ease.Linear);
    }
    private void InitComplete()
    {
        SliderNode.SetActive(false);
        StartPanelNode.SetActive(true);
    }

    private void LoadMainUi()
    {
        SwitchImage.gameObject.SetActive(true);
        // Alpha is reset to 0 so the 0.3 s fade always starts from clear. The scene load waits for
        // the fade to complete.
        SwitchImage.color = new Color(1, 1, 1, 0);
        SwitchImage.DOFade(1, 0.3f).SetEase(Ease.OutCubic).OnComplete(() =>
        {
            GameManager.Scene.LoadAvgScene(AVGID.GameStart, SceneName.MainUI);
        });
    }
    private void OnStartGame()
    {
        StartPanelNode.SetActive(false);
        LoadMainUi();
    }

    private void OnSettingPanel()
    {
        // The settings panel is created under the HUD canvas on first use and reused after that.
        if (setting == null)
            setting = Instantiate(SetPanelPerfabs, HUDCanvas.transform).GetComponentInChildren<SettingPanel>();
        setting.SetActive(true);
    }

}
/// <summary>
/// StartUp initializes the anti-addiction library with onAntiAddictionHandler as its callback and
/// then asks for the current state. Application pause maps to onStop, and resume maps to onResume.
/// </summary>
public class TapsdkManager : MonoBehaviour
{
    public void StartUp()
    {
        AntiAddiction.StandAlone.AntiAddiction.init(onAntiAddictionHandler);//初始化防沉迷
        AntiAddiction.StandAlone.AntiAddiction.checkState();
    }
    private void onLicenseSuccess()
    {
    }
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            AntiAddiction.StandAlone.AntiAddiction.onStop();//调用 onStop，表示游戏界面已退出
            return;
        }
        //调用 onResume，表示游戏界面已恢复
        AntiAddiction.StandAlone.AntiAddiction.onResume();
    }
    public void onAntiAddictionHandler(int resultCode, string msg)
    {
        switch (resultCode)
        {
            #region 防沉迷回调
            case 1030:
                {
                    break;
                }
            case 1040:
                {
                    break;
                }
            #endregion
        }
    }
}
/// <summary>
/// Tallies destroyed elements, score and coins for one run. StartUp hooks ClearTongji to every
/// main-scene load, whether first load or reload, so each run starts from zero.
/// </summary>
public class Tongji : MonoBehaviour,IGameInterface
{
    //飛機與關卡累計
    public Dictionary<int, int> DestroyedPlane;
    public Dictionary<int, int> DestroyedBuilding;
    //實際數值
    int Score;
    int Coins;
    //飛機計算
    int PlaneScore;
    //地景計算
    int BuidlingScore;
    public bool isNewRecord;
    public ManagerStatus Status { get; private set; }
    public void StartUp()
    {
        DestroyedPlane = new Dictionary<int, int>();
        DestroyedBuilding = new Dictionary<int, int>();
        GameManager.Scene.LoadMainSceneAction += ClearTongji;
        Status = ManagerStatus.Started;
    }

    public void UpdateData()
    {

    }
    public void ClearTongji(bool firstLoadMainUI)
    {
            DestroyedPlane.Clear();
            DestroyedBuilding.Clear();
            Score = 0;
            Coins = 0;
            PlaneScore = 0;
            BuidlingScore = 0;
            isNewRecord = false;
    }

    public int GetDestoryNum(int _elementID)
    {
        // -1 means the id was not destroyed in this run. If an id sits in both dictionaries, the
        // building count wins because it is checked second.
        int count = -1;
        if (DestroyedPlane.ContainsKey(_elementID))
        {
            count = DestroyedPlane[_elementID];
        }
        if (DestroyedBuilding.ContainsKey(_elementID))
        {
            count = DestroyedBuilding[_elementID];
        }
        return count;
    }

    public void AddDestroyedPlane(int _nType)
    {
        // Every type is counted. Only the types listed in the switch add score, and any other id
        // is counted but scores nothing.
        if (!DestroyedPlane.ContainsKey(_nType))
        {
            DestroyedPlane.Add(_nType, 1);
        }
        else {
            DestroyedPlane[_nType]++;
        }

        switch (_nType)
        {
            case (int)ElementID.NormalPlane:
                Score += ElementScore.NormalPlane;
                PlaneScore += ElementScore.NormalPlane;
                break;
            case (int)ElementID.ShenFengPlane:
                Score += ElementScore.ShenFengPlane;
                PlaneScore += ElementScore.ShenFengPlane;
                break;
        }

    }
    public void AddDestroyedBuilding(int _nType)
    {
        if (!DestroyedBuilding.ContainsKey(_nType))
        {
            DestroyedBuilding.Add(_nType, 1);
        }
        else {
            DestroyedBuilding[_nType]++;
        }

        switch (_nType)
        {
            case (int)ElementID.House:
                Score += ElementScore.House;
                BuidlingScore += ElementScore.House;
                break;

            case (int)ElementID.Factory:
                Score += ElementScore.Factory;
                BuidlingScore += ElementScore.Factory;
                break;

            case (int)ElementID.MilitarBase:
                Score += ElementScore.MilitarBase;
                BuidlingScore += ElementScore.MilitarBase;
                break;

            case (int)ElementID.FlakCannon:
                Score += ElementScore.FlakCannon;
                BuidlingScore += ElementScore.FlakCannon;
                break;
            case (int)ElementID.Jinja:
                Score += ElementScore.Jinja;
                BuidlingScore += ElementScore.Jinja;
                break;
            case (int)ElementID.RadarStation:
                Score += ElementScore.RadarStation;
                BuidlingScore += ElementScore.RadarStation;
                break;
            case (int)ElementID.ImperialPalace:
                Score += ElementScore.ImperialPalace;
                BuidlingScore += ElementScore.ImperialPalace;
                break;
            case (int)ElementID.Hospital:
                Score += ElementScore.Hospital;
                BuidlingScore += ElementScore.Hospital;
                break;
            case (int)ElementID.Ship:
                Score += ElementScore.Ship;
                BuidlingScore += ElementScore.Ship;
                break;
            case (int)ElementID.WarShip:
                Score += ElementScore.WarShip;
                BuidlingScore += ElementScore.WarShip;
                break;
            case (int)ElementID.OilTank:
                Score += ElementScore.OilTank;
                BuidlingScore += ElementScore.OilTank;
                break;
        }
    }

    public void SetResultToRecord(bool isSuccess)
    {
        // SetCoins adds Score/100 using integer division to whatever SetGameTime already added.
        // For example, Score 1250 gives 12 coins. For time coins to be paid, SetGameTime has to
        // run before this method.
        SetCoins();
        Record thisRecord = new Record();
        thisRecord.Score = Score;
        thisRecord.Time = DateTime.Now;
        var records = GameManager.Record.PlayerRecord.Records;
        if (records.Count != 0)
        {
            // The best score is taken from whichever record the collection enumerates first. With
            // no records, any result counts as new.
            var enumeratorMax = records.GetEnumerator();
            enumeratorMax.MoveNext();
            isNewRecord = Score > enumeratorMax.Current.Score;
        }
        else
            isNewRecord = true;
        // A failed run still pays out its coins but adds no record and never counts as a new
        // record.
        if (!isSuccess)
        {
            isNewRecord = false;
            GameManager.Record.ChangeCoins(Coins);
            return;
        }
        GameManager.Record.AddRecord(thisRecord);
        GameManager.Record.ChangeCoins(Coins);
    }
    private void SetCoins()
    {
        Coins += Math.Max(Score / 100, 0);
    }
    public int GetScoreResult()
    {
        return Score;
    }
    public int GetCoinsResult()
    {
        return Coins;
    }

    public void SetGameTime(float _time)
    {
        if (_time < 30)
        {
            Coins += 2;//保底
            return;
        }
        // Under 30 s the run gives a flat 2 coins. Otherwise the int cast truncates: 40 s gives 30
        // - 20 = 10, and 30 s gives 2.5, which becomes 2.
        Coins += (int)(_time * 0.75f - 20);
    }
}
