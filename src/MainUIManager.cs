/*
 * Coordinates the main menu. It holds three screens that sit as components on this object, plus
 * four popup panels instantiated under PanelNode. Screen changes use a stack of UIType for back
 * navigation. Every switch or panel open first raises a touch-blocking overlay, which EnableTouch
 * hides as the callback of the finishing animation. It also owns the scene-change fade, the fading
 * text messages and the coin animations. Other scripts reach it through the static instance that
 * Awake sets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;
[RequireComponent(typeof(AssemblingUI))]
[RequireComponent(typeof(ShopUI))]
[RequireComponent(typeof(TitleUI))]
public class MainUIManager : MonoBehaviour
{
    /// <summary>
    /// These are assigned in InitUI on each enable and are static, so other scripts can use them
    /// without a reference.
    /// </summary>
    public static AssemblingUI Assembling { get; private set; }
    public static ShopUI Shop { get; private set; }
    public static TitleUI Title { get; private set; }

    [SerializeField]
    private Image SwitchImage;
    /// <summary>
    /// SwitchImage is the prefab and switchImage the spawned copy; the copy is created on demand
    /// and destroyed after the fade-in.
    /// </summary>
    private Image switchImage;
    [SerializeField]
    private GameObject PanelNode;
    [SerializeField]
    private GameObject Setting;
    [SerializeField]
    private GameObject Record;
    [SerializeField]
    private GameObject Physical;
    [SerializeField]
    private GameObject Coin;
    [SerializeField]
    private GameObject PlayerInfoNode;
    [SerializeField]
    private GameObject DebugPanel;
    [SerializeField]
    private GameObject UnableTouchImage;
    /// <summary>
    /// The overlay instance is created once by DisableTouch and afterwards only toggled.
    /// </summary>
    private GameObject touchImage;
    private static MainUIManager _this;
    private List<IMainUIPanel> _PanelList;
    private List<IUIInterface> _UISequence;
    /// <summary>
    /// Holds the screens that Back returns to, with the most recent previous screen on top.
    /// </summary>
    private Stack<UIType> _UIStack;
    private UIType _currentUI;

    [SerializeField]
    private FadingMessage messagePrefabs;
    [SerializeField]
    private FadingCoins fadingCoinsPrefabs;
    /// <summary>
    /// Tracked so that each new message replaces the one still showing.
    /// </summary>
    private FadingMessage _curentFadingMessage;
    [SerializeField]
    private Canvas HUDCanvas;

    /// <summary>
    /// These read canvasRect, which InitUI sets, so they are valid only after the first enable.
    /// </summary>
    public float CanvasWigth { get { return canvasRect.rect.width; } }
    public float CanvasHight { get { return canvasRect.rect.height; } }
    public Transform CanvasTransform { get { return HUDCanvas.transform; } }

    private RectTransform canvasRect;
    public  void OpenDebugPanel()
    {
        DebugPanel.SetActive(true);
    }
    public void CloseDebugPanel()
    {
        DebugPanel.SetActive(false);
    }
    /// <summary>
    /// Writes a record with a fixed score and the current time.
    /// </summary>
    public void AddRecord()
    {
        Record record;
        record.Score = 44964;
        record.Time = DateTime.Now;
        GameManager.Record.AddRecord(record);
    }
    public void DeleteRecord()
    {
        GameManager.Record.DeleteRecord();
        GameManager.GetInstance().DeleteRecord = true;
    }
    public static MainUIManager GetInterface()
    {
        return _this;
    }
    private void Awake()
    {
        // The instance is set before anything can call GetInterface. The scene subscription is
        // removed in OnDestroy.
        _this = this;
        GameManager.Scene.LoadMainSceneAction += LoadMainScene;
        GameManager.Sound.PlayMusic(MusicID.Msc_MainMenu);
    }
    private void OnDestroy()
    {
        GameManager.Scene.LoadMainSceneAction -= LoadMainScene;
    }
    private void OnEnable()
    {
        // Runs on every enable, so the screens restart and a fresh set of panels is instantiated
        // each time.
        InitMainUI();
    }

    void Start()
    {

    }

    private void InitMainUI()
    {
        InitUI();
        InitPanel();
    }
    private void InitUI()
    {
        canvasRect = HUDCanvas.GetComponent<RectTransform>();

        Assembling = GetComponent<AssemblingUI>();
        Shop = GetComponent<ShopUI>();
        Title = GetComponent<TitleUI>();
        //init UI
        _UISequence = new List<IUIInterface>()
        {
            Title,
            Assembling,
            Shop
        };

        // StartUp runs in list order: Title, then Assembling, then Shop.
        foreach (IUIInterface item in _UISequence)
        {
            item.StartUp();
        }

        _UIStack = new Stack<UIType>();
        // The menu starts on Title with an empty stack, so Back does nothing until a screen switch
        // happens.
        _currentUI = UIType.Title;
    }
    private void InitPanel()
    {
        SettingPanel setPanel = Instantiate<GameObject>(Setting, PanelNode.transform).GetComponentInChildren<SettingPanel>();
        setPanel.transform.localPosition = Vector3.zero;
        RecordPanel recordPanel = Instantiate<GameObject>(Record, PanelNode.transform).GetComponentInChildren<RecordPanel>();
        recordPanel.transform.localPosition = Vector3.zero;
        PhysicalPanel physicalPanel = Instantiate<GameObject>(Physical, PanelNode.transform).GetComponentInChildren<PhysicalPanel>();
        CoinPanel coinPanel=Instantiate<GameObject>(Coin,PanelNode.transform).GetComponentInChildren<CoinPanel>();
        physicalPanel.transform.localPosition = Vector3.zero;
        _PanelList = new List<IMainUIPanel>()
        {
            setPanel,
            recordPanel,
            physicalPanel,
            coinPanel
        };

        // Each panel's Awake left Active true, so this call hides every backdrop and all panels
        // start closed.
        foreach (IMainUIPanel item in _PanelList)
        {
            item.SetActive(false);
        }
    }
    private void Update()
    {
        // Each screen refreshes its data every frame.
        foreach (IUIInterface item in _UISequence)
        {
            item.UpdateData();
        }
    }
    /// <summary>
    /// For example, Title to Assembling pushes Title, giving [Title]. Assembling to Shop pushes
    /// Assembling, giving [Title, Assembling]. Shop back to Assembling finds Assembling on top and
    /// pops it, leaving [Title].
    /// </summary>
    private void SwitchUI(UIType type)
    {
        // This returns before DisableTouch, so selecting the current screen never shows the
        // overlay.
        if (type == _currentUI)
        {
            return;
        }
        IUIInterface enableUI = null;
        IUIInterface disableUI = null;
        DisableTouch();
        foreach (IUIInterface item in _UISequence)
        {
            if (item.Type == type)
            {

                if (_UIStack.Count != 0 && _UIStack.Peek() == type)
                {
                    enableUI = item;
                    _UIStack.Pop();
                }
                else
                {
                    enableUI = item;
                    _UIStack.Push(_currentUI);
                }
            }
            else if (item.Type == _currentUI)
            {
                disableUI = item;
            }
        }
        // The current screen is updated before the animations start.
        _currentUI = type;
        OnSwitchUI(enableUI, disableUI);
    }
    /// <summary>
    /// Touch is blocked until the panel's open animation ends. Opening a panel that is already
    /// active calls EnableTouch at once.
    /// </summary>
    private void OnOpenPanel(PanelType type)
    {
        DisableTouch();
        foreach (IMainUIPanel item in _PanelList)
        {
            if (item.Type == type)
            {
                item.SetActive(true, EnableTouch);
            }
        }
    }

    public void OnOpenSettingPanel()
    {
        GameManager.Sound.PlaySound(SoundID.Sd_Btn0);
        OnOpenPanel(PanelType.Setting);
    }
    public void OnOpenPhysicalPanel()
    {
        GameManager.Sound.PlaySound(SoundID.Sd_Btn0);
        OnOpenPanel(PanelType.Physical);
    }
    public void OnOpenRecordPanel()
    {
        GameManager.Sound.PlaySound(SoundID.Sd_Btn0);
        OnOpenPanel(PanelType.Record);
    }
    public void OnOpenCoinPanel()
    {
        GameManager.Sound.PlaySound(SoundID.Sd_Btn0);
        OnOpenPanel(PanelType.CoinGet);
    }
    public void OnClosePanel()
    {
        foreach (IMainUIPanel item in _PanelList)
        {
            item.SetActive(false);
        }
    }
    /// <summary>
    /// Open popups close first. When there is a screen to hide, the new screen starts only in the
    /// hide callback, so the two animations run one after the other. enableUI must be non-null;
    /// disableUI may be null.
    /// </summary>
    private void OnSwitchUI(IUIInterface enableUI, IUIInterface disableUI)
    {
        OnClosePanel();
        if (disableUI!=null)
        {
            disableUI.SetActive(false, ()=>{
                enableUI.SetActive(true,EnableTouch);
            });
        }
        else
        {
            enableUI.SetActive(true, EnableTouch);
        }


        // On the assembling screen the player info slides up to y 200; on any other screen it
        // returns to 0, over 0.5 seconds in both cases.
        if (enableUI.Type == UIType.Assembling)
        {
            PlayerInfoNode.transform.DOLocalMoveY(200f, 0.5f).SetEase(Ease.OutCubic);
        }
        else
        {
            PlayerInfoNode.transform.DOLocalMoveY(0f, 0.5f).SetEase(Ease.OutCubic);
        }
    }

    public void OnBackBtnClick()
    {
        // With nothing to return to, no sound plays and no overlay appears.
        if (_UIStack.Count == 0)
        {
            return;
        }
        GameManager.Sound.PlaySound(SoundID.Sd_Return);
        DisableTouch();

        IUIInterface enableUI = null;
        IUIInterface disableUI = null;

        if (_currentUI == UIType.Assembling)
        {
            // The assembling state is written only on this back path; SwitchUI does not call it.
            Assembling.WriteRecord();
        }

        foreach (IUIInterface item in _UISequence)
        {
            if (item.Type == _UIStack.Peek())
            {
                enableUI = item;
            }
            else if (item.Type == _currentUI)
            {
                disableUI = item;
            }
        }
        // The target is popped and the current screen is not pushed, so Back walks the history
        // down.
        _currentUI = _UIStack.Peek();
        _UIStack.Pop();
        OnSwitchUI(enableUI, disableUI);
    }
    public void GoAssemblingUI()
    {
        GameManager.Sound.PlaySound(SoundID.Sd_Btn0);
        SwitchUI(UIType.Assembling);
    }
    public void GoShopUI()
    {
        GameManager.Sound.PlaySound(SoundID.Sd_Btn0);
        SwitchUI(UIType.Shop);
    }
    public void GoTileUI()
    {
        GameManager.Sound.PlaySound(SoundID.Sd_Btn0);
        SwitchUI(UIType.Title);
    }

    /// <summary>
    /// Fades the overlay to opaque over one second and then asks the scene manager to load the
    /// stage.
    /// </summary>
    public void LoadStageScene()
    {
        PlaySwitchAnimation(false);
    }

    private void PlaySwitchAnimation(bool enter)
    {
        // After the fade-in destroys the copy, this reads null again and a new copy is created.
        if (switchImage == null)
        {
            switchImage = Instantiate<Image>(SwitchImage, HUDCanvas.transform);
            switchImage.transform.localPosition = Vector3.zero;
        }
        
        if (enter)
        {

            // Entering starts fully opaque and fades out over 0.3 seconds.
            switchImage.color = new Color(1, 1, 1, 1);
            switchImage.DOFade(0, 0.3f).SetEase(Ease.InCubic).OnComplete(() =>
            {
                if (switchImage != null)
                {
                    Destroy(switchImage.gameObject);
                }
            });
        }
        else
        {


            switchImage.color = new Color(1, 1, 1, 0);
            switchImage.DOFade(1, 1f).SetEase(Ease.OutCubic).OnComplete(() =>
             {
                 GameManager.Scene.LoadStageScene();
             });
        }
    }

    public void DisableTouch()
    {
        // The first call instantiates the overlay; later calls reactivate the same object.
        if (touchImage==null)
        {
            touchImage = Instantiate<GameObject>(UnableTouchImage, HUDCanvas.transform);
            touchImage.transform.localPosition = Vector3.zero;
        }
        else
        {
            touchImage.SetActive(true);
        }
    }
    public void EnableTouch()
    {
        if (touchImage!=null)
        {
            touchImage.SetActive(false);
        }
    }

    /// <summary>
    /// Both values of firstLoad play the same fade-in.
    /// </summary>
    private void LoadMainScene(bool firstLoad)
    {
        if (firstLoad)
        {
            PlaySwitchAnimation(true);
        }
        else
        {
            PlaySwitchAnimation(true);
        }
    }
    public void PlayFadingMessage(string value)
    {
        // Only one message is kept on screen; the previous one is destroyed before the new one
        // appears.
        if (_curentFadingMessage != null)
        {
            Destroy(_curentFadingMessage.gameObject);
        }
        _curentFadingMessage = Instantiate(messagePrefabs, Vector3.zero, Quaternion.identity, HUDCanvas.transform);
        _curentFadingMessage.SetMessageText(value);
    }
    public void PlayFadingCoins(FadingCoinsType type, string value,Action animationBegin=null,Action animationComplete=null)
    {
        // Each call spawns its own untracked instance. Null callbacks are combined into the events
        // without effect.
        FadingCoins fc = Instantiate<FadingCoins>(fadingCoinsPrefabs, HUDCanvas.transform);
        fc.InitFading(type, value);
        fc.AnimationBegin += animationBegin;
        fc.AnimationComplete += animationComplete;
    }
}
