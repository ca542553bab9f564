/*
 * Runs a popup panel that grants coins after a rewarded ad. It follows the same open and close
 * pattern as the other IMainUIPanel popups. Clicking the backdrop closes it. The ad button shows a
 * fading message if no ad is ready; otherwise it registers the reward callback and then shows the
 * ad.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class CoinPanel : MonoBehaviour, IMainUIPanel
{
    public PanelType Type { get; private set; }

    public bool Active { get; private set; }

    [SerializeField]
    private Button BackPanel;
    [SerializeField]
    private Button Btn_ADBuy;

    private Vector3 originScal;

    /// <summary>
    /// A request for the current state still runs the callback, so a caller waiting to re-enable
    /// touch is not left blocked.
    /// </summary>
    public void SetActive(bool _active, TweenCallback OnAnimationComplete = null)
    {
        if (Active == _active)
        {
            if (OnAnimationComplete != null)
            {
                OnAnimationComplete();
            }
            return;
        }
        Active = _active;
        if (Active)
        {
            BackPanel.gameObject.SetActive(Active);
            transform.localScale = originScal;
            // Opens from 0.7 scale and overshoots to 1 over 0.2s. Closing only hides the backdrop
            // and runs the callback at once.
            transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack).OnComplete(OnAnimationComplete);
        }
        else
        {
            BackPanel.gameObject.SetActive(Active);
            OnAnimationComplete?.Invoke();
        }
    }
    private void Awake()
    {
        Init();
        // Starting as true makes the owner's first SetActive(false) pass the same-state check and
        // actually hide the backdrop.
        Active = true;
    }
    private void Init()
    {
        Type = PanelType.CoinGet;
        originScal = new Vector3(0.7f, 0.7f, 1f);
        Btn_ADBuy.onClick.AddListener(BuyCoinWithAD);
        BackPanel.onClick.AddListener(() => { SetActive(false); });
    }

    private void BuyCoinWithAD()
    {
        if (!GameManager.AD.IsReady())
        {
            MainUIManager.GetInterface().PlayFadingMessage(MainUIMessage.MSG_ADNotReady);
            return;
        }
        // The callback is registered before ShowRewardAd, so the reward is ready to be granted
        // when the ad reports completion.
        GameManager.AD.SetADCallback(()=> {
            GameManager.Shop.GetCoins(ShopInfo.ADGetCoinNum,0,false);
        });        
        GameManager.AD.ShowRewardAd();
    }
}
