/*
 * Coordinates one stage as a singleton. It fixes the screen bounds, starts the map, UI and player
 * in that order, tracks the stage state, and serves as the hub through which those parts message
 * one another. Callers pass a StageMsg and an optional payload to SendMsgToStage. It then forwards
 * the message to the player, UI or map, changes the time scale or state, or records statistics.
 * Static events announce prepare, pause, revive and completion to subscribers such as
 * PlayerUpdator. Running time is counted only in OnRunning and handed to the statistics object
 * when the game ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

/// <summary>
/// 关卡协调者
/// </summary>
public class StageManager : MonoBehaviour
{
    [SerializeField]
    private List<Bullet> bullets;

    /// <summary>
    /// 地图管理器
    /// </summary>
    public MapGenerator Map;

    /// <summary>
    /// 玩家管理器
    /// </summary>
    public PlayerUpdator Player;

    /// <summary>
    /// UI管理器
    /// </summary>
    public UiUpdator UI;

    /// <summary>
    /// 数据统计
    /// </summary>
    private Tongji TJ;

    /// <summary>
    /// Instance
    /// </summary>
    private static StageManager _this;

    /// <summary>
    /// fTotalTime
    /// </summary>
    private float fTotalTime;

    /// <summary>
    /// 关卡状态
    /// </summary>
    public StageState _StageState;

    /// <summary>
    /// 默认的时间跳变
    /// </summary>
    private float normalTimeScale;

    /// <summary>
    /// 屏幕边框
    /// </summary>
    private static ScreenBorder _border;

    /// <summary>
    /// 其他层顺序
    /// </summary>
    private List<IStageUpdator> _updatorSequence;

    /// <summary>
    /// 爆炸Prefab
    /// </summary>
    public GameObject BuildingBooooom;

    public GameObject FirePrefab;

    public static event Action OnPrepare;

    public static event Action OnRunning;

    public static event Action OnPause;

    public static event Action OnRevive;

    public static event Action<bool> OnComplete;

    /// <summary>
    /// Returns the StageManager whose Awake ran most recently, or null before any has run.
    /// </summary>
    public static StageManager GetInstance()
    {
        return _this;
    }

    /// <summary>
    /// Static, so it holds the bounds from the last InitScreenBorder call, whichever instance made
    /// it.
    /// </summary>
    public static ScreenBorder Border
    {
        get { return _border; }
    }

    private void Awake()
    {
        // Set in Awake so that other components' Start code, including PlayerUpdator.StartUp, can
        // reach the instance.
        _this = this;

        Map = this.GetComponent<MapGenerator>();

        UI = this.GetComponent<UiUpdator>();

        InitScreenBorder();

        TJ = GameManager.TongJi;

        // Player is not looked up here and must be assigned in the Inspector. The list order is
        // the order in which Start calls StartUp.
        _updatorSequence = new List<IStageUpdator>()
        {
            Map,

            UI,

            Player
        };

        fTotalTime = 0;

        // Captured once, so ending bullet time restores the scale in effect when the stage loaded.
        normalTimeScale = Time.timeScale;

    }

    private void Start()
    {
        // Every updator is started before the state becomes OnPreparing and OnPrepare fires, so
        // handlers see parts that are already initialized.
        foreach (IStageUpdator _updator in _updatorSequence)
            _updator.StartUp();

        _StageState = StageState.OnPreparing;

        OnPrepare?.Invoke();

        GameManager.Sound.PlayMusic(MusicID.Msc_StageMusic);
    }

    private void Update()
    {
        if (_StageState == StageState.OnRunning)
            fTotalTime += Time.deltaTime;
    }

    /// <summary>
    /// 关卡消息传递
    /// </summary>
    /// <param name="_msg">消息</param>
    /// <param name="_obj">数据载体</param>
    public void SendMsgToStage(StageMsg _msg, object _obj = null)
    {
        // Each case forwards to one or more of Player, UI and Map, and unknown messages are
        // dropped. The casts assume the right payload type: a bool for bullet time, and a boxed
        // int for the destroyed-plane and destroyed-building counts.
        switch (_msg)
        {
            case StageMsg.MSG_BulletTime:
                {
                    FixTimeScale(_obj);
                    UI.SendMsgToUi(_msg, _obj);
                    break;
                }
            case StageMsg.MSG_PlayerGetFuckedByBullet:
                UI.SendMsgToUi(_msg);
                break;
            // Player goes first, so fuel is reduced before the UI reacts to the hit.
            case StageMsg.MSG_PlayerGetHitByEnemyPlane:
                {
                    Player.SendMsgToPlayer(_msg, _obj);

                    UI.SendMsgToUi(_msg);

                    break;
                }
            case StageMsg.MSG_PLAYERCONTROLLER_ONBEGINDRAG:
                {
                    Player.SendMsgToPlayer(_msg, _obj);
                    break;
                }
            case StageMsg.MSG_PLAYERCONTROLLER_ONDRAG:
                {
                    Player.SendMsgToPlayer(_msg, _obj);
                    break;
                }
            case StageMsg.MSG_PLAYERCONTROLLER_ONENDDRAG:
                {
                    Player.SendMsgToPlayer(_msg, _obj);
                    break;
                }
            case StageMsg.MSG_PLAYERCONTROLLER_ONPOINTERDOWN:
                {
                    Player.SendMsgToPlayer(_msg, _obj);
                    break;
                }
            case StageMsg.MSG_PLAYERCONTROLLER_ONPOINTERUP:
                {
                    Player.SendMsgToPlayer(_msg, _obj);
                    break;
                }

            case StageMsg.MSG_PLAYERCONTROLLER_SPEEDUP:
                {
                    Player.SendMsgToPlayer(_msg, _obj);
                    break;
                }

            case StageMsg.MSG_PLAYERCONTROLLER_SPEEDRESET:
                {
                    Player.SendMsgToPlayer(_msg);
                    break;
                }
            case StageMsg.MSG_PLAYERCHANGEFUEL:
                {
                    UI.SendMsgToUi(_msg, _obj);
                    break;
                }

            case StageMsg.MSG_Lose:
                {
                    UI.SendMsgToUi(_msg);
                    GameOver(false);
                    break;
                }
            case StageMsg.MSG_AIRPLANEBOOM:
                {
                    Player.SendMsgToPlayer(_msg);
                    break;
                }
            case StageMsg.MSG_FRESHBOOMNUM:
                {
                    UI.SendMsgToUi(_msg, _obj);
                    break;
                }
            case StageMsg.MSG_FRESHBOMBCD:
                {
                    UI.SendMsgToUi(_msg, _obj);
                    break;
                }
            case StageMsg.MSG_EnemyPlaneDestroyed:
                {
                    // The payload is cast straight to int and added to the statistics, then the
                    // score UI is told to refresh.
                    TJ.AddDestroyedPlane((int)_obj);
                    UI.SendMsgToUi(StageMsg.MSG_FRESHSCOREUI);

                    break;
                }
            case StageMsg.MSG_BuildingDestroyed:
                {
                    TJ.AddDestroyedBuilding((int)_obj);

                    UI.SendMsgToUi(StageMsg.MSG_FRESHSCOREUI);
                    break;
                }
            case StageMsg.MSG_EraseTheMap:
                Map.SendMsgToMap(StageMsg.MSG_EraseTheMap);
                break;
            case StageMsg.MSG_DialogEnter:
                {
                    UI.SendMsgToUi(StageMsg.MSG_DialogEnter);
                    break;
                }

            case StageMsg.MSG_PreWarnning:
                {
                    UI.SendMsgToUi(StageMsg.MSG_PreWarnning, _obj);
                    break;
                }
            case StageMsg.MSG_EndOfTheMap:
                {
                    // Setting OnComplete before the player's exit flight stops fuel drain and the
                    // player's state updates. The win follows when the flight tween finishes.
                    _StageState = StageState.OnComplete;
                    Player.SendMsgToPlayer(StageMsg.MSG_EndOfTheMap);
                    break;
                }

            case StageMsg.MSG_Win:
                {
                    UI.SendMsgToUi(_msg);
                    GameOver(true);

                    break;
                }

            case StageMsg.MSG_StopFiring:
                {
                    Player.SendMsgToPlayer(StageMsg.MSG_StopFiring);
                    Map.SendMsgToMap(StageMsg.MSG_StopFiring);
                    break;
                }
            // Goes through the pause toggle, which turns OnPause back into OnRunning.
            case StageMsg.MSG_ContinueGame:
                {
                    PauseGame();
                    break;
                }
            case StageMsg.MSG_BACKTOMAINUI:
                {
                    UI.SendMsgToUi(StageMsg.MSG_BACKTOMAINUI);
                    break;
                }
            case StageMsg.MSG_PlayerGetHitByAntiAir:
                {
                    UI.SendMsgToUi(_msg, _obj);
                    Player.SendMsgToPlayer(_msg, _obj);

                    break;
                }
            case StageMsg.MSG_ShowWarningDiglog:
                {
                    //障碍物提示
                    UI.SendMsgToUi(_msg);
                    break;
                }
            case StageMsg.MSG_PLAYERCHECKFIRESTATE:
                {
                    Player.SendMsgToPlayer(_msg, _obj);
                    break;
                }
        }
    }

    private void FixTimeScale(object b)
    {
        // Bullet time runs at a tenth of normal speed, and false restores the scale saved in
        // Awake.
        if ((bool)b)
            Time.timeScale = 0.1f;
        else
            Time.timeScale = normalTimeScale;

    }

    /// <summary>
    /// 初始化屏幕边框数据
    /// </summary>
    private void InitScreenBorder()
    {
        // The depth is the camera's distance to z = 0, so the viewport corners are projected onto
        // the z = 0 plane. For example, a camera at z -10 uses a depth of 10.
        Vector3 botLeft = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, Mathf.Abs(0 - Camera.main.transform.position.z)));
        Vector3 topRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Mathf.Abs(0 - Camera.main.transform.position.z)));
        _border.leftBorder = botLeft.x;
        _border.rightBorder = topRight.x;
        _border.topBorder = topRight.y;
        _border.bottomBorder = botLeft.y;
    }

    /// <summary>
    /// 通过ID获取子弹信息
    /// </summary>
    /// <param name="bulletID"></param>
    /// <returns></returns>
    public Bullet GetBullet(int bulletID)
    {
        // Out-of-range ids, including negative ones, return null rather than throwing.
        if (bulletID < 0 || bulletID >= bullets.Count) return null;
        return bullets[bulletID];
    }

    /// <summary>
    /// 游戏结束流程
    /// </summary>
    /// <param name="isSuccess">游戏是否胜利</param>
    private void GameOver(bool isSuccess)
    {
        // The state is set before OnComplete fires, so handlers already see the stage as finished.
        _StageState = StageState.OnComplete;
        OnComplete?.Invoke(isSuccess);

        TJ.SetGameTime(this.fTotalTime);
    }


    public void BackToMainUI()
    {
        GameManager.Scene.LoadMainScene(false);
    }

    public void PauseGame()
    {
        // A two-way toggle: OnRunning becomes OnPause, and any other state, such as OnPause or
        // OnPreparing, becomes OnRunning. OnPause fires in both directions.
        _StageState = _StageState == StageState.OnRunning ? StageState.OnPause :StageState.OnRunning;
        OnPause?.Invoke();
    }

    public void ReviveGame()
    {
        // The same toggle for revive. PlayerUpdator's first Destroyed request moves OnRunning to
        // OnRevive, and Revive's own call moves it back.
        _StageState = _StageState == StageState.OnRunning ? StageState.OnRevive : StageState.OnRunning;
        OnRevive?.Invoke();
    }

    /// <summary>
    /// 0 is the explosion shake, 1 (the default) the bullet-hit shake and 2 the firing shake; other
    /// values do nothing. The DOShakePosition arguments are duration, strength, vibrato and
    /// randomness.
    /// </summary>
    public void ShakeTheAss(int nType = 1)
    {
        switch (nType)
        {

            
            case 0:
                //爆炸震动
                Camera.main.transform.DOShakePosition(0.5f, 0.5f, 100, 100);
                break;
            case 1:
                //子弹碰撞
                Camera.main.transform.DOShakePosition(0.2f, 0.5f, 20, 100);
                break;
            case 2:
                //开火震动
                Camera.main.transform.DOShakePosition(0.1f, 0.2f, 20, 100);
                break;
        }

    }

}
