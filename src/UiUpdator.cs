/*
 * Drives the stage HUD: it slides the top, left and control panels in and out, runs the 3-2-1
 * countdowns, shows dialog and warning pop-ups, and mirrors fuel, bombs, bomb cooldown and score.
 * Awake hooks it to the static stage-state events and the scene-load event, and OnDestroy removes
 * the same handlers. Other stage code pushes changes through SendMsgToUi, which routes each
 * StageMsg to a small handler and casts the payload to the type that handler expects. StartUp must
 * run before the HUD is shown, because it records the off-screen positions that SetHideHUD and the
 * dialogs move between. Leaving the stage goes through PlaySwitchAnimation, which fades a white
 * cover and then loads the next scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UiUpdator : MonoBehaviour, IStageUpdator
{
    [SerializeField] private GameObject TopUINode;//头部UI
    [SerializeField] private GameObject LeftUINode;//左部UI
    [SerializeField] private GameObject ControllerUINode;//下侧UI
    /// <summary>
    /// Off-screen local positions recorded in StartUp; SetHideHUD moves the three panels between
    /// these and the on-screen position Vector3.zero.
    /// </summary>
    private Vector3 topOriginPos;//头部原始位置
    private Vector3 leftOriginPos;//左部原始位置
    private Vector3 controllerOriginPos;//下侧UI原始位置
    /// <summary>
    /// Dialog endpoints: the hidden spot keeps the target's y but sits at x -540, and the shown
    /// spot is the target's own local position.
    /// </summary>
    private Vector3 PersonDiallogOriginPos;//对话框原始位置
    private Vector3 PersonDiallogDisplayPos;//对话框显示位置
    [SerializeField] private Transform DialogTargetTransform;
    [SerializeField] private GameObject DIALOG;//对话框
    [SerializeField] private PersonDialogg PERSONDIALOG;
    [SerializeField] private Image PreparedTime;//开始UI
    [SerializeField] private GameObject BombDropCDPanel;//投弹CD
    [SerializeField] private ETCJoystick eTCJoystick;
    [SerializeField] private Button BoomButton;//投弹按钮
    [SerializeField] private Text BombDropCDText;//投弹CD时间
    [SerializeField] private GameObject BombNumNode;//投弹数量
    [Header("油量"), SerializeField] private Image fuelImage;//剩余油量
    [SerializeField] private Transform fuelLanNode;//油量蓝节点
    [SerializeField] private Image fuelLanPerfabs;//油量蓝TU
    [SerializeField] private Sprite[] fuelSpriteList;//油量UI图集
    [SerializeField] private Text ScoreText;//得分
    [Header("白屏"), SerializeField] private GameObject PreWarning;//白屏
    [SerializeField] private Image SwitchImage;//转场UI
    /// <summary>
    /// Runtime copy of SwitchImage, created on demand by PlaySwitchAnimation; after the enter fade
    /// destroys it, Unity's null check makes the next call create a new one.
    /// </summary>
    private Image switchImage;
    /// <summary>
    /// Full width of the fuel bar, read once in StartUp and used to shift the bar in proportion to
    /// the fuel left.
    /// </summary>
    private float fuelWidth;
    private Image[] bombImageList;//炸弹数量
    [Header("canvas"), SerializeField] private Canvas HUDCanvas;
    private RectTransform canvasRect;
    [SerializeField] private Button LeftButton;//左UI
    [SerializeField] private Button RightButton;//右UI
    [Header("Pause"), SerializeField] private Button PauseButton;//暂停
    [SerializeField] private PausePanel pausePanel;//暂停面板
    /// <summary>
    /// Size of the HUD canvas rect; canvasRect is assigned in Awake, so these are valid only after
    /// Awake has run.
    /// </summary>
    public float CanvasWigth
    {
        get
        {
            return canvasRect.rect.width;
        }
    }
    public float CanvasHight
    {
        get
        {
            return canvasRect.rect.height;
        }
    }
    public Transform CanvasTransform
    {
        get
        {
            return HUDCanvas.transform;
        }
    }
    [SerializeField] private Image HurtImg;
    [SerializeField] private RevivePanel revivePanel;//复活UI
    /// <summary>
    /// Counts warning dialogs shown; it is reset only in Awake, so MSG_ShowWarningDiglog opens a
    /// dialog at most once for the lifetime of this component.
    /// </summary>
    private short warningTimes;
    #region Unity Callback
    private void Awake()
    {
        canvasRect = HUDCanvas.GetComponent<RectTransform>();

        // These events are reached through the type, so they keep a reference to this component;
        // OnDestroy removes each handler so they stop calling into a destroyed object.
        GameManager.Scene.LoadStageSceneAction += StageLoaded;
        StageManager.OnPrepare += UIOnPrepare;
        StageManager.OnRunning += UIOnRunning;
        StageManager.OnPause += UIOnPause;
        StageManager.OnComplete += UIOnComplete;
        StageManager.OnRevive += UIOnRevive;
        warningTimes = 0;
    }
    private void OnDestroy()
    {
        GameManager.Scene.LoadStageSceneAction -= StageLoaded;
        StageManager.OnPrepare -= UIOnPrepare;
        StageManager.OnRunning -= UIOnRunning;
        StageManager.OnPause -= UIOnPause;
        StageManager.OnComplete -= UIOnComplete;
        StageManager.OnRevive -= UIOnRevive;
    }
    #endregion
    #region UI初始化
    /// <summary>
    /// StartUp
    /// </summary>
    public void StartUp()
    {
        // Precondition: call once per stage before the HUD is revealed. A second call would add
        // another click listener and another set of tank images.
        topOriginPos = new Vector3(0, 132, 0);
        leftOriginPos = new Vector3(-140, 0, 0);
        controllerOriginPos = new Vector3(0, -400, 0);
        PersonDiallogOriginPos = new Vector3(-540, DialogTargetTransform.localPosition.y, 0);
        PersonDiallogDisplayPos = DialogTargetTransform.localPosition;
        TopUINode.transform.localPosition = topOriginPos;
        LeftUINode.transform.localPosition = leftOriginPos;
        ControllerUINode.transform.localPosition = controllerOriginPos;
        BoomButton.onClick.AddListener(AirPlaneBoom);

        BombDropCDPanel.gameObject.SetActive(false);
        // Collects every Image under the bomb node in hierarchy order, including the node's own
        // Image if it has one; FreshBoomNum toggles them by index.
        bombImageList = BombNumNode.GetComponentsInChildren<Image>();
        fuelWidth = fuelImage.rectTransform.sizeDelta.x;
        InitFuel();
        pausePanel.InitPausePanel();
    }
    /// <summary>
    /// 初始化隐藏的UI
    /// </summary>
    private void InitUI()
    {
        // Moves the panels on-screen; called when the start countdown ends.
        SetHideHUD(false);
    }
    /// <summary>
    /// 初始化油量
    /// </summary>
    private void InitFuel()
    {
        // One tank image is already in the scene, so TankNum - 1 copies are added: a TankNum of 3
        // gives two copies, and 0 or 1 gives none.
        int tankNum = GameManager.Record.PlayerRecord.playerUnit.TankNum;
        for (int i = 0; i < tankNum - 1; i++)
        {
            Instantiate(fuelLanPerfabs, fuelLanNode);
        }
        // Index 0 is the full-fuel sprite; OnChangePlayerFuel switches to 1 and then 2 as fuel
        // drops.
        fuelImage.sprite = fuelSpriteList[0];
    }
    #endregion

    /// <summary>
    /// 场景回调类
    /// </summary>
    /// <param name="_msg"></param>
    /// <param name="_obj"></param>
    public void SendMsgToUi(StageMsg _msg, object _obj = null)
    {
        // Each case casts _obj to what its handler needs: a GameObject for the fuel and
        // pre-warning messages, an int for the bomb count and a float for the cooldown. A payload
        // of the wrong type throws at the cast.
        switch (_msg)
        {
            case StageMsg.MSG_Lose: StartCoroutine(OnGameOver(false)); break;
            case StageMsg.MSG_Win: StartCoroutine(OnGameOver(true)); break;
            case StageMsg.MSG_BulletTime: ShowBulletTimeUI(_obj); break;
            case StageMsg.MSG_PLAYERCHANGEFUEL: OnChangePlayerFuel(_obj); break;
            case StageMsg.MSG_FRESHBOOMNUM: FreshBoomNum(_obj); break;
            case StageMsg.MSG_FRESHBOMBCD: FreshBombDropCD(_obj); break;

            case StageMsg.MSG_DialogEnter:
                {

                    // A new dialog is created for each message; it starts at the hidden spot and
                    // receives both endpoints before In() is called.
                    PersonDialogg d = Instantiate(PERSONDIALOG, CanvasTransform);
                    d.transform.localPosition = PersonDiallogOriginPos;
                    d.InitDialoggPos(PersonDiallogDisplayPos, PersonDiallogOriginPos);
                    d.SetContent(Doolittle.Enter);
                    d.In();
                    break;
                }
            case StageMsg.MSG_PreWarnning:
                {
                    float ly = ((GameObject)_obj).transform.position.y;
                    float lx = ((GameObject)_obj).transform.position.x;

                    // The warning appears on the object's side: a negative x picks the left
                    // border, and zero or a positive x picks the right.
                    ShowPreWarnning(ly, lx < 0 ? true : false);
                    break;
                }
            case StageMsg.MSG_BACKTOMAINUI: PlaySwitchAnimation(false); break;
            case StageMsg.MSG_PlayerGetFuckedByBullet: ShineHurtImg(); break;
            case StageMsg.MSG_PlayerGetHitByEnemyPlane: ShineHurtImg(); break;

            case StageMsg.MSG_ShowWarningDiglog:
                {
                    if (warningTimes == 0)
                    {
                        PersonDialogg d = Instantiate(PERSONDIALOG, CanvasTransform);
                        d.transform.localPosition = PersonDiallogOriginPos;
                        d.InitDialoggPos(PersonDiallogDisplayPos, PersonDiallogOriginPos);
                        d.SetContent(Doolittle.PreWarning);
                        d.In();
                        warningTimes++;
                    }
                    break;
                }
            case StageMsg.MSG_FRESHSCOREUI: FreshScoreText(); break;
            case StageMsg.MSG_PlayerGetHitByAntiAir: ShineHurtImg(); break;
            // These messages need no HUD change and fall through to the empty default.
            case StageMsg.MSG_EnemyPlaneGetHitByPlayerBullet:
            case StageMsg.MSG_Prepared:
            case StageMsg.MSG_AIRPLANEBOOM:
            case StageMsg.MSG_EnemyPlaneDestroyed:
            case StageMsg.MSG_BuildingDestroyed:
            case StageMsg.MSG_EraseTheMap:
            case StageMsg.MSG_EndOfTheMap:
            case StageMsg.MSG_StopFiring:
            case StageMsg.MSG_ContinueGame:
            default: break;
        }
    }
    #region UI动效

    /// <summary>
    /// 游戏胜利失败
    /// </summary>
    /// <param name="isSuccess"></param>
    /// <returns></returns>
    private IEnumerator OnGameOver(bool isSuccess)
    {
        // Picks the ending ID, with checks in this order. Loss: PlaneCrash if bombs remain, else
        // GloriousDead. Win: fuel at or under 100 is checked first (ForcedToSea with no top
        // cannon, else Escape), then a non-negative score (ForceToLand with bombs left, else
        // Arrived), else BadHurt. Example: a win with 80 fuel and TopCannon 2 gives Escape.
        AVGID avgid = AVGID.NULL;
        if (isSuccess == false)
        {
            if (GameManager.Record.PlayerRecord.playerUnit.BombNum > 0)
            {
                avgid = AVGID.PlaneCrash;             
            }
            else
            {
                avgid = AVGID.GloriousDead;
            }
        }
        else if (GameManager.Record.PlayerRecord.playerUnit.Fuel <= 100)
        {
            if (GameManager.Record.PlayerRecord.playerUnit.TopCannon <= 0)
            {
                avgid = AVGID.ForcedToSea;                
            }
            else
            {
                avgid = AVGID.Escape;
            }
        }
        else if (GameManager.TongJi.GetScoreResult() >= 0)
        {
            if (GameManager.Record.PlayerRecord.playerUnit.BombNum > 0)
            {
                avgid = AVGID.ForceToLand;               
            }
            else
            {
                avgid = AVGID.Arrived;
            }
        }
        else
        {
            avgid = AVGID.BadHurt;
        }
        // Two-second pause before the fade-out, then the chosen ending is loaded with the Estimate
        // scene queued after it.
        yield return new WaitForSeconds(2f);

        PlaySwitchAnimation(false, avgid, SceneName.Estimate);
    }

    /// <summary>
    /// The launch dialog is parented to the object named "Canvas", found at call time, not to
    /// HUDCanvas. The countdown runs three one-second cycles: grow for 0.2 s, hold for 0.6 s,
    /// shrink for 0.2 s. Each shrink swaps in the next digit sprite, and the first cycle shows
    /// whatever sprite PreparedTime already holds.
    /// </summary>
    private void UIOnPrepare()
    {
        PersonDialogg d = Instantiate(PERSONDIALOG, GameObject.Find("Canvas").transform).GetComponent<PersonDialogg>();
        d.transform.localPosition = PersonDiallogOriginPos;
        d.InitDialoggPos(PersonDiallogDisplayPos, PersonDiallogOriginPos);
        d.SetContent(Doolittle.Launch);
        d.In();

        PreparedTime.gameObject.SetActive(true);
        var sequency = DOTween.Sequence();
        sequency.Append(PreparedTime.transform.DOScale(new Vector3(1, 1, 1), 0.2f));
        sequency.AppendInterval(0.6f);
        sequency.Append(PreparedTime.transform.DOScale(new Vector3(0.1f, 0.1f, 0.1f), 0.2f).OnComplete(
        () =>
        {
            PreparedTime.sprite = Resources.Load<Sprite>("Images/stageUI/2");
        }));
        sequency.Append(PreparedTime.transform.DOScale(new Vector3(1, 1, 1), 0.2f));
        sequency.AppendInterval(0.6f);
        sequency.Append(PreparedTime.transform.DOScale(new Vector3(0.1f, 0.1f, 0.1f), 0.2f).OnComplete(
        () =>
        {
            PreparedTime.sprite = Resources.Load<Sprite>("Images/stageUI/1");
        }));
        sequency.Append(PreparedTime.transform.DOScale(new Vector3(1, 1, 1), 0.2f));
        sequency.AppendInterval(0.6f);
        // This OnComplete belongs to the whole sequence, so it runs after the last shrink; only
        // then does the stage switch to OnRunning and the HUD move in.
        sequency.Append(PreparedTime.transform.DOScale(new Vector3(0.1f, 0.1f, 0.1f), 0.2f))
            .OnComplete(() =>
            {
                PreparedTime.gameObject.SetActive(false);
                StageManager.GetInstance()._StageState = StageState.OnRunning;
                InitUI();
            });
    }
    private void UIOnRunning()
    {

    }

    /// <summary>
    /// A state of OnRunning here means play is resuming, so the controls come back; any other state
    /// shows the pause panel and locks the controls.
    /// </summary>
    private void UIOnPause()
    {
        if (StageManager.GetInstance()._StageState == StageState.OnRunning)
        {
            //如果是运行中没有暂停 设置按钮可点
            SetUIButtonInteractable(true);
        }
        else
        {
            pausePanel.SetPauseActive(true);//如果是从胜利失败界面调用的暂停 显示暂停面板
            SetUIButtonInteractable(false);//按钮不可点
        }

    }

    /// <summary>
    /// Same pattern as UIOnPause, with the revive panel in place of the pause panel.
    /// </summary>
    private void UIOnRevive()
    {
        if (StageManager.GetInstance()._StageState == StageState.OnRunning)
        {
            //如果是运行中没有暂停 设置按钮可点
            SetUIButtonInteractable(true);
        }
        else
        {
            revivePanel.SetActive(true);//显示复活面板
            SetUIButtonInteractable(false);//按钮不可点
        }
    }

    /// <summary>
    /// Sends the panels back off-screen and locks the controls; the result flag is not used here.
    /// </summary>
    private void UIOnComplete(bool isSuccess)
    {
        SetHideHUD(true);
        SetUIButtonInteractable(false);
    }

    #region UI按钮
    private void FreshScoreText()
    {
        ScoreText.text = GameManager.TongJi.GetScoreResult().ToString();
    }
    private void OnChangePlayerFuel(object _obj)
    {
        Unit unit = ((GameObject)_obj).GetComponent<PlayerUpdator>().ThisUnit;
        // rate is the fraction of fuel left, and addPoint shifts the bar left by the used fraction
        // of its width. Example: width 200, Fuel 30, MaxFuel 100 gives rate 0.3 and addPoint -140.
        float rate = unit.Fuel / unit.MaxFuel;
        float addPoint = rate * fuelWidth - fuelWidth;
        fuelImage.gameObject.transform.DOLocalMoveX(addPoint, 0.1f);

        // The sprite changes only in these two bands, and above 0.6 the current sprite is kept;
        // with rate 0.3 the second branch applies and sprite 2 is used.
        if (rate <= 0.6f && rate > 0.3f)
        {
            fuelImage.sprite = fuelSpriteList[1];
        }
        else if (rate <= 0.3f)
        {
            fuelImage.sprite = fuelSpriteList[2];
        }
    }
    #endregion
    #endregion
    #region 场景、战斗ui逻辑
    /// <summary>
    /// Runs when the stage scene loads and fades the white cover away to reveal the stage.
    /// </summary>
    private void StageLoaded()
    {
        PlaySwitchAnimation(true);
    }
    private void ShowBulletTimeUI(object b)
    {
        _ = (bool)b;
    }
    /// <summary>
    /// enter true: opaque white fades to clear over 0.3 s, then the cover is destroyed. enter
    /// false: clear fades to opaque over 0.8 s, then the next scene loads. Example:
    /// MSG_BACKTOMAINUI passes NULL, so no result is recorded and the main scene loads.
    /// </summary>
    private void PlaySwitchAnimation(bool enter, AVGID _nextAVGID = AVGID.NULL, string _avgNextScene = "")
    {
        if (switchImage == null)
        {
            switchImage = Instantiate(SwitchImage, CanvasTransform);
            switchImage.transform.localPosition = Vector3.zero;
        }
        if (enter)
        {
            switchImage.color = new Color(1, 1, 1, 1);
            switchImage.DOFade(0, 0.3f).SetEase(Ease.InCubic).OnComplete(() =>
            {
                // Skips the destroy if the cover has already been destroyed during the fade.
                if (switchImage != null)
                {
                    Destroy(switchImage.gameObject);
                }
            });
        }
        else
        {
            switchImage.color = new Color(1, 1, 1, 0);
            switchImage.DOFade(1, 0.8f).SetEase(Ease.OutCubic).OnComplete(() =>
            {

                // Only PlaneCrash is recorded as a failed result. Leaving with no ending (NULL)
                // records nothing.
                if (_nextAVGID != AVGID.NULL)
                    GameManager.TongJi.SetResultToRecord(_nextAVGID == AVGID.PlaneCrash ? false : true);


                if (_nextAVGID != AVGID.NULL)
                {
                    // The ending and its follow-up scene are stored on the scene manager first,
                    // and those stored values are what LoadAvgScene receives.
                    GameManager.Scene.NextAVGID = _nextAVGID;
                    GameManager.Scene.avgNextScene = _avgNextScene;
                    GameManager.Scene.LoadAvgScene(GameManager.Scene.NextAVGID, GameManager.Scene.avgNextScene);
                }
                else
                {
                    GameManager.Scene.LoadMainScene(false);
                }
            });
        }


    }
    #endregion

    public void TestUI()
    {

    }
    //--------------------------------------------------------------------------------------------------------投弹系统
    private void AirPlaneBoom()
    {
        // Only forwards the request; the icons and button here change only through FreshBoomNum
        // and FreshBombDropCD.
        StageManager.GetInstance().SendMsgToStage(StageMsg.MSG_AIRPLANEBOOM);
    }
    private void FreshBoomNum(object boomnum)
    {
        // The payload must be a boxed int. Icons with an index below the count are shown: a count
        // of 2 with four icons shows indices 0 and 1 and hides 2 and 3.
        int i = (int)boomnum;
        if (i > 0) BoomButton.interactable = true;
        else BoomButton.interactable = false;
        for (int j = 0; j < bombImageList.Length; j++)
        {
            if (j < i) bombImageList[j].gameObject.SetActive(true);
            else bombImageList[j].gameObject.SetActive(false);

        }
    }
    private void FreshBombDropCD(object time)
    {
        // The payload must be a boxed float. A positive time shows the panel with one decimal, so
        // 2.34 becomes "2.3", and locks the button; zero or less hides the panel and unlocks the
        // button only if bombs remain.
        float f = (float)time;
        if (f > 0)
        {
            BombDropCDPanel.gameObject.SetActive(true);
            BombDropCDText.text = f.ToString("0.0");
            BoomButton.interactable = false;
        }
        else
        {
            BombDropCDPanel.gameObject.SetActive(false);
            if (StageManager.GetInstance().Player.ThisUnit.BombNum > 0) BoomButton.interactable = true;
            else BoomButton.interactable = false;
        }

    }
    private void ShowPreWarnning(float y, bool isLeft)
    {
        // A world-space marker placed one unit inside the chosen border, at the object's height.
        Vector3 v = new Vector3(isLeft ? StageManager.Border.leftBorder + 1 : StageManager.Border.rightBorder - 1, y);
        GameObject marker = Instantiate(PreWarning, v, Quaternion.identity);
        var sequency = DOTween.Sequence();

        // Five 0.2 s fades (to 0, 1, 0, 1, 0) give two blinks in one second and end invisible;
        // completing the sequence destroys the marker.
        sequency.Append(marker.GetComponent<SpriteRenderer>().DOFade(0, 0.2f));
        sequency.Append(marker.GetComponent<SpriteRenderer>().DOFade(1, 0.2f));
        sequency.Append(marker.GetComponent<SpriteRenderer>().DOFade(0, 0.2f));
        sequency.Append(marker.GetComponent<SpriteRenderer>().DOFade(1, 0.2f));
        sequency.Append(marker.GetComponent<SpriteRenderer>().DOFade(0, 0.2f))
            .OnComplete(
            () =>
            {
                Destroy(marker);
            });
    }
    /// <summary>
    /// 继续游玩UI
    /// </summary>
    public void UIOnContinue()
    {
        // Resume path: hides the pause panel, locks the controls and restarts the countdown from
        // the "3" sprite. The stage is told to continue only when the countdown ends, and then the
        // controls unlock.
        pausePanel.SetPauseActive(false);//如果是从胜利失败界面调用的暂停 隐藏暂停面板
        SetUIButtonInteractable(false);//按钮不可点
        PreparedTime.sprite = Resources.Load<Sprite>("Images/stageUI/3");
        PreparedTime.gameObject.SetActive(true);
        var sequency = DOTween.Sequence();
        sequency.Append(PreparedTime.transform.DOScale(new Vector3(1, 1, 1), 0.2f));
        sequency.AppendInterval(0.6f);
        sequency.Append(PreparedTime.transform.DOScale(new Vector3(0.1f, 0.1f, 0.1f), 0.2f).OnComplete(
        () =>
        {
            PreparedTime.sprite = Resources.Load<Sprite>("Images/stageUI/2");
        }));
        sequency.Append(PreparedTime.transform.DOScale(new Vector3(1, 1, 1), 0.2f));
        sequency.AppendInterval(0.6f);
        sequency.Append(PreparedTime.transform.DOScale(new Vector3(0.1f, 0.1f, 0.1f), 0.2f).OnComplete(
        () =>
        {
            PreparedTime.sprite = Resources.Load<Sprite>("Images/stageUI/1");
        }));
        sequency.Append(PreparedTime.transform.DOScale(new Vector3(1, 1, 1), 0.2f));
        sequency.AppendInterval(0.6f);
        sequency.Append(PreparedTime.transform.DOScale(new Vector3(0.1f, 0.1f, 0.1f), 0.2f))
            .OnComplete(() =>
            {
                PreparedTime.gameObject.SetActive(false);
                StageManager.GetInstance().SendMsgToStage(StageMsg.MSG_ContinueGame);
                SetUIButtonInteractable(true);//按钮可点
            });
    }

    /// <summary>
    /// 受伤闪烁
    /// </summary>
    private void ShineHurtImg()
    {
        // Two flashes over one second that end transparent; a new hit starts another sequence on
        // the same image alongside any that are still running.
        var sequency = DOTween.Sequence();
        sequency.Append(HurtImg.DOFade(1f, 0.25f));
        sequency.Append(HurtImg.DOFade(0f, 0.25f));
        sequency.Append(HurtImg.DOFade(1f, 0.25f));
        sequency.Append(HurtImg.DOFade(0f, 0.25f));
    }

    private void SetUIButtonInteractable(bool value)
    {
        PauseButton.interactable = value;
        // Enabling gives the bomb button back only when bombs remain; disabling always turns it
        // off.
        BoomButton.interactable = value ? StageManager.GetInstance().Player.ThisUnit.BombNum > 0 : value;
        LeftButton.interactable = value;
        RightButton.interactable = value;
        eTCJoystick.enabled = value;
        // The joystick image stays enabled either way, so the stick is still visible while locked.
        eTCJoystick.GetComponent<Image>().enabled = true;
        eTCJoystick.activated = value;
    }
    /// <summary>
    /// 隐藏UI
    /// </summary>
    private void SetHideHUD(bool value)
    {
        // false moves the three panels to the local origin, where they are shown; true sends them
        // to the positions StartUp recorded. Before StartUp those fields are zero, so hiding would
        // not move the panels.
        if (value == false)
        {
            TopUINode.transform.DOLocalMove(Vector3.zero, 1f);
            LeftUINode.transform.DOLocalMove(Vector3.zero, 1f);
            ControllerUINode.transform.DOLocalMove(Vector3.zero, 1f);
        }
        else
        {
            TopUINode.transform.DOLocalMove(topOriginPos, 1f);
            LeftUINode.transform.DOLocalMove(leftOriginPos, 1f);
            ControllerUINode.transform.DOLocalMove(controllerOriginPos, 1f);
        }
    }
}
