/*
 * Shows one coin pack in the shop by filling its icon, amount and price from a ShopCoinsInfo. A
 * press of its button is passed on as an event carrying that same info, so the owner can open the
 * purchase panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopCoinsNode : MonoBehaviour
{
    [SerializeField]
    private Image coinsImage;
    [SerializeField]
    private Text addNumText;
    [SerializeField]
    private Text priceText;
    [SerializeField]
    private Button getButton;
    public ShopCoinsType CoinsType { get; private set; }
    private ShopCoinsInfo coinsInfo;

    public event System.Action<ShopCoinsInfo> OnOpenGetCoinsPanelAction;
    private void Awake()
    {

        getButton.onClick.AddListener(OnOpenGetPanel);
    }

    /// <summary>
    /// Returns itself so a caller can chain it straight after Instantiate.
    /// </summary>
    public ShopCoinsNode Init(ShopCoinsInfo Info)
    {

        coinsInfo = Info;
        CoinsType = coinsInfo.coinsType;
        coinsImage.sprite = Resources.Load<Sprite>(coinsInfo.ImgPath);
        addNumText.text = coinsInfo.addNum.ToString();
        priceText.text = coinsInfo.price.ToString();
        return this;
    }
    private void OnOpenGetPanel()
    {
        OnOpenGetCoinsPanelAction?.Invoke(coinsInfo);
    }
}
