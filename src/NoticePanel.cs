/*
 * Slides the notice into view with its title and content only while GameManager.NoticeShowed is
 * false, then sets the flag. The back button slides it down to -960 and gives touch back to the
 * main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NoticePanel : MonoBehaviour
{
    public Button BackButton;

    public TextFit title;
    public TextFit Content;
    private void Start()
    {
        if (!GameManager.NoticeShowed)
        {
            title.text = Notice.Notice_Title;
            Content.text = Notice.Notice_Content;
            transform.parent.DOLocalMoveY(0f,0.5f).SetEase(Ease.OutCubic);
            GameManager.NoticeShowed = true;
        }
        BackButton.onClick.AddListener(OnBackButtonClick);
    }


    public void OnBackButtonClick()
    {
        transform.parent.DOLocalMoveY(-960f, 0.5f).SetEase(Ease.OutCubic);
        MainUIManager.GetInterface().EnableTouch();
    }
}
