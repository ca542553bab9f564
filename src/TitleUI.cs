/*
 * Drives the title screen: it shows the player's coins and physical points, slides its buttons in
 * and out with DOTween sequences, and starts a stage. Pressing start spends physical points
 * through RecordManager, which saves and raises the change events this component listens to. A
 * launch animation then plays, and its completion loads the stage scene. SetActive shows and hides
 * the screen, and its callback tells the caller when the animation has reached its useful point.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TitleUI : MonoBehaviour, IUIInterface
{
    public UIType Type { get; private set; }
    public bool Active { get; private set; }

    [SerializeField]
    private GameObject ObjectNode;
    [SerializeField]
    private Button AirplaneButton;
    [SerializeField]
    private GameObject ButtonNode;
    [SerializeField]
    private Button StartButton;
    [SerializeField]
    private GameObject PlayerInfoNode;
    [SerializeField]
    private GameObject BackGroundImage;
    [SerializeField]
    private GameObject SelectImg;

    [SerializeField]
    private Text CoinsText;
    public Transform CoinsInfoTransform;

    [SerializeField]
    private Text PhysicalText;
    public Transform PhysicalInfoTransform;

    [SerializeField]
    private GameObject Shadow_Big;
    [SerializeField]
    private GameObject Shadow_Small;

    /// <summary>
    /// Returns at once if already in the requested state. The button moves are relative, so
    /// repeating a show or hide would push the buttons a further 200 or 300 units each time.
    /// </summary>
    public void SetActive(bool _active, TweenCallback AnimationComplete = null)
    {
        if (Active == _active)
        {
            return;
        }
        Active = _active;

        Sequence mySequence = DOTween.Sequence();

        if (Active)
        {
            FreshPlayerInfo();

            // Showing: the airplane and background slide to local y 0 together. Then the button
            // node moves 200 right and the start button 300 up, each step taking 0.5 s, 1 s in
            // all.
            mySequence.Append(AirplaneButton.transform.DOLocalMoveY(0, 0.5f).SetEase(Ease.OutCubic))
            .Join(BackGroundImage.transform.DOLocalMoveY(0, 0.5f).SetEase(Ease.OutCubic))
                .Append(ButtonNode.transform.DOBlendableLocalMoveBy(new Vector3(200, 0, 0), 0.5f).SetEase(Ease.OutCubic))
                .Join(StartButton.transform.DOBlendableLocalMoveBy(new Vector3(0, 300, 0), 0.5f).SetEase(Ease.OutCubic));

            // SelectImg appears, and the caller is notified, only after both steps finish.
            mySequence.OnComplete(delegate
            {
                SelectImg.SetActive(Active);
                AnimationComplete?.Invoke();
            });

            AirplaneButton.interactable = Active;
        }
        else
        {
            AirplaneButton.interactable = Active;
            SelectImg.SetActive(Active);

            // Hiding retracts the buttons first. The callback fires 0.5 s in, while the airplane
            // and background are still rising to y 330.
            mySequence.Append(ButtonNode.transform.DOBlendableLocalMoveBy(new Vector3(-200, 0, 0), 0.5f).SetEase(Ease.OutCubic))
                .Join(StartButton.transform.DOBlendableLocalMoveBy(new Vector3(0, -300, 0), 0.5f).SetEase(Ease.OutCubic))
                .AppendCallback(AnimationComplete)
                .Append(AirplaneButton.transform.DOLocalMoveY(330, 0.5f).SetEase(Ease.OutCubic))
                .Join(BackGroundImage.transform.DOLocalMoveY(330, 0.5f).SetEase(Ease.OutCubic));
        }
    }

    private void Awake()
    {
        StartButton.onClick.AddListener(StartGame);
        AirplaneButton.onClick.AddListener(MainUIManager.GetInterface().GoAssemblingUI);
        // Subscribed here and removed in OnDestroy, since the static RecordManager outlives this
        // screen and would otherwise keep calling a destroyed component.
        GameManager.Record.PlayerChangeCoins += FreshPlayerInfo;
        GameManager.Record.PlayerChangePhysical += FreshPlayerInfo;

    }

    private void OnDestroy()
    {
        GameManager.Record.PlayerChangeCoins -= FreshPlayerInfo;
        GameManager.Record.PlayerChangePhysical -= FreshPlayerInfo;
    }

    public void StartUp()
    {
        Type = UIType.Title;
        Active = true;
        FreshPlayerInfo();

    }

    public void UpdateData()
    {

    }

    //刷新玩家显示
    public void FreshPlayerInfo()
    {
        FreshCoins();
        FreshPhysical();
    }

    //刷新金币显示
    private void FreshCoins()
    {
        CoinsText.text = GameManager.Record.PlayerRecord.nCoins.ToString();
    }

    //刷新体力显示
    private void FreshPhysical()
    {
        PhysicalText.text = GameManager.Record.PlayerRecord.nPhysical.ToString()+"/"+ShopInfo.Physical_Max.ToString();
    }

    private void StartGame()
    {
        // With too few points only a message is shown and nothing is spent.
        if (GameManager.Record.PlayerRecord.nPhysical < GlobalData.PlayGameNeedPhysical)//体力不足
        {
            MainUIManager.GetInterface().PlayFadingMessage(MainUIMessage.MSG_NeedPhysical);
            return;
        }
        //正常游戏载入
        GameManager.Sound.PlaySound(SoundID.Sd_Btn0);
        // Spending first saves the record, restarts the countdown and refreshes the display
        // through PlayerChangePhysical.
        GameManager.Record.ChangePhysical(-GlobalData.PlayGameNeedPhysical);
        MainUIManager.GetInterface().PlayFadingCoins(FadingCoinsType.Physical, "-" + GlobalData.PlayGameNeedPhysical, 
            new Action(MainUIManager.GetInterface().DisableTouch), new Action(PlayFlyAnimation));
    }
    /// <summary>
    /// Two sequences run at once. The small shadow starts rising 0.5 s in, reaches y 1380 at 3.5 s,
    /// then moves 611 further over 0.8 s. Meanwhile the info, button node and start button retract
    /// in 0.5 s, then the background drops to -1380 over 3 s while ObjectNode shakes, also ending
    /// at 3.5 s.
    /// </summary>
    private void PlayFlyAnimation()
    {
        GameManager.Sound.PlaySound(SoundID.Sd_Launch);
        MainUIManager.GetInterface().DisableTouch();
        SelectImg.SetActive(false);

        Sequence mySequence = DOTween.Sequence();
        mySequence.Insert(0.5f, Shadow_Small.transform.DOLocalMoveY(1380, 3).SetEase(Ease.InCubic));
        mySequence.Append(Shadow_Small.transform.DOBlendableLocalMoveBy(new Vector3(0, 611, 0), 0.8f).SetEase(Ease.Linear));

        Sequence mySequence2 = DOTween.Sequence();
        mySequence2.Append(PlayerInfoNode.transform.DOBlendableLocalMoveBy(new Vector3(0, 200, 0), 0.5f).SetEase(Ease.OutCubic))
            .Join(ButtonNode.transform.DOBlendableLocalMoveBy(new Vector3(-200, 0, 0), 0.5f).SetEase(Ease.OutCubic))
            .Join(StartButton.transform.DOBlendableLocalMoveBy(new Vector3(0, -300, 0), 0.5f).SetEase(Ease.OutCubic))
            .Append(BackGroundImage.transform.DOLocalMoveY(-1380, 3).SetEase(Ease.InCubic))
            .Join(ObjectNode.transform.DOShakePosition(3, 2, 100, 100));

        // Stage loading waits only on this second sequence, so it begins about 3.5 s after launch.
        mySequence2.OnComplete(delegate
        {
            Shadow_Big.SetActive(false);
            AirplaneButton.transform.DOLocalMoveY(550, 0.5f).SetEase(Ease.Linear);
            MainUIManager.GetInterface().LoadStageScene();
        });
    }
}
