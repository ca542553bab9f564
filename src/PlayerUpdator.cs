/*
 * Drives the player's plane during a stage: it reacts to stage lifecycle events, drains fuel over
 * time, turns control and combat messages from StageManager into state changes, and handles death
 * with a single revive prompt. StartUp runs Initial to build the state list, refreshes the fuel
 * and bomb UI through StageManager, and enters Running. FixedUpdate ticks each state in
 * UpdatingStates while the stage runs and the plane is alive. Pointer messages store the touch and
 * plane positions that BeginDrag turns into an offset, and tilt messages set BodyTilt, which
 * drives the animator and the gun offset.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;


/// <summary>
/// 玩家信息
/// </summary>
public class PlayerUpdator :MapElement,IStageUpdator
{
    /// <summary>起始位置</summary>
    public Vector2 StartPos { get; private set; }

    /// <summary>手的世界空间位置</summary>
    public Vector3 HandWorldPos { get; private set; }

    /// <summary>位置方向</summary>
    public Vector3 PosDirection { get; private set; }

    /// <summary>飞机位置</summary>
    public Vector3 AirplanePos { get; private set; }

    /// <summary>玩家指针</summary>
    public PointerEventData PlayerPointer { get; private set; }

    /// <summary>
    /// 玩家炸弹
    /// </summary>
    public Boom playerBomb;

    /// <summary>机身倾斜状态</summary>
    private PlayerTilt bodyTilt;
    /// <summary>
    /// Setting the tilt writes Tilt 0, 1 or -1 to the animator for Normal, Left and Right, and
    /// moves the rotating gun's local x to 0, -0.1 or 0.1 at a fixed y of -0.213. Any other value
    /// only stores the field. Animatorr and RotateGun must already be set by Initial.
    /// </summary>
    public PlayerTilt BodyTilt
    {
        get
        { 
            return bodyTilt; 
        }
        set
        {
            bodyTilt = value;
            switch (bodyTilt)
            {
                case PlayerTilt.Normal:
                    Animatorr.SetInteger("Tilt", 0);
                    RotateGun.gameObject.transform.localPosition= new Vector3(0, -0.213f,0);
                    break;
                case PlayerTilt.Left:
                    Animatorr.SetInteger("Tilt", 1);
                    RotateGun.gameObject.transform.localPosition = new Vector3(-0.1f, -0.213f, 0);
                    break;
                case PlayerTilt.Right:
                    Animatorr.SetInteger("Tilt", -1);
                    RotateGun.gameObject.transform.localPosition = new Vector3(0.1f, -0.213f, 0);
                    break;
            }
        }
    }
    [SerializeField]
    private List<GameObject> CanonList;

    [SerializeField]
    private GameObject TargetMirror;

    [SerializeField]
    private UiUpdator uiUpdator;

    /// <summary>
    /// 游戏运行时间
    /// </summary>
    private float time=0;

    /// <summary>
    /// 持续扣除燃料
    /// </summary>
    private float c_time = 0;

    /// <summary>
    /// 单位时间
    /// </summary>
    private const float changeFuelTime = 1;

    /// <summary>
    /// 每次减的燃料量
    /// </summary>
    private float reduceFuel;

    /// <summary>
    /// 单位时间
    /// </summary>
    private const float checkFireTime = 0.5f;

    /// <summary>
    /// The StageManager events are static, so these handlers would outlive this object if OnDestroy
    /// did not remove them; that is why each += has a matching -=.
    /// </summary>
    private void Awake()
    {
        StageManager.OnPrepare += PlayerOnPrepare;

        StageManager.OnRunning += PlayerOnRunning;

        StageManager.OnPause += PlayerOnPause;

        StageManager.OnComplete += PlayerOnComplete;

    }

    private void OnDestroy()
    {
        StageManager.OnPrepare -= PlayerOnPrepare;

        StageManager.OnRunning -= PlayerOnRunning;

        StageManager.OnPause -= PlayerOnPause;

        StageManager.OnComplete -= PlayerOnComplete;
    }

    /// <summary>
    /// Initial must run first, because SetReduceFuel and both UI messages read ThisUnit, which
    /// Initial assigns.
    /// </summary>
    public void StartUp()
    {
        Initial();
        SetReduceFuel();
        StageManager.GetInstance().SendMsgToStage(StageMsg.MSG_PLAYERCHANGEFUEL, this.gameObject);
        StageManager.GetInstance().SendMsgToStage(StageMsg.MSG_FRESHBOOMNUM, ThisUnit.BombNum);
        AddState(State.StateType.Running);
    }
    private void Update()
    {
    }

    private void FixedUpdate()
    {
        // Fuel drains only while the stage is OnRunning, so pause, revive and completion all
        // freeze it.
        if (StageManager.GetInstance()._StageState != StageState.OnRunning || !playerLive)
            return;
        // Inside FixedUpdate, Time.deltaTime returns the fixed step. With a 0.02 s step, fuel
        // drops by reduceFuel about every 50 steps, and any time past one second is discarded when
        // time resets to 0.
        time += Time.deltaTime;
        if (time >= changeFuelTime)
        {
            if (playerLive)
            {
                // ChangeFuel's result becomes the alive flag. When it reports false, Destroyed is
                // added, which on the first death opens the revive prompt instead (see AddState).
                playerLive = ThisUnit.ChangeFuel(-reduceFuel);
                StageManager.GetInstance().SendMsgToStage(StageMsg.MSG_PLAYERCHANGEFUEL, this.gameObject);
                if (!playerLive)
                    AddState(State.StateType.Destroyed);
            }
            time = 0;
        }
        for (int i = 0; i < UpdatingStates.Count; i++)
            UpdatingStates[i].Update();
    }

    /// <summary>
    /// Handles messages that StageManager forwards, and the payload type depends on the message.
    /// Pointer and drag messages carry a PointerEventData, SPEEDUP and PLAYERCHECKFIRESTATE carry a
    /// bool, and the rest carry nothing. Unlisted messages are ignored.
    /// </summary>
    public void SendMsgToPlayer(StageMsg _msg, object _obj = null)
    {
        switch (_msg)
        {
            case StageMsg.MSG_PLAYERCONTROLLER_ONBEGINDRAG:
                {
                    BeginDrag(_obj);

                    break;
                }
            case StageMsg.MSG_PLAYERCONTROLLER_ONDRAG:
                {
                    Drag(_obj);

                    break;
                }
            case StageMsg.MSG_PLAYERCONTROLLER_ONENDDRAG:
                {
                    EndDrag(_obj);

                    break;
                }
            case StageMsg.MSG_PLAYERCONTROLLER_ONPOINTERDOWN:
                {
                    PointerDown(_obj);

                    break;
                }
            case StageMsg.MSG_PLAYERCONTROLLER_ONPOINTERUP:
                {
                    PointerUp(_obj);

                    break;
                }
            case StageMsg.MSG_PLAYERCONTROLLER_SPEEDUP:
                {
                    OnPlayerSpeedUp(_obj);
                    break;
                }

            case StageMsg.MSG_PLAYERCONTROLLER_SPEEDRESET:
                {
                    OnPlayerSpeedReSet();
                    break;
                }
            case StageMsg.MSG_PlayerGetHitByEnemyPlane:
                {
                    OnHitByEnemy(_obj);
                    break;
                }
            case StageMsg.MSG_PlayerGetHitByAntiAir:
                {
                    OnHitByAntiAir();
                    break;
                }
            case StageMsg.MSG_AIRPLANEBOOM:
                {
                    OnBombDroping();
                    break;
                }
            case StageMsg.MSG_EndOfTheMap:
                {
                    // Flies the plane two units above the top screen edge over two seconds with a
                    // back ease, then reports the win. StageManager has already set the stage to
                    // OnComplete, so fuel drain has stopped.
                    transform.DOLocalMoveY(StageManager.Border.topBorder + 2, 2).SetEase(Ease.InBack).OnComplete(() => { StageManager.GetInstance().SendMsgToStage(StageMsg.MSG_Win, null); });
                    break;
                }
            case StageMsg.MSG_StopFiring:
                {
                    RemoveState(State.StateType.Firing);
                    break;
                }

            case StageMsg.MSG_PLAYERCHECKFIRESTATE:
                {
                    SetFireState(_obj);
                    break;
                }
        }
    }

    private void OnPlayerSpeedUp(object dir)
    {

        // true tilts the plane right and false tilts it left.
        if ((bool)dir)
        {
            BodyTilt = PlayerTilt.Right;
        }
        else
        {
            BodyTilt = PlayerTilt.Left;
        }
    }

    /// <summary>
    /// ContainState is checked first because AddState adds the matching state again on every call,
    /// which would enter Firing twice.
    /// </summary>
    private void SetFireState(object value)
    {
        if ((bool)value)
        {
            if (!ContainState(State.StateType.Firing))
            {
                AddState(State.StateType.Firing);

            }
        }
        else
        {
            if (ContainState(State.StateType.Firing))
            {
                RemoveState(State.StateType.Firing);

            }
        }
    }

    private void OnPlayerSpeedReSet()
    {
        BodyTilt = PlayerTilt.Normal;
    }

    private void PointerDown(object eventData)
    {
        PlayerPointer = eventData as PointerEventData;

        StartPos = PlayerPointer.position;

        AirplanePos = this.gameObject.transform.position;

        // The z value is the plane's depth measured from the camera, so the screen point lands at
        // the plane's own depth. For example, a camera at z -10 and a plane at z 0 give a distance
        // of 10.
        HandWorldPos = Camera.main.ScreenToWorldPoint(new Vector3(StartPos.x, StartPos.y, AirplanePos.z - Camera.main.transform.position.z));
    }

    private void PointerUp(object eventData)
    {
        PlayerPointer = eventData as PointerEventData;
    }

    private void BeginDrag(object eventData)
    {
        PlayerPointer = eventData as PointerEventData;

        // The offset from plane to finger uses the values PointerDown stored, so PointerDown must
        // come before BeginDrag for the offset to match the current touch.
        PosDirection = HandWorldPos - AirplanePos;

        AddState(State.StateType.Running);
    }

    private void Drag(object eventData)
    {
        PlayerPointer = eventData as PointerEventData;
    }

    public void EndDrag(object eventData)
    {
        BodyTilt = PlayerTilt.Normal;
        PlayerPointer = eventData as PointerEventData;

        // Removes the Running state that StartUp and BeginDrag add.
        RemoveState(State.StateType.Running);

    }

    /// <summary>
    /// Enters each entry in StateList whose type matches: it appends the entry to UpdatingStates
    /// and calls OnEnterState, without checking for duplicates. The exception is the first
    /// Destroyed request on a player unit. That request flips isAskedRevive and calls ReviveGame,
    /// which moves the stage into OnRevive, so later Destroyed requests, including Revive(false),
    /// go through.
    /// </summary>
    public override void AddState(State.StateType _type)
    {
        foreach (var state in StateList)
        {
            if (state._StateType == _type)
            {
                if (!isAskedRevive && ThisUnit.Type == UnitType.UnitType_Player && _type == State.StateType.Destroyed)
                {
                    StageManager.GetInstance().ReviveGame();
                    isAskedRevive = !isAskedRevive;
                }
                else
                {
                    this.UpdatingStates.Add(state);
                    state.OnEnterState();
                }
            }
            else
                continue;
        }
    }


    /// <summary>
    /// Color2Wihte and Color2Yellow chain into each other with 0.3 s tweens while
    /// ThisUnit.InvincibleTime() is true, which makes the sprite flash after a revive. Once it
    /// returns false, the current tween finishes and the chain ends.
    /// </summary>
    private void Color2Wihte()
    {
        var color2white = GetComponent<SpriteRenderer>().DOColor(Color.white, 0.3f);
        if (ThisUnit.InvincibleTime())
            color2white.OnComplete(Color2Yellow);
    }

    private void Color2Yellow()
    {

        Color color2yel = new Color(1, 0.6509804f, 0.05882353f, 1);
        var color2yello = GetComponent<SpriteRenderer>().DOColor(color2yel, 0.3f);
        if (ThisUnit.InvincibleTime())
            color2yello.OnComplete(Color2Wihte);
    }

    bool playerLive = true;
    bool isAskedRevive = false;

    /// <summary>
    /// Answers the revive prompt. true restores full fuel and bombs, marks the plane alive, and
    /// stores the revive moment in milliseconds (ticks are 100 ns each, hence the division by
    /// 10000). It then refreshes the UI and starts the flashing. false enters Destroyed, which now
    /// passes because isAskedRevive is set. Either way, ReviveGame then switches the stage from
    /// OnRevive back to OnRunning.
    /// </summary>
    public void Revive(bool isRevive)
    {

        if (isRevive)
        {
            ResetPlayerInfo();

            playerLive = true;

            ThisUnit.reviveTime = System.DateTime.Now.Ticks / 10000;

            StageManager.GetInstance().SendMsgToStage(StageMsg.MSG_FRESHBOOMNUM, ThisUnit.BombNum);

            StageManager.GetInstance().SendMsgToStage(StageMsg.MSG_PLAYERCHANGEFUEL, this.gameObject);

            Color2Yellow();

        }
        else
            AddState(State.StateType.Destroyed);

        StageManager.GetInstance().ReviveGame();
    }
    /// <summary>
    /// 显示飞机
    /// </summary>
    private void PlayerOnPrepare()
    {
        // Slides the plane to local y -6 over three seconds.
        transform.DOLocalMoveY(-6, 3);
    }

    private void PlayerOnRunning()
    {

    }

    private void PlayerOnPause()
    {
    }

    private void PlayerOnComplete(bool isSuccess)
    {
        // Hides the aiming mirror child when the stage ends, if one exists.
        TargetMirror target = this.GetComponentInChildren<TargetMirror>();
        if (target != null)
            target.gameObject.SetActive(false);
    }

    /// <summary>
    /// Order matters here. ThisUnit is needed by ResetPlayerInfo and GetBullet, and UpdatingStates
    /// must exist before the RotateFire AddState call below. GetBullet returns null for an id
    /// outside the bullet list.
    /// </summary>
    public override void Initial()
    {
        ThisUnit = GameManager.Record.PlayerRecord.playerUnit;

        ResetPlayerInfo();

        Animatorr = GetComponent<Animator>();

        RotateTarget = null;

        RotateGun = GetComponentInChildren<RotateGun>();

        RotateGun.gameObject.SetActive(false);

        UnitBulletData = StageManager.GetInstance().GetBullet(ThisUnit.Bullet);

        RunningState runState = new RunningState(this.gameObject);

        FireState fireState = new FireState(this.gameObject);

        State throwState = new ThrowState(this.gameObject);

        State hurtState = new HurtState(this.gameObject);

        State destroyedState = new DestroyedState(this.gameObject);

        State rotateFire = new RotateFireState(this.gameObject);

        runState.runningMode = RunningMode.Player;

        fireState.fireMode = FireMode.Player;

        //为类本身添加状态列表
        StateList = new List<State>()
        {
            runState,

            fireState,

            throwState,

            hurtState,

            destroyedState,

            rotateFire
        };

        UpdatingStates = new List<State>();

        if (ThisUnit.TopCannon > 0)
        {
            RotateGun.gameObject.SetActive(true);
            AddState(State.StateType.RotateFire);
        }

        // Only the cannon at index CannonNum - 1 stays active. CannonNum 2 shows CanonList[1],
        // while 0 or a number past the end of the list hides them all.
        for (int i = 0; i < CanonList.Count; i++)
        {
            if (i == ThisUnit.CannonNum - 1)
                CanonList[i].SetActive(true);
            else
                CanonList[i].SetActive(false);
        }
        BodyTilt = PlayerTilt.Normal;
    }

    public void ResetPlayerInfo()
    {
        // Fuel capacity scales with the number of tanks; for example, 3 tanks gives three times
        // the proportion constant.
        ThisUnit.MaxFuel = ThisUnit.TankNum * AssembLingInfo.TankToFuelProportion;

        ThisUnit.Fuel = ThisUnit.MaxFuel;

        ThisUnit.BombNum = ThisUnit.MaxBombNum;
    }

    public void OnHitByEnemy(object enemyObject)
    {
        // Damage comes off the fuel. Only a hit that empties it refreshes the fuel UI and adds
        // Destroyed.
        if (!ThisUnit.ChangeFuel(-AboutStage.EnemyDamage))
        {
            StageManager.GetInstance().SendMsgToStage(StageMsg.MSG_PLAYERCHANGEFUEL, this.gameObject);
            AddState(State.StateType.Destroyed);

        }
    }

    private void OnHitByAntiAir()
    {
        if (!ThisUnit.ChangeFuel(-AboutStage.AntiAirDamage))
        {
            StageManager.GetInstance().SendMsgToStage(StageMsg.MSG_PLAYERCHANGEFUEL, this.gameObject);
            AddState(State.StateType.Destroyed);

        }
    }

    private void OnBombDroping()
    {
        // Allows at most one Throwing state at a time, and only while bombs remain.
        if (!ContainState(State.StateType.Throwing))
            if (ThisUnit.BombNum > 0)
                AddState(State.StateType.Throwing);
    }


    private void SetReduceFuel()
    {
        // Fuel drain per second is the logarithm, base 2.718, of the last plane's total burden
        // divided by ten. A burden of 100 gives ln 10, about 2.3 units per second.
        reduceFuel = Mathf.Log(GameManager.Shop.lastPlaneAllBurden/10, 2.718f);
    }

}
