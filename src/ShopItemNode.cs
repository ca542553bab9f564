/*
 * One upgradable item in the shop list. Init loads its icon and the lit and unlit lamp sprites,
 * and turns on one lamp per level above zero. FreshLevel then lights as many lamps as the player's
 * level, and FreshPrice shows the upgrade price, or "---" at the top level. The button raises
 * OnOpenGetItemPanelAction.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopItemNode : MonoBehaviour
{
    [SerializeField]
    private Image itemImage;
    [SerializeField]
    private GameObject dengNode;
    [SerializeField]
    private Text priceText;
    [SerializeField]
    private Button getButton;

    private List<Image> levelImages;
    private ShopItemInfo ItemInfo;
    public ShopItemType ItemType { get; private set; }
    public int maxLevel { get; set; }
    public int currentLevel { get; set; }
    private Sprite levelEnableSprite;
    private Sprite LevelDisableSprite;
    public event System.Action<ShopItemInfo> OnOpenGetItemPanelAction;
    public ShopItemNode Init(ShopItemInfo Info)
    {
        levelImages = new List<Image>();
        getButton.onClick.AddListener(OnOpenGetPanel);

        levelEnableSprite = Resources.Load<Sprite>("Images/UI/shop/Item/img_deng_1");
        LevelDisableSprite = Resources.Load<Sprite>("Images/UI/shop/Item/img_deng_0");


        ItemInfo = Info;
        ItemType = ItemInfo.itemType;
        itemImage.sprite = Resources.Load<Sprite>(ItemInfo.ImgPath);
        // The level table's length minus one; a table of 6 values gives maxLevel 5.
        maxLevel = GameManager.Shop.ItemLevelNum[(int)ItemInfo.itemType].Count-1;
        currentLevel = GameManager.Record.PlayerRecord.ShopLevelList[(int)ItemInfo.itemType];
        // The loop starts at index 1, so the first Image found (dengNode's own, if it has one) is
        // not used as a lamp. Lamps past maxLevel are hidden.
        Image[] images = dengNode.GetComponentsInChildren<Image>();
        for(int i = 1;i<images.Length;++ i)
        {
            if(i<=maxLevel)
            {
                images[i].gameObject.SetActive(true);
                levelImages.Add(images[i]);
            }
            else
            {
                images[i].gameObject.SetActive(false);
            }
        }
        FreshLevel();
        FreshPrice();
        return this;
    }

    /// <summary>
    /// Uses the cached currentLevel, which only FreshLevel rereads. ShopUI subscribes FreshNode
    /// before FreshPrice, so after an upgrade the level is refreshed before the price is chosen.
    /// </summary>
    public void FreshPrice()
    {
        if(currentLevel<maxLevel)
        {
            int price = GameManager.Shop.GetItemPrice(ItemInfo.itemType);
            priceText.text = price.ToString();
        }
        else
        {
            priceText.text = "---";

        }
    }
    public void FreshLevel()
    {
        currentLevel = GameManager.Record.PlayerRecord.ShopLevelList[(int)ItemInfo.itemType];
        // With currentLevel 2, lamps 0 and 1 get the lit sprite and the rest get the unlit one.
        for(int i = 0;i<levelImages.Count;++i)
        {
            if(i < currentLevel)
            {
                levelImages[i].sprite = levelEnableSprite;
            }
            else
            {
                levelImages[i].sprite = LevelDisableSprite;
            }
        }
    }
    private void OnOpenGetPanel()
    {
        OnOpenGetItemPanelAction?.Invoke(ItemInfo);
    }
}
