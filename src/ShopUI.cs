/*
 * Shop screen controller. StartUp takes the sale lists from GameManager.Shop, creates one node per
 * item and per coin pack, and subscribes to their button events. A press opens a shared upgrade or
 * coin panel, which is created under the main canvas on first use and reinitialised on later
 * presses. After a successful upgrade, every node of that item type is refreshed, and SetActive
 * slides the screen in or out.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ShopUI : MonoBehaviour, IUIInterface
{

    [SerializeField]
    private GameObject ObjectNode;
    [SerializeField]
    private ShopCoinsNode coinsPrefabs;
    [SerializeField]
    private ShopItemNode itemPrefabs;
    [SerializeField]
    private Transform planeNode;
    [SerializeField]
    private Transform itemNode;
    [SerializeField]
    private Transform coinsNode;

    public Sprite[] NumSprite;



    [SerializeField]
    private ShopGetItemPanel ItemPanelPerfabs;
 
    [SerializeField]
    private ShopGetCoinsPanel CoinsPanelPerfabs;

    private ShopGetItemPanel ItemPanel;
    private ShopGetCoinsPanel CoinsPanel;
    public UIType Type { get; private set; }
    public bool Active { get; private set; }
    private List<ShopItemInfo> saleItemlist;
    private List<ShopCoinsInfo> saleCoinslist;
    private List<ShopItemNode> itemNodeList;
    private List<ShopCoinsNode> coinsNodeList;

    /// <summary>
    /// Returns early when the state does not change. The callback runs right away in both branches,
    /// not when the 0.5 s tween ends. Showing moves the screen to y -47; hiding leaves it active
    /// and only moves it to -920.
    /// </summary>
    public void SetActive(bool _active, TweenCallback AnimationComplete = null)
    {
        if (Active == _active)
            return;

        Active = _active;

        if (Active)
        {
            ObjectNode.SetActive(Active);
            ObjectNode.transform.DOLocalMoveY(-47, 0.5f).SetEase(Ease.OutCubic);
            AnimationComplete?.Invoke();
        }
        else
        {
            AnimationComplete?.Invoke();
            ObjectNode.transform.DOLocalMoveY(-920, 0.5f).SetEase(Ease.OutCubic);
        }
    }

    public void StartUp()
    {
        Type = UIType.Shop;

        saleItemlist = GameManager.Shop.SaleItemList;
        saleCoinslist = GameManager.Shop.SaleCoinsList;
        itemNodeList = new List<ShopItemNode>();
        coinsNodeList = new List<ShopCoinsNode>();
        InitNode();
        // Starting false lets the first SetActive(true) pass the early-return check and run the
        // slide-in.
        Active = false;
    }
    public void UpdateData()
    {

    }


    private void InitNode()
    {
        foreach (var item in saleItemlist)
        {

            ShopItemNode node;
            // addPhysic items go under planeNode; all other items go under itemNode.
            if (item.itemType == ShopItemType.addPhysic)
            {
                node = Instantiate(itemPrefabs, planeNode).Init(item);
            }
            else
            {
                node = Instantiate(itemPrefabs, itemNode).Init(item);
            }
            node.OnOpenGetItemPanelAction += OnOpenGetItem;
            itemNodeList.Add(node);
        }

        foreach (var item in saleCoinslist)
        {
            ShopCoinsNode node = Instantiate(coinsPrefabs, coinsNode).Init(item);
            node.OnOpenGetCoinsPanelAction += OnOpenGetCoins;
            coinsNodeList.Add(node);
        }
    }

    private void OnOpenGetItem(ShopItemInfo info)
    {
        // Items at or above their listed maximum only show a message. Returning here skips
        // ShopGetItemPanel.Init, which reads the next level's value.
        if(GameManager.Record.PlayerRecord.ShopLevelList[(int)info.itemType]>= ShopInfo.MaxLevelList[(int)info.itemType])
        {
            MainUIManager.GetInterface().PlayFadingMessage(MainUIMessage.MSG_MaxLevel);
            return;
        }
        GameManager.Sound.PlaySound(SoundID.Sd_Buy);
        // The panel is made and its events are subscribed only here, so later presses reuse it
        // without adding handlers twice. FreshNode is added before FreshPrice, so it runs first.
        if (ItemPanel == null)
        {
            ItemPanel = Instantiate(ItemPanelPerfabs, MainUIManager.GetInterface().CanvasTransform).Init(info);
            ItemPanel.FreshNodeAction += FreshNode;
            ItemPanel.FreshNodeAction += FreshPrice;
            ItemPanel.OnOpen();
        }
        else
        {
            ItemPanel.Init(info);
            ItemPanel.OnOpen();
        }
    }
    private void FreshNode(ShopItemInfo info)
    {
        foreach (var item in itemNodeList)
        {
            if (item.ItemType == info.itemType)
            {
                item.FreshLevel();
            }
        }
    }
    private void FreshPrice(ShopItemInfo info)
    {
        foreach (var item in itemNodeList)
        {
            if (item.ItemType == info.itemType)
            {
                item.FreshPrice();
            }
        }
    }

    private void OnOpenGetCoins(ShopCoinsInfo info)
    {
        GameManager.Sound.PlaySound(SoundID.Sd_Buy);
        if (CoinsPanel == null)
        {
            CoinsPanel = Instantiate(CoinsPanelPerfabs, MainUIManager.GetInterface().CanvasTransform).Init(info);
            CoinsPanel.OnOpen();
        }
        else
        {
            CoinsPanel.Init(info);
            CoinsPanel.OnOpen();
        }
    }
}
