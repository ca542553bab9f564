/*
 * Runs a settings popup with music and sound toggles backed by the SoundManager's flags. Setting
 * either property writes the flag and slides its bar to 0 when on or to -70 when off over 0.2
 * seconds. The button stays non-interactable until the slide ends, so clicks during the slide are
 * ignored. Init applies the current flags once to place the bars.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class SettingPanel : MonoBehaviour, IMainUIPanel
{
    public PanelType Type { get; private set; }

    public bool Active { get; private set; }

    [SerializeField]
    private GameObject MusicBar;
    [SerializeField]
    private GameObject SoundBar;
    [SerializeField]
    private Button BackPanel;
    [SerializeField]
    private Button MusicButton;
    [SerializeField]
    private Button SoundButton;

    private Vector3 originScal;

    private float barHidenPos;

    /// <summary>
    /// Taken in Awake before Init, because the property setters use it.
    /// </summary>
    private SoundManager sound;

    public bool IsMusic
    {
        get
        {
            return sound.IsMusic;
        }
        private set
        {
            sound.IsMusic = value;
            MusicButton.interactable = false;
            if (value)
            {

                MusicBar.transform.DOLocalMoveX(0f, 0.2f).OnComplete(() =>
                {
                    MusicButton.interactable = true;
                });
            }
            else
            {
                MusicBar.transform.DOLocalMoveX(barHidenPos, 0.2f).OnComplete(() =>
                {
                    MusicButton.interactable = true;
                });
            }
        }
    }
    public bool IsSound
    {
        get
        {
            return sound.IsVolume;
        }
        private set
        {
            sound.IsVolume = value;
            SoundButton.interactable = false;
            if (value)
            {
                SoundBar.transform.DOLocalMoveX(0f, 0.2f).OnComplete(() =>
                {
                    SoundButton.interactable = true;
                });
            }
            else
            {
                SoundBar.transform.DOLocalMoveX(barHidenPos, 0.2f).OnComplete(() =>
                {
                    SoundButton.interactable = true;
                });
            }
        }
    }

    public void SetActive(bool _active, TweenCallback OnAnimationComplete = null)
    {
        if (Active == _active)
        {
            OnAnimationComplete?.Invoke();
            return;
        }
        Active = _active;
        if (Active)
        {
            BackPanel.gameObject.SetActive(Active);
            transform.localScale = originScal;
            transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack).OnComplete(OnAnimationComplete);
        }
        else
        {
            BackPanel.gameObject.SetActive(Active);
            OnAnimationComplete?.Invoke();
        }
    }
    private void Awake()
    {
        sound = GameManager.Sound;
        Init();
        Active = true;
    }
    private void Init()
    {
        Type = PanelType.Setting;
        originScal = new Vector3(0.7f, 0.7f, 1f);

        // This must be set before the property assignments below, which slide to it.
        barHidenPos = -70f;
        // Writing the current value back only positions the bar to match the stored flag.
        IsMusic = sound.IsMusic;
        IsSound = sound.IsVolume;

        BackPanel.onClick.AddListener(()=> { SetActive(false); });
        MusicButton.onClick.AddListener(() =>
        {
            // The flag flips before the click sound plays.
            IsMusic = !IsMusic;
            sound.PlaySound(SoundID.Sd_Btn0);
        });
        SoundButton.onClick.AddListener(()=> {
            // The same order applies to the sound toggle.
            IsSound = !IsSound;
            sound.PlaySound(SoundID.Sd_Btn0);
        });
    }
}
