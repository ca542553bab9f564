/*
 * Runs a popup panel for buying Physical, either for coins or through a rewarded ad. It uses the
 * same SetActive pattern as the other menu popups. Clicking the backdrop closes it. The coin
 * button's label shows the price from ShopInfo. The ad path checks readiness, registers the reward
 * callback and then shows the ad.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class PhysicalPanel : MonoBehaviour, IMainUIPanel
{
    public PanelType Type { get; private set; }

    public bool Active { get; private set; }

    [SerializeField]
    private Button BackPanel;
    [SerializeField]
    private Button Btn_CoinsBuy;
    [SerializeField]
    private Button Btn_ADBuy;

    private Vector3 originScal;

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
        // Starting as true lets the menu's first SetActive(false) actually hide the backdrop.
        Active = true;
    }
    private void Init()
    {
        Type = PanelType.Physical;
        originScal = new Vector3(0.7f, 0.7f, 1f);

        Btn_CoinsBuy.GetComponentInChildren<Text>().text = ShopInfo.GetPhysicalNeedCoins.ToString();
        Btn_CoinsBuy.onClick.AddListener(BuyPhysicalWithCoins);
        Btn_ADBuy.onClick.AddListener(BuyPhysicalWithAD);

        BackPanel.onClick.AddListener(()=> { SetActive(false); });
    }

    private void BuyPhysicalWithCoins()
    {
        // The coin purchase passes the price and the amount with true as the third argument; the
        // ad path passes 0 and false.
        GameManager.Shop.GetPhysical(ShopInfo.GetPhysicalNeedCoins, ShopInfo.CoinsGetPhysicalNum,true);
    }
    private void BuyPhysicalWithAD()
    {
        if (!GameManager.AD.IsReady())
        {
            MainUIManager.GetInterface().PlayFadingMessage(MainUIMessage.MSG_ADNotReady);
            return;
        }
        // The callback is set before the ad is shown.
        GameManager.AD.SetADCallback(() => {
            GameManager.Shop.GetPhysical(0, ShopInfo.ADGetPhysicalNum,false);
        });
        GameManager.AD.ShowRewardAd();
    }
}
