/*
 * Covers the results screen's scene changes with a full-screen image fade. When the scene manager
 * reports the scene loaded, the image fades from opaque to clear in 0.3 s and is destroyed. When
 * the game-over panel asks to go back, the image fades to opaque in 0.8 s and then the main scene
 * loads. Handlers are added in Awake and removed in OnDestroy, so neither event reaches a
 * destroyed object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class EstimateController : MonoBehaviour
{
    [SerializeField] private Image SwitchImage;
    private Image switchImage;
    [SerializeField] private GameOverPanel OverPanel;
    [SerializeField] private Canvas HUDCanvas;
    public Transform CanvasTransform
    {
        get { return HUDCanvas.transform; }
    }


    private void Awake()
    {
        OverPanel.BackToMainUIAction += OnSceneExit;
        GameManager.Scene.LoadFinalEstimateAction += OnSceneLoadded;
    }
    private void OnDestroy()
    {
        OverPanel.BackToMainUIAction -= OnSceneExit;
        GameManager.Scene.LoadFinalEstimateAction -= OnSceneLoadded;
    }
    private void OnSceneLoadded()
    {
        PlaySwitchAnimation(true);
    }
    private void OnSceneExit()
    {
        PlaySwitchAnimation(false);
    }
    private void PlaySwitchAnimation(bool enter)
    {
        // The image is created lazily, and created again after the enter fade has destroyed it.
        if (switchImage == null)
        {
            switchImage = Instantiate(SwitchImage, CanvasTransform);
            switchImage.transform.localPosition = Vector3.zero;
        }
        if (enter == true)
        {
            switchImage.color = new Color(1, 1, 1, 1);
            switchImage.DOFade(0, 0.3f).SetEase(Ease.InCubic).OnComplete(() =>
            {
                if (switchImage != null)
                    Destroy(switchImage.gameObject);
            });
        }
        else
        {
            switchImage.color = new Color(1, 1, 1, 0);
            switchImage.DOFade(1, 0.8f).SetEase(Ease.OutCubic).OnComplete(() =>
            {
                GameManager.Scene.LoadMainScene(false);
            });
        }
    }
}
