/*
 * Gives one map object (BK, component, building, enemy or player) a Unit from UnitFactory and a
 * set of State objects that it updates each LateUpdate. Initial builds one State of each kind into
 * StateList. AddState copies matching ones into UpdatingStates and calls OnEnterState, while
 * RemoveState and ClearState undo that through OnExitState. Pause and revive events toggle
 * IsRunning, which freezes state updates. Public methods such as LaunchIt, Reset, beginCrash,
 * TurnRed, CreateFire and Rotatee start effects and coroutines on top of this.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MapElement : MonoBehaviour
{
    [SerializeField]
    private int ConfigID;

    [SerializeField]
    protected GameObject UnitBullet;

    public Sprite Ruin;

    /// <summary>
    /// Flipped by both the pause and revive events; while false, LateUpdate skips every state
    /// update.
    /// </summary>
    private bool IsRunning = true;

    public int BKIdx;

    [HideInInspector]
    public Unit ThisUnit;

    /// <summary>
    /// Holds one instance of each State kind built in Initial; AddState picks from this pool.
    /// </summary>
    protected List<State> StateList;

    /// <summary>
    /// States that are updated in LateUpdate, in the order they were added.
    /// </summary>
    protected List<State> UpdatingStates;

    public Bullet UnitBulletData;

    /// <summary>
    /// Set each LateUpdate from IsInView. Triggers on this element and RotateGun both ignore it
    /// while this is false.
    /// </summary>
    [HideInInspector]
    public bool IsVisble = false;

    public Animator Animatorr;

    public Vector2Int ImageSize;

    public Vector2Int TrueArea;

    [SerializeField]
    public GameObject BoomParticles;

    public GameObject AntiAirBomb;

    /// <summary>
    /// Written by a child RotateGun; it is null when nothing is in range.
    /// </summary>
    public MapElement RotateTarget
    {
        get;
        set;
    }

    public GameObject playerRotateBullet;

    private RotateGun rotateGun;

    public RotateGun RotateGun
    {
        get { return rotateGun; }
        protected set { rotateGun = value; }
    }

    public GameObject Anti_AirBullet;

    /// <summary>
    /// Filled through SetMicroCollider; Initial replaces any list that was set before Awake.
    /// </summary>
    public List<GameObject> MicroColliders;


    private void Awake()
    {
        Initial();
    }

    // Start is called before the first frame update
    void Start()
    {
        if(gameObject.tag == "Fire")
        {
            float fire = Random.Range(.1f, .5f);
            transform.localScale = new Vector3(fire, fire, 1);
        }
    }

    protected Unit GetNewUnit()
    {
        return UnitFactory.GetInstance().GetUnit(ConfigID);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 初始化可以依照下面的方式去new一個State物件，並放到下面那個List裡面
    /// 在Update裡面就會執行裡面的行為
    /// 當然State物件的定義要先寫好
    /// 如果說要收State的訊息執行特定行為
    /// 例如拖曳地圖元素的時候一定需要收到滑鼠的訊息
    /// 可以另外定義一個list去存放UpdateingStateList裡面的物件，以便檢索
    /// 那如果State的行為有變動，例如飛機要爆炸，需要增加State(State.StateType.Destroyed)
    /// 並把飛行的state(State.StateType.Destroyed)移除掉
    /// </summary>
    public virtual void Initial()
    {
        // Subscribed here and removed in OnDestroy. Both events run the same toggle, so a pause
        // followed by a revive returns IsRunning to true.
        StageManager.OnPause += MapElementOnPause;
        StageManager.OnRevive += MapElementOnPause;

        Animatorr = GetComponent<Animator>();

        ThisUnit = UnitFactory.GetInstance().GetUnit(ConfigID);

        UnitBulletData = StageManager.GetInstance().GetBullet(ThisUnit.Bullet); 

        // The map scroll speed is added once here, so a unit speed of 3 with base 2 runs at 5.
        ThisUnit.Speed = ThisUnit.Speed + AboutStage.MapElementBaseSpeed;

        StateList = new List<State>();

        RunningState _Running = new RunningState(gameObject);
        FireState _Fire = new FireState(gameObject);
        ThrowState _Throw = new ThrowState(gameObject);
        HurtState _Hurt = new HurtState(gameObject);
        DestroyedState _Destroyed = new DestroyedState(gameObject);
        RotateFireState _RoatateFireState = new RotateFireState(gameObject);


        StateList.Add(_Running);
        StateList.Add(_Fire);
        StateList.Add(_Throw);
        StateList.Add(_Hurt);
        StateList.Add(_Destroyed);
        StateList.Add(_RoatateFireState);

        UpdatingStates = new List<State>();

        //是否在渲染範圍內
        IsVisble = false;

        MicroColliders = new List<GameObject>();

        //Init
        if (ThisUnit.Type == UnitType.UnitType_BK || ThisUnit.Type == UnitType.UnitType_Component)
        {
            AddState(State.StateType.Running);
        }

        // A child RotateGun adds the rotate-fire state from the start, and LaunchIt allows for
        // that one state.
        if (GetComponentInChildren<RotateGun>() != null)
        {
            RotateGun = GetComponentInChildren<RotateGun>();

            AddState(State.StateType.RotateFire);
        }
    }

    private void LateUpdate()
    {
        if (!IsRunning)
        {
            return;
        }

        if(StageManager.GetInstance()._StageState != StageState.OnRunning)
        {
            return;
        }

        // The loop runs in add order and rereads Count, so a state added during this pass also
        // updates this frame.
        for (int i = 0; i < UpdatingStates.Count; ++i)
        {
            UpdatingStates[i].Update();
        }

        if(IsInView(transform.position))
        {
            IsVisble = true;
        }
        else
        {
            IsVisble = false;
        }
    }

    /// <summary>
    /// Starts every StateList entry of that type. UpdatingStates is not checked first, so adding a
    /// type twice makes it update twice per frame.
    /// </summary>
    public virtual void AddState(State.StateType _type)
    {
        for (int i = 0; i < StateList.Count; ++i)
        {
            if (StateList[i]._StateType == _type)
            {

                UpdatingStates.Add(StateList[i]);
                StateList[i].OnEnterState();
            }
        }
    }

    public void RemoveState(State.StateType _type)
    {
        // Scans from the end and removes only the last matching entry, calling OnExitState after
        // it has left the list.
        for (int i = UpdatingStates.Count - 1; i >= 0; --i)
        {
            if (UpdatingStates[i]._StateType == _type)
            {
                State result = UpdatingStates[i];
                UpdatingStates.RemoveAt(i);

                result.OnExitState();
                break;
            }
        }
    }

    public void ClearState()
    {
        // Exits states newest first, removing each one after its OnExitState call.
        for (int i = UpdatingStates.Count - 1; i >= 0; --i)
        {
            UpdatingStates[i].OnExitState();
            UpdatingStates.RemoveAt(i);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Off-screen elements ignore all contacts.
        if (!IsVisble)
        {
            return;
        }

        // Only enemies react. Touching the player reports it to the stage and starts the destroyed
        // state, while a player bomb only reports to the stage.
        switch (ThisUnit.Type)
        {
            case UnitType.UnitType_Enemy:
                switch (collision.gameObject.tag)
                {
                    case "Player":
                        StageManager.GetInstance().SendMsgToStage(StageMsg.MSG_PlayerGetHitByEnemyPlane, gameObject);
                        AddState(State.StateType.Destroyed);
                        break;
                    case "PlayerBomb":
                        StageManager.GetInstance().SendMsgToStage(StageMsg.MSG_EnemyPlaneGetHitByPlayerBomb, null);
                        break;
                    case "PlayerBullet":
                        break;
                }
                break;
        }
    }


    //判定是否在屏幕範圍
    public bool IsInView(Vector3 worldPos)
    {
        // Both tests must pass: the point must be in front of the camera and inside 0..1 on
        // viewport x and y. For example, viewport (0.5, 1.2) is above the screen and returns
        // false.
        Transform camTransform = Camera.main.transform;

        //轉成螢幕的X和Y
        Vector2 viewPos = Camera.main.WorldToViewportPoint(worldPos);

        //鏡頭指向z軸和地圖元素的朝向-正否同向
        Vector3 dir = (worldPos - camTransform.position).normalized;

        //點積後的值:
        //0 = 垂直
        //1 = 方向相同(重合)
        //-1 = 反方向(重合)
        float dot = Vector3.Dot(camTransform.forward, dir);

        //如果dot大於0
        //且viex的x點是大於等於0， <= 1
        //且viex的y點是大於等於0， <= 1
        //就可以判定在view內
        if (dot > 0 && viewPos.x >= 0 && viewPos.x <= 1 && viewPos.y >= 0 && viewPos.y <= 1)
        {
            return true;
        }

        return false;
    }

    #region 協程
    public void Reset(int _nType = 0)
    {
        //從上面重新跑
        //隨機消失
        ClearState();

        // HP is refilled before the move, so a reused element comes back at full health; any other
        // _nType only clears states and refills HP.
        ThisUnit.HP = ThisUnit.MaxHP;

        switch (_nType)
        {
            // Type 0 places it 3 to 8 units above the top border at a random x.
            case 0:
                float PosX = UnityEngine.Random.Range(StageManager.Border.leftBorder, StageManager.Border.rightBorder);

                transform.localPosition = new Vector3(PosX, StageManager.Border.topBorder + 3 + UnityEngine.Random.Range(0f, 5f), -5);
                break;
            // Type 1 puts it 1.5 units past a randomly chosen side, at a height between 7 and the
            // top border.
            case 1:
                float PosY = UnityEngine.Random.Range(7f, StageManager.Border.topBorder);

                if (UnityEngine.Random.Range(0 , 2) == 0)
                {
                    PosX = StageManager.Border.leftBorder - 1.5f;
                }
                else
                {
                    PosX = StageManager.Border.rightBorder + 1.5f;
                }

                transform.localPosition = new Vector3(PosX, PosY, -5);
                break;
            // Type 2 uses 1 unit past a side and a height kept 2 units inside the top and bottom
            // borders.
            case 2:
                PosY = UnityEngine.Random.Range(StageManager.Border.bottomBorder + 2, StageManager.Border.topBorder - 2);

                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    PosX = StageManager.Border.leftBorder -1;
                }
                else
                {
                    PosX = StageManager.Border.rightBorder +1;
                }
                
                transform.localPosition = new Vector3(PosX, PosY, -5);
                break;
        }
    }

    /// <summary>
    /// 敵機先發出預警，延遲後再發射
    /// </summary>
    public void LaunchIt()
    {
        if (ThisUnit.Type != UnitType.UnitType_Building && ThisUnit.Type != UnitType.UnitType_Enemy)
        {
            return;
        }

        // Skips launching if the element already has any state beyond a single RotateFire, so
        // repeated calls don't stack Running.
        if (UpdatingStates.Count > (ContainState(State.StateType.RotateFire) ? 1 : 0))
        {
            return;
        }

        // Enemies send a prewarning to the stage and start running a second later; buildings start
        // at once.
        if (ThisUnit.Type == UnitType.UnitType_Enemy)
        {
            StartCoroutine(YieldLaunch());
        }
        else
        {
            AddState(State.StateType.Running);
        }
    }

    private IEnumerator YieldLaunch()
    {
        StageManager.GetInstance().SendMsgToStage(StageMsg.MSG_PreWarnning, gameObject);
        yield return new WaitForSeconds(1f);
        AddState(State.StateType.Running);
    }

    public GameObject CreateObj(GameObject prefabs)
    {
        return Instantiate(prefabs);
    }

    public GameObject CreateObj(GameObject prefabs,Transform parentTransform)
    {
        return Instantiate(prefabs, parentTransform);
    }

    public void DestroyObj()
    {
        Destroy(gameObject);
    }

    #endregion

    private void MapElementOnPause()
    {
        // Toggles rather than sets, so pause and revive calls must alternate to keep IsRunning in
        // step.
        IsRunning = !IsRunning;
    }

    private void OnDestroy()
    {
        StageManager.OnPause -= MapElementOnPause;
        StageManager.OnRevive -= MapElementOnPause;
    }

    public bool ContainState(State.StateType type)
    {
        foreach (State s in UpdatingStates)
        {
            if (s._StateType == type)
            {
                return true;
            }
        }

        return false;
    }

    //目前飛機碰到障礙物的動作，冷卻時間也在這裡面
    IEnumerator Crashed()
    {
        // The collider is off during the 0.8 s wait, so the crashing element can't hit again
        // before it is moved.
        GetComponent<Collider2D>().enabled = false;
        StageManager.GetInstance().ShakeTheAss(2);
        yield return new WaitForSeconds(.8f);

        CreateParticle(transform.position);

        // Kamikaze and ZeroShi modes re-enter from a side; every other mode re-enters from above
        // the top.
        switch (ThisUnit._RunningMode)
        {
            case RunningMode.Kamikaze:
                Reset(1);
                break;
            case RunningMode.ZeroShi:
                Reset(1);
                break;
            default:
                Reset();
                break;
        }

        GameManager.Sound.PlaySound(SoundID.Sd_EnemyBoom);

        if (Animatorr != null)
        {
            Animatorr.SetBool("carsh", false);
        }

        GetComponent<Collider2D>().enabled = true;
        RemoveState(State.StateType.Destroyed);
    }

    public void beginCrash()
    {
        StartCoroutine(Crashed());
    }

    public void TurnRed()
    {
        Tween _Tweeen = GetComponent<SpriteRenderer>().DOColor(Color.red, .3f);

        _Tweeen.OnComplete( () =>
        {
            GetComponent<SpriteRenderer>().DOColor(Color.white, .3f);
        });
    }

    private IEnumerator DestoryBoomParticles(GameObject boomParticles)
    {
        yield return new WaitForSeconds(1f);
        Destroy(boomParticles);
    }

    public void CreateParticle(Vector3 pos)
    {
        // Only enemies spawn particles; this element's coroutine destroys the copy after 1 s.
        if(ThisUnit.Type != UnitType.UnitType_Enemy)
        {
            return;
        }

        GameObject BoomParicle = GameObject.Instantiate(BoomParticles, pos,
                               Quaternion.identity);

        StartCoroutine(DestoryBoomParticles(BoomParicle));
    }

    //转向动画
    public void Rotatee(float angle)
    {
        StartCoroutine(RotateTo(angle));
    }

    private IEnumerator RotateTo(float angle)
    {
        float curangle = 0;
        float lastAngle = 0;

        // Runs ten steps 0.1 s apart, each moving curangle halfway toward angle and turning the
        // gun by the change. For angle 90 the steps are 45, 22.5, 11.25 and so on, about 89.9 in
        // total, measured from where the gun already points.
        for (int i = 0; i < 10; ++i)
        {
            curangle = Mathf.Lerp(curangle, angle, .5f);
            RotateGun.gameObject.transform.Rotate(new Vector3(0, 0, curangle - lastAngle));
            lastAngle += curangle - lastAngle;
            yield return new WaitForSeconds(.1f);
        }
    }

    public void SetMicroCollider(GameObject _obj)
    {
        MicroColliders.Add(_obj);
    }

    //如果没有传gameobject，就以自己的坐标为中心点
    //如果有，就以传入的gameobject为中心点
    //然後本身的Z方向，不受影响
    //最後在周圍產生2～5個，FirePrefab
    public void CreateFire(GameObject obj = null)
    {
        Vector3 center = Vector3.zero;

        // The same random offset shifts the explosion centre off obj or this element by up to 0.5
        // on x and y.
        Vector3 ran = new Vector3(Random.Range(-.5f, .5f), Random.Range(-.5f, .5f), 0);

        if (obj == null)
        {
            center = gameObject.transform.position + ran;
        }
        else
        {
            center = obj.transform.position + ran;
        }

        //生成一個爆炸
        Instantiate(StageManager.GetInstance().BuildingBooooom, center, Quaternion.identity);

        //然後生成火焰
        int fireNum = Random.Range(2, 6);

        for(int i = 0; i < fireNum; ++i)
        {
            // Fires spread up to 0.75 sideways and 0.5 vertically from the centre, and z stays 0
            // from the first offset.
            ran.x = Random.Range(-.75f, .75f);
            ran.y = Random.Range(-.5f, .5f);
            Instantiate(StageManager.GetInstance().FirePrefab, center + ran, Quaternion.identity);
        }
    }
}
