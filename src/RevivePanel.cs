/*
 * Shows the revive offer after the player fails. SetActive makes the panel pop in from 0.7 scale,
 * or hides it at once, and the optional callback runs either way. The coin, ad and cancel routes
 * each call playerUpdator.Revive, passing true for the two revive routes and false for cancel, and
 * then hide the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RevivePanel : MonoBehaviour {
    public PanelType Type { get; private set; }
    [SerializeField]
    private Button BackPanel;
    [SerializeField]
    private Button Btn_CoinsBuy;
    [SerializeField]
    private Button Btn_ADBuy;
    [SerializeField]
    private PlayerUpdator playerUpdator;
    private Vector3 originScal;
    public bool Active { get; private set;}

    public void SetActive(bool _active, TweenCallback OnAnimationComplete = null) {
        // When the panel is already in the requested state, the callback still runs at once, so
        // callers can rely on it.
        if (Active == _active) {
            if (OnAnimationComplete != null)
                OnAnimationComplete();
            return;
        }
        Active = _active;
        if (Active) {
            // The price is drawn with a red rich-text color tag when the player's coins are below
            // the revive cost.
            if (GameManager.Record.PlayerRecord.nCoins < ShopInfo.CoinsGetReviveNum)
                Btn_CoinsBuy.GetComponentInChildren<Text>().text = "<color=red>" + ShopInfo.CoinsGetReviveNum + "</color>";
            else
                Btn_CoinsBuy.GetComponentInChildren<Text>().text = ShopInfo.CoinsGetReviveNum + "";
            gameObject.SetActive(Active);
            transform.localScale = originScal;
            // The panel scales from 0.7 to 1 in 0.2 s, and the callback fires only after that
            // animation.
            transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack).OnComplete(OnAnimationComplete);
        }
        else {
            gameObject.SetActive(Active);
            OnAnimationComplete?.Invoke();
        }
    }

    void Awake() {
        // Init runs in Awake, so originScal and the listeners are set before any SetActive call.
        Init();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    void Init() {
        Type = PanelType.Physical;
        originScal = new Vector3(0.7f, 0.7f, 1);
        Btn_CoinsBuy.onClick.AddListener(ReviveWithCoins);
        Btn_ADBuy.onClick.AddListener(ReviveWithAD);
        BackPanel.onClick.AddListener(()=> {
            OnCancelRevive();
        });
    }

    /// <summary>
    /// 花费金币复活
    /// </summary>
    void ReviveWithCoins() {
        // With too few coins the click does nothing and the panel stays open. Otherwise the
        // negated cost is passed to GetCoins before reviving.
        if (GameManager.Record.PlayerRecord.nCoins >= ShopInfo.CoinsGetReviveNum) {
            GameManager.Shop.GetCoins(-ShopInfo.CoinsGetReviveNum, ShopInfo.CoinsGetReviveNum, true);
            playerUpdator.Revive(true);
            SetActive(false);
        }
    }

    /// <summary>
    /// 看广告复活
    /// </summary>
    void ReviveWithAD() {
        // The revive callback is registered before the ad is shown, and it runs only when the ad
        // manager invokes it.
        GameManager.AD.SetADCallback(() => {
            playerUpdator.Revive(true);
            SetActive(false);
        });
        GameManager.AD.ShowRewardAd();
    }

    public void OnCancelRevive() {
        playerUpdator.Revive(false);
        SetActive(false);
    }
}
