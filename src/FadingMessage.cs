/*
 * Pops up a message that grows from a tenth of its size while rising from y -10 to y 50 over 1.5s.
 * It starts fading at 1.2s and destroys itself when the 1.7s sequence ends.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FadingMessage : MonoBehaviour
{
    Vector3 oringPos;
    Vector3 targetPos;

    Text messageText;
    Image panelImage;

    private void Awake()
    {
        messageText = GetComponentInChildren<Text>();
        panelImage = GetComponent<Image>();
        oringPos = new Vector3(0, -10, 0);
        targetPos = new Vector3(0, 0 + 50f, 0);
    }

    private void Start()
    {
        gameObject.transform.localPosition = oringPos;
        gameObject.transform.localScale = new Vector3(0.1f, 0.1f, 1);
        Sequence s = DOTween.Sequence();
        s.Append(transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutCubic));
        s.Join(transform.DOLocalMove(targetPos, 1.5f).SetEase(Ease.OutCubic));
        s.Insert(1.2f, panelImage.DOFade(0, 0.5f).SetEase(Ease.Linear));
        s.Insert(1.2f, messageText.DOFade(0, 0.5f).SetEase(Ease.Linear));
        s.OnComplete(() => { Destroy(gameObject); });
    }

    /// <summary>
    /// Call after instantiation, because messageText is looked up in Awake.
    /// </summary>
    public void SetMessageText(string value)
    {
        messageText.text = value;
    }

}
