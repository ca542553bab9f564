/*
 * Shows a floating coin or stamina gain. The object starts at the matching counter in the title
 * bar, drops 60 units, fades its icon and text, then destroys itself. Call InitFading right after
 * instantiating, before Start runs, and subscribe to AnimationBegin by then as well, since that
 * event fires in Start.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FadingCoins : MonoBehaviour
{
    public event System.Action AnimationBegin;
    public event System.Action AnimationComplete;

    Image fadingSprite;

    Vector3 _coinsPos;
    Vector3 _physicalPos;
    Vector3 targetCoinsPos;
    Vector3 targetPhysicalPos;
    Vector3 targetPos;

    Text text;

    FadingCoinsType fadingType;


    /// <summary>
    /// Runs during Instantiate, so text is already found when InitFading writes to it.
    /// </summary>
    private void Awake()
    {
        text = GetComponent<Text>();
        fadingSprite = GetComponentInChildren<Image>();

        _coinsPos = MainUIManager.Title.CoinsInfoTransform.localPosition;
        _physicalPos = MainUIManager.Title.PhysicalInfoTransform.localPosition;

        targetCoinsPos = new Vector3(_coinsPos.x, _coinsPos.y - 60, _coinsPos.z);
        targetPhysicalPos = new Vector3(_physicalPos.x, _physicalPos.y - 60, _physicalPos.z);
    }

    private void Start()
    {
        // For any other type the sprite is left unchanged and targetPos stays at zero.
        switch (fadingType)
        {
            case FadingCoinsType.Coins:
                {
                    fadingSprite.sprite = Resources.Load<Sprite>("Images/UI/TileUI/img_coins");
                    transform.localPosition = _coinsPos;
                    targetPos = targetCoinsPos;
                }
                break;
            case FadingCoinsType.Physical:
                {
                    fadingSprite.sprite = Resources.Load<Sprite>("Images/UI/TileUI/img_physical");
                    transform.localPosition = _physicalPos;
                    targetPos = targetPhysicalPos;
                }
                break;
        }

        Sequence s = DOTween.Sequence();

        // Moves for 0.5s, then the icon and text fade together over 0.3s. AnimationComplete fires
        // just before the object is destroyed.
        s.Append(transform.DOLocalMove(targetPos, 0.5f).SetEase(Ease.OutCubic));
        s.Append(fadingSprite.DOFade(0, 0.3f).SetEase(Ease.Linear));
        s.Join(text.DOFade(0, 0.3f).SetEase(Ease.Linear));

        AnimationBegin?.Invoke();
        s.OnComplete(() =>
        {
            AnimationComplete?.Invoke();
            Destroy(gameObject);
        });
    }

    /// <summary>
    /// * 初始化
    /// </summary>
    /// <param name="type">那种类型(金币or体力)</param>
    /// <param name="textValue">text字符串</param>
    /// <returns>本体</returns>
    public FadingCoins InitFading(FadingCoinsType type, string textValue)
    {
        fadingType = type;
        text.text = textValue;

        return this;
    }


}
