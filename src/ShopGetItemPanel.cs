/*
 * Popup for upgrading a shop item. Init reads the player's level for the item and takes that
 * level's value and the next one from GameManager.Shop.ItemLevelNum. It draws the two values as
 * digit rows under separate nodes. The buy button asks GameManager.Shop.GetItem; only a true
 * result closes the panel and raises FreshNodeAction, which ShopUI uses to refresh the matching
 * node.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ShopGetItemPanel : MonoBehaviour
{
    [SerializeField]
    private Button backPanel;
    [SerializeField]
    private Image panel;
    [SerializeField]
    private Image itemImage;
    [SerializeField]
    private Transform currentLevelImgNode;
    [SerializeField]
    private Transform updateLevelImgNode;
    [SerializeField]
    private Text priceText;
    [SerializeField]
    private Text titleText;
    [SerializeField]
    private Button getButton;
    [SerializeField]
    private Image NumberPerfabs;

    private List<Image> leftList;
    private List<Image> rightList;

    private ShopItemInfo itemInfo;

    public event System.Action<ShopItemInfo> FreshNodeAction;

    private Vector3 originScal;

    /// <summary>
    /// Item value at the player's current level, drawn in the left row.
    /// </summary>
    private int currentNum;

    /// <summary>
    /// Item value at the next level, drawn in the right row.
    /// </summary>
    private int LevelUpNum;

    private string leftStr;
    private string rightStr;

    /// <summary>
    /// Cached in Awake, so every later Init reads levels from this same object.
    /// </summary>
    private PlayerRecord record;

    private void Awake()
    {
        record = GameManager.Record.PlayerRecord;
        originScal = new Vector3(0.7f, 0.7f, 1);
        getButton.onClick.AddListener(GetItem);
        backPanel.onClick.AddListener(OnClose);
        leftList = new List<Image>();
        rightList = new List<Image>();
        gameObject.SetActive(false);
    }
    public ShopGetItemPanel Init(ShopItemInfo info)
    {
        itemInfo = info;
        int price = GameManager.Shop.GetItemPrice(itemInfo.itemType);
        itemImage.sprite = Resources.Load<Sprite>(itemInfo.bigImgPath);
        currentNum = GameManager.Shop.ItemLevelNum[(int)itemInfo.itemType][record.ShopLevelList[(int)itemInfo.itemType]];
        leftStr = currentNum.ToString();
        // Reads index level + 1, so the item must be below its last level; ShopUI.OnOpenGetItem
        // checks the level against ShopInfo.MaxLevelList before calling Init.
        LevelUpNum = GameManager.Shop.ItemLevelNum[(int)itemInfo.itemType][record.ShopLevelList[(int)itemInfo.itemType]+1];
        rightStr = LevelUpNum.ToString();
        titleText.text = "升级" + itemInfo.itemName;
        priceText.text = price.ToString();
        InitNumImage();
        return this;
    }

    /// <summary>
    /// Uses the same reuse scheme as the coin panel, run once per row. For current 50 and next 100,
    /// the left row shows 5, 0 and the right row shows 1, 0, 0. Images from the previous Init are
    /// reused, and extras are destroyed from the end.
    /// </summary>
    private void InitNumImage()
    {
        int oldCount = leftList.Count;
        int newCount = leftStr.Length;
        for (int i = 0; i < newCount; ++i)
        {
            if (oldCount > i)
            {
                leftList[i].sprite = MainUIManager.Shop.NumSprite[leftStr[i] - '0'];
            }
            else
            {
                Image image = Instantiate(NumberPerfabs, currentLevelImgNode);
                image.sprite = MainUIManager.Shop.NumSprite[leftStr[i] - '0'];
                leftList.Add(image);
            }
        }
        for (; oldCount > newCount; --oldCount)
        {
            Destroy(leftList[oldCount - 1].gameObject);
            leftList.RemoveAt(oldCount - 1);
        }



        oldCount = rightList.Count;
        newCount = rightStr.Length;
        for (int i = 0; i < newCount; ++i)
        {
            if (oldCount > i)
            {
                rightList[i].sprite = MainUIManager.Shop.NumSprite[rightStr[i] - '0'];
            }
            else
            {
                Image image = Instantiate(NumberPerfabs, updateLevelImgNode);
                image.sprite = MainUIManager.Shop.NumSprite[rightStr[i] - '0'];
                rightList.Add(image);
            }
        }
        for (; oldCount > newCount; --oldCount)
        {
            Destroy(rightList[oldCount - 1].gameObject);
            rightList.RemoveAt(oldCount - 1);
        }
    }



    /// <summary>
    /// On failure nothing changes and the panel stays open. On success it hides first, then raises
    /// FreshNodeAction.
    /// </summary>
    private void GetItem()
    {
        if (GameManager.Shop.GetItem(itemInfo))
        {
            OnClose();
            FreshNodeAction?.Invoke(itemInfo);
        }
    }


    public void OnClose()
    {
        gameObject.SetActive(false);
    }

    public void OnOpen()
    {
        gameObject.SetActive(true);
        panel.transform.localScale = originScal;
        panel.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
    }
}
