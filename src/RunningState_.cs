/*
 * Moves map elements each frame according to a RunningMode read from the owner's unit data,
 * dispatching Update to one movement routine per mode. OnEnterState prepares per-entry data: a
 * speed, the player's position fields, and for some modes a starting rotation toward the player or
 * across the screen. The speed is zero for the Player tag and the unit speed plus up to ±1 at
 * random for enemies. Most non-player routines move along the owner's local down axis. At set
 * positions they reset or destroy the element, add a Firing state or message the stage. DirType is
 * reused by each mode as its own direction or phase code.
 */
using UnityEngine;
using DG.Tweening;

public enum RunningMode
{
    //玩家的飞机移动方式
    Player,
    //普通敌机 直线向前
    Enemy,

    //建筑
    Building,

    //背景组件 
    Component,

    //战斗机 俯冲到玩家旁边 
    FightPlane,

    //能向前运动，向后
    Back,

    //玩家子弹
    Bullet,

    //直线追踪玩家
    Kamikaze,
    //从左右两边出现的直接追踪敌人的飞机 
    ZeroShi,
    //背景
    BK
}
public class RunningState : State
{
    #region
    public RunningMode runningMode;
    Transform MoveTransform;
    float Speed;
    Vector2 startPos;
    Vector3 handWorldPos;
    Vector3 posDirection;
    Vector3 airplanePos;
    Vector3 originAirPlanePos;
    float playerCurrentSpeed;
    PlayerUpdator Player;
    float time = 0;
    float targetTime = 0.05f;
    ScreenBorder border;
    /// <summary>
    /// Kamikaze uses a two-digit code: the tens digit is 1 if the player is to the right, else 2,
    /// and the units digit is 1 if the player is below, else 2. ZeroShi uses 1 for a left spawn and
    /// 2 for a right spawn. Back, BK and FightPlane use it as a phase flag.
    /// </summary>
    int DirType;
    /// <summary>
    /// Computed once at construction from half the sprite's height below the bottom border, so the
    /// owner must have a SpriteRenderer.
    /// </summary>
    float BorderY;
    MapElement _mapElement;
    /// <summary>
    /// Makes the Firing state be added at most once per entry into this state; OnEnterState clears
    /// it.
    /// </summary>
    bool testFire = false;
    #endregion

    public RunningState(GameObject _stateOwner) : base(_stateOwner)
    {
        _StateType = StateType.Running;
        border = StageManager.Border;
        MoveTransform = _stateOwner.transform;
        AnimationName = "Running";
        runningMode = _stateOwner.GetComponent<MapElement>().ThisUnit._RunningMode;
        BorderY = StageManager.Border.bottomBorder - MoveTransform.gameObject.GetComponent<SpriteRenderer>().bounds.extents.y;
        _mapElement = StateOwner.GetComponent<MapElement>();
    }

