/*
 * Popup for buying a coin pack. Init fills the title, icon and price and draws the coin amount as
 * one digit image per character. OnOpen shows the panel with a scale-up tween, and the buy button
 * passes the amount and price to GameManager.Shop.GetCoins. Awake hides the panel, so it stays
 * hidden until OnOpen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ShopGetCoinsPanel : MonoBehaviour
{
    [SerializeField]
    private Text title;
    [SerializeField]
    private Image coinsImg;
    [SerializeField]
    private Text priceText;
    [SerializeField]
    private Button getButton;
    [SerializeField]
    private Transform addNumImgNode;
    [SerializeField]
    private Button backButtonPanel;
    [SerializeField]
    private Image NumberImgPerfabs;
    [SerializeField]
    private Image panel;
    private string addNum;
    /// <summary>
    /// Digit images currently under addNumImgNode, in display order; kept between Init calls so
    /// they can be reused.
    /// </summary>
    private List<Image> NumList;
    private ShopCoinsInfo coinsInfo;
    private Vector3 originScal;
    private void Awake()
    {
        NumList = new List<Image>();
        originScal = new Vector3(0.7f, 0.7f, 1);
        getButton.onClick.AddListener(GetCoins);
        backButtonPanel.onClick.AddListener(OnClose);
        gameObject.SetActive(false);
    }
    public ShopGetCoinsPanel Init(ShopCoinsInfo info)
    {
        coinsInfo = info;
        title.text = "获取" + coinsInfo.CoinsName;
        coinsImg.sprite = Resources.Load<Sprite>(coinsInfo.ImgPath);
        priceText.text = coinsInfo.price.ToString();
        addNum = coinsInfo.addNum.ToString();
        InitAddNumImage();

        return this;
    }
    /// <summary>
    /// Reuses existing digit images and creates or destroys only the difference. For 120 after a
    /// four-digit amount, the first three images get sprites 1, 2 and 0, and the fourth is
    /// destroyed. Each character minus '0' indexes NumSprite, so the amount must be non-negative
    /// and NumSprite must cover digits 0 to 9.
    /// </summary>
    private void InitAddNumImage()
    {
        int oldCount = NumList.Count;
        int newCount = addNum.Length;
        for (int i = 0; i < newCount; ++i)
        {
            if (oldCount > i)
            {
                NumList[i].sprite = MainUIManager.Shop.NumSprite[addNum[i] - '0'];
            }
            else
            {
                Image image = Instantiate(NumberImgPerfabs, addNumImgNode);
                image.sprite = MainUIManager.Shop.NumSprite[addNum[i] - '0'];
                NumList.Add(image);
            }
        }
        // Removes from the end so the remaining indices stay valid while the list shrinks.
        for (; oldCount > newCount; --oldCount)
        {
            Destroy(NumList[oldCount - 1].gameObject);
            NumList.RemoveAt(oldCount - 1);
        }
    }
    private void ClearList()
    {
        for (int i = NumList.Count - 1; i >= 0; --i)
        {
            Destroy(NumList[i].gameObject);
        }
        NumList.Clear();
    }
    private void GetCoins()
    {
        GameManager.Shop.GetCoins(coinsInfo.addNum, coinsInfo.price, true);
    }

    public void OnOpen()
    {
        gameObject.SetActive(true);
        panel.transform.localScale = originScal;
        panel.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
    }
    public void OnClose()
    {
        gameObject.SetActive(false);
    }
}
