/*
 * Fills a dialogue panel through setters and types the text out: SetContent resets the reveal
 * state and Update advances it each frame, so a new SetContent restarts typing from the first
 * character. In() plays one DOTween sequence that ends by destroying the object, using the
 * positions InitDialoggPos stored, so that call must come first.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 人物对话框：名字、头像与台词。In() 从原始位置滑到显示位置，停留几秒后滑回并销毁自身；
/// 没有调用 In() 的对话框（AVG）一直保留。
/// </summary>
public class PersonDialogg : MonoBehaviour
{
    [SerializeField] private Text NameText;
    [SerializeField] private Text ContentText;
    [SerializeField] private Image HeadImage;
    private Vector3 displayPos;//显示位置
    private Vector3 originPos;//原始位置
    private const float StayTime = 3f;//停留时间
    private string content;
    private int shownChars;
    private int charsPerFrame;

    public void InitDialoggPos(Vector3 display, Vector3 origin)
    {
        displayPos = display;
        originPos = origin;
    }

    public void In()
    {
        transform.localPosition = originPos;
        // The sequence lasts 4 s: 0.5 s in, StayTime of 3 s, then 0.5 s out. If positions were
        // never set, both are zero, so the panel stays still but is still destroyed.
        Sequence s = DOTween.Sequence();
        s.Append(transform.DOLocalMove(displayPos, 0.5f).SetEase(Ease.OutCubic));
        s.AppendInterval(StayTime);
        s.Append(transform.DOLocalMove(originPos, 0.5f).SetEase(Ease.InCubic));
        s.OnComplete(() => Destroy(gameObject));
    }

    public void SetContent(string text)
    {
        SetContent(text, text.Length);
    }

    /// <summary>
    /// 打字效果：每帧显示 n 个字
    /// </summary>
    public void SetContent(string text, int n)
    {
        content = text;
        charsPerFrame = n;
        shownChars = 0;
        Update();
    }

    private void Update()
    {
        if (content == null || shownChars >= content.Length)
            return;
        // With 10 characters and n = 3, successive frames show 3, 6, 9 and then 10 characters. An
        // n of 0 never reveals anything.
        shownChars = Mathf.Min(shownChars + charsPerFrame, content.Length);
        ContentText.text = content.Substring(0, shownChars);
    }

    public void SetName(string name)
    {
        NameText.text = name;
    }

    public void SetHead(string path)
    {
        HeadImage.sprite = Resources.Load<Sprite>(path);
    }

    /// <summary>
    /// 旁白模式：不显示名字和头像
    /// </summary>
    public void PangbaiMode(bool pangbai)
    {
        NameText.gameObject.SetActive(!pangbai);
        HeadImage.gameObject.SetActive(!pangbai);
    }
}