    public override void OnEnterState()
    {
        base.OnEnterState();
        testFire = false;
        switch (StateOwner.tag)
        {
            // The tag, not the unit type, decides the player setup. The unit-type Player case
            // below reads Player, so a Player-type unit must also carry the Player tag.
            case "Player":
                Player = StateOwner.GetComponent<PlayerUpdator>();
                Speed = 0;
                playerCurrentSpeed = 0;
                break;
            default:
                // Enemy speed varies by up to 1 either way; for example, unit speed 3 gives 2 to
                // 4.
                Speed = StateOwner.GetComponent<MapElement>().ThisUnit.Speed + 
                    ((StateOwner.GetComponent<MapElement>().ThisUnit.Type == UnitType.UnitType_Enemy)?Random.Range(-1f,1f):0);
                break;
        }

        switch (StateOwner.GetComponent<MapElement>().ThisUnit.Type)
        {
            case UnitType.UnitType_Player:
                startPos = Player.StartPos;
                handWorldPos = Player.HandWorldPos;
                posDirection = Player.PosDirection;
                airplanePos = Player.AirplanePos;
                originAirPlanePos = airplanePos;
                break;
            default:
                break;
        }

        switch (runningMode)
        {
            case RunningMode.FightPlane:
                AnimatorController.SetBool("CeFlying", false);
                Vector3 dirPos = StageManager.GetInstance().Player.gameObject.transform.position - StateOwner.transform.position;
                dirPos.z = 0;
                // For example, with the player down and to the right, x > 0 gives 10 and y < 0
                // adds 1, giving 11. A tens digit of 1 negates the angle so the rotation turns
                // toward the right side, and +180 points the local down axis, which the movement
                // follows, at the player.
                DirType =  (dirPos.x > 0 ? 1 : 2) *10;
                DirType += (dirPos.y < 0 ?1 : 2);
                float angl = Vector3.Angle(Vector3.up, dirPos);
                angl = (DirType / 10 == 1 ? -angl : angl);
                StateOwner.transform.rotation = Quaternion.Euler(new Vector3(0,0,angl+180));
                handWorldPos = StateOwner.transform.position;
                // Cleared so FightPlaneMove starts in its approach phase.
                DirType = 0;
                break;
            case RunningMode.Kamikaze:

                // A random horizontal offset of up to 1 unit spreads the aim point. Unlike
                // FightPlane, DirType is kept, because KamikazeMode uses its digits to choose the
                // exit borders.
                Vector3 _dirPos = StageManager.GetInstance().Player.gameObject.transform.position - StateOwner.transform.position +
                    new Vector3(Random.Range(-1f,1f),0,0);
                _dirPos.z = 0;
                DirType = (_dirPos.x > 0 ? 1 : 2) * 10;
                DirType += (_dirPos.y < 0 ? 1 : 2);
                float _angl = Vector3.Angle(Vector3.up, _dirPos);
                _angl = (DirType / 10 == 1 ? -_angl : _angl);
                StateOwner.transform.rotation = Quaternion.Euler(new Vector3(0, 0, _angl + 180));
                break;
            case RunningMode.ZeroShi:
                // An angle of 80 to 90 points the local down axis sideways, tilted up by 0 to 10
                // degrees. For example, from x < 0 with angle 85 the Z rotation is 95, and the
                // plane travels right and slightly upward.
                float angle = Random.Range(80f, 90f);
                if(StateOwner.transform.position.x < 0)
                {
                    StateOwner.transform.rotation = Quaternion.Euler(new Vector3(0, 0,-angle+180));
                    DirType = 1;
                }
                else
                {
                    StateOwner.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle+180));
                    DirType = 2;
                }
                break;
            case RunningMode.Back:
                // Back starts in its approach phase.
                DirType = 1;
                break;
            default:
                break;
        }
    }

    public override void Update()
    {
        base.Update();
        switch (runningMode)
        {
            case RunningMode.Building:
                BuildingMoving();
                break;
            case RunningMode.Enemy:
                EnemyMoving();
                break;
            case RunningMode.BK:
                BKMoving();
                break;
            case RunningMode.Player:
                PlayerMoving();
                break;
            case RunningMode.Kamikaze:
                KamikazeMode();
                break;
            case RunningMode.ZeroShi:
                ZeroShiPlane();
                break;
            case RunningMode.Back:
                ComeAndBack_Cool();
                break;
            case RunningMode.FightPlane:
                FightPlaneMove();
                break;
            case RunningMode.Component:
                ComponentMoving();
                break;
        }
    }

    void BKMoving()
    {
        // Once below BorderY, the element is moved up to local y 26.8 and given the Destroyed
        // state. For the piece with BKIdx 3, passing local y 15 sends StopFiring once, guarded by
        // DirType. Passing y 2 removes this running state, which ends its movement, and sends the
        // end-of-map message.
        MoveTransform.Translate(Vector2.down * Time.deltaTime * Speed);
        if(MoveTransform.localPosition.y < BorderY)
        {
            MoveTransform.localPosition = new Vector3(MoveTransform.localPosition.x, 26.8f, MoveTransform.localPosition.z);
            _mapElement.AddState(StateType.Destroyed);
        }
        else if(_mapElement.BKIdx == 3 && MoveTransform.localPosition.y < 2)
        {
            _mapElement.RemoveState(_StateType);
            StageManager.GetInstance().SendMsgToStage(StageMsg.MSG_EndOfTheMap, null);
        }
        else if(_mapElement.BKIdx == 3 && MoveTransform.localPosition.y < 15 && DirType == 0)
        {
            StageManager.GetInstance().SendMsgToStage(StageMsg.MSG_StopFiring, null);
            DirType = 1;
        }
    }

    private void EnemyMoving()
    {
        MoveTransform.Translate(Vector2.down * Time.deltaTime * Speed);
        // The threshold, 1 to 2 units below the top border, is rolled again every frame until
        // firing starts.
        if (!testFire&& MoveTransform.position.y < StageManager.Border.topBorder- Random.Range(1f, 2f))
        {
            StateOwner.GetComponent<MapElement>().AddState(StateType.Firing);
            testFire = true;
        }

        if (MoveTransform.position.y < StageManager.Border.bottomBorder- 1f)
        {
            StateOwner.GetComponent<MapElement>().Reset(0);
        }
    }
    void BuildingMoving()
    {
        MoveTransform.Translate(Vector2.down * Time.deltaTime * Speed);
        if (MoveTransform.localPosition.y < BorderY)
        {
            StateOwner.GetComponent<MapElement>().DestroyObj();
        }
    }

    void PlayerMoving()
    {
        float accelerate = 3;
        // Tilting accelerates at 3 units per second squared; Normal eases the speed toward 0 by 3
        // percent per frame. For example, holding right for 1 second from rest reaches speed 3 and
        // moves about 1.5 units.
        switch (Player.BodyTilt)
        {
            case PlayerTilt.Normal:
                playerCurrentSpeed = Mathf.Lerp(playerCurrentSpeed, 0, 0.03f);
                break;
            case PlayerTilt.Left:
                playerCurrentSpeed -= accelerate * Time.deltaTime;
                break;
            case PlayerTilt.Right:
                playerCurrentSpeed += accelerate * Time.deltaTime;
                break;
        }
        // Speed is clamped to the range -8 to 8.
        playerCurrentSpeed = Mathf.Max(playerCurrentSpeed, -8);
        playerCurrentSpeed = Mathf.Min(playerCurrentSpeed, 8);
        MoveTransform.position = new Vector3
            (MoveTransform.position.x + playerCurrentSpeed * Time.deltaTime,
            MoveTransform.position.y,
            MoveTransform.position.z);
        #region 边界判断

        // Each border hit clamps the position, stops the drift and refreshes airplanePos and
        // posDirection.
        if (MoveTransform.position.x <= border.leftBorder)
        {
            MoveTransform.position = new Vector3(border.leftBorder, MoveTransform.position.y, MoveTransform.position.z);
            playerCurrentSpeed = 0;
            FreshAirPlanePos();
        }

        if (MoveTransform.position.x >= border.rightBorder)
        {
            playerCurrentSpeed = 0;
            MoveTransform.position = new Vector3(border.rightBorder, MoveTransform.position.y, MoveTransform.position.z);
            FreshAirPlanePos();
        }
        if (MoveTransform.position.y <= border.bottomBorder)
        {
            playerCurrentSpeed = 0;
            MoveTransform.position = new Vector3(MoveTransform.position.x, border.bottomBorder, MoveTransform.position.z);
            FreshAirPlanePos();
        }
        if (MoveTransform.position.y >= border.topBorder)
        {
            playerCurrentSpeed = 0;
            MoveTransform.position = new Vector3(MoveTransform.position.x, border.topBorder, MoveTransform.position.z);
            FreshAirPlanePos();
        }
        #endregion
    }

    void FreshAirPlanePos()
    {
        airplanePos = MoveTransform.position;
        // posDirection is the offset from the clamped airplane position to handWorldPos.
        posDirection = handWorldPos-airplanePos;
    }

    void KamikazeMode()
    {
        MoveTransform.Translate(Vector2.down * Time.deltaTime * Speed);
        // Either axis can trigger the reset. For example, DirType 12 (player to the right and
        // above) resets when x passes right+2 or y passes top+2.
        switch (DirType /10)
        {
            case 1:
                if (MoveTransform.position.x > StageManager.Border.rightBorder + 2)
                {
                    StateOwner.GetComponent<MapElement>().Reset(1);
                }
                break;
            case 2:
                if (MoveTransform.position.x < StageManager.Border.leftBorder - 2)
                {
                    StateOwner.GetComponent<MapElement>().Reset(1);
                }
                break;
        }

        switch (DirType % 10)
        {
            case 1:
                if (MoveTransform.position.y < StageManager.Border.bottomBorder - 2)
                {
                    StateOwner.GetComponent<MapElement>().Reset(1);
                }
                break;
            case 2:
                if(MoveTransform.position.y > StageManager.Border.topBorder + 2)
                {
                    StateOwner.GetComponent<MapElement>().Reset(1);
                }
                break;
        }
    }

    void ZeroShiPlane()
    {
        MoveTransform.Translate(Vector2.down * Time.deltaTime * Speed);
        if (!testFire)
        {
            StateOwner.GetComponent<MapElement>().AddState(StateType.Firing);
            testFire = true;
        }
        // The plane resets 1.5 units beyond the side border it is flying toward.
        if (DirType == 1 && MoveTransform.position.x >= border.rightBorder+1.5f)
        {
            StateOwner.GetComponent<MapElement>().Reset(2);
        }
        else if(DirType == 2 && MoveTransform.position.x <= border.leftBorder - 1.5f)
        {
            StateOwner.GetComponent<MapElement>().Reset(2);
        }
    }


    void ComeAndBack_Cool()
    {
        MoveTransform.Translate(Vector2.down * Time.deltaTime * Speed);
        // Phase 1 descends until 9 below the top border, then adds Firing and tweens to Z 180 over
        // 0.5 s. When the plane started at 0 this reverses its travel. Phase 2 restores rotation 0
        // and resets the plane once it is above the top border.
        if (MoveTransform.localPosition.y < StageManager.Border.topBorder - 9 && DirType == 1)
        {
            StateOwner.GetComponent<MapElement>().AddState(StateType.Firing);
            MoveTransform.DORotate(new Vector3(0, 0, 180), 0.5f, RotateMode.Fast).SetEase(Ease.Linear);
            DirType = 2;
        }
        else if (MoveTransform.localPosition.y > StageManager.Border.topBorder && DirType == 2)
        {
            StateOwner.transform.rotation = Quaternion.Euler(0,0,0);
            StateOwner.GetComponent<MapElement>().Reset(0);
        }
    }

    void FightPlaneMove()
    {
        // The phase timer only runs after the approach phase ends; OnExitState clears it.
        if (DirType != 0)
        {
            time += Time.deltaTime;
        }
        // Uses a fixed band of ±4.4 rather than the stage border. While outside it during
        // approach, the plane just keeps flying in.
        if (MoveTransform.position.x < -4.4 || MoveTransform.position.x > 4.4)
        {
            if (DirType == 0)
            {
                MoveTransform.Translate(Vector2.down * Time.deltaTime * Speed);
                return;
            }
        }

        // On arrival the plane starts firing and shakes for 1.5 s, which matches the wait before
        // it leaves.
        if (DirType == 0)
        {
            StateOwner.GetComponent<MapElement>().AddState(StateType.Firing);
            MoveTransform.DOShakePosition(1.5f, 0.5f, 1, 5, false);
            DirType = 1;
        }
        else if (time >= 1.5f && DirType == 1 && _mapElement.IsVisble)
        {
            AnimatorController.SetBool("CeFlying", true);
            MoveTransform.Translate(Vector2.up * Time.deltaTime * Speed);
            MoveTransform.DOLocalMoveY((MoveTransform.localPosition - 
                MoveTransform.right*0.5f).y,0.5f).SetEase(Ease.InCubic);
        }
        else if(DirType == 1 && !_mapElement.IsVisble)
        {
            _mapElement.Reset(2);
        }

    }

    public override void OnExitState()
    {
        base.OnExitState();
        time = 0;
    }

    private void ComponentMoving()
    {
        // Removed one unit below the bottom border in world space. Building instead compares local
        // position with BorderY.
        MoveTransform.Translate(Vector2.down * Time.deltaTime * Speed);
        if (MoveTransform.position.y < StageManager.Border.bottomBorder - 1)
        {
            _mapElement.DestroyObj();
        }
    }
}
