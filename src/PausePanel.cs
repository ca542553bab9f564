/*
 * Runs the in-game pause screen. InitPausePanel must run before anything else: it builds the
 * pressed-sprite states that the music and sound property setters assign, syncs both toggles with
 * GameManager.Sound, wires the buttons, fills the record and item texts, and hides the panel.
 * SetPauseActive then slides the panel in from above, or out below, with DOTween, and switches the
 * nodes on or off to match. The back-to-main button opens a confirmation dialog whose positive
 * callback sends the back-to-main-UI message to the stage.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PausePanel: MonoBehaviour {
    [Header("Pause")]
    [SerializeField]
    private GameObject PauseNode;
    [SerializeField]
    private GameObject PausePanelNode;
    [SerializeField]
    private GameObject BackGround;
    [SerializeField]
    private Button Sound;
    [SerializeField]
    private Button Music;
    [SerializeField]
    private Button Continue;
    [SerializeField]
    private Button Home;
    [SerializeField]
    private Text RecordText;
    [SerializeField]
    private Text TopGunNum;
    [SerializeField]
    private Text BombNum;
    [SerializeField]
    private Text CannonNum;
    [SerializeField]
    private Text TankNum;
    [SerializeField]
    private Button MusicButton;
    [SerializeField]
    private Button SoundButton;
    [SerializeField]
    private Sprite[] MusicSpriteList;
    [SerializeField]
    private Sprite[] SoundSpriteList;
    private SpriteState MusicEnableState;
    private SpriteState MusicDisableState;
    private SpriteState SoundEnableState;
    private SpriteState SoundDisableState;
    /*dialog*/
    [SerializeField]
    private NormalDialog dialog;
    [SerializeField]
    private Button BackMainUiBtn;
    /// <summary>
    /// Reading and writing go straight to GameManager.Sound. Setting the value also swaps the
    /// button's normal sprite and pressed state, so the icon always matches the stored flag.
    /// </summary>
    private bool MusicButtonOn {
        get {
            return GameManager.Sound.IsMusic;
        }
        set {
            GameManager.Sound.IsMusic = value;
            if (value) {
                MusicButton.image.sprite = MusicSpriteList[0];
                MusicButton.spriteState = MusicEnableState;
            }
            else {
                MusicButton.image.sprite = MusicSpriteList[2];
                MusicButton.spriteState = MusicDisableState;
            }
        }
    }
    private bool SoundButtonOn {
        get {
            return GameManager.Sound.IsVolume;
        }
        set {
            GameManager.Sound.IsVolume = value;
            if (value) {
                SoundButton.image.sprite = SoundSpriteList[0];
                SoundButton.spriteState = SoundEnableState;
            }
            else {
                SoundButton.image.sprite = SoundSpriteList[2];
                SoundButton.spriteState = SoundDisableState;
            }
        }
    }
    public void InitPausePanel()
    {
        MusicEnableState = new SpriteState();
        MusicEnableState.pressedSprite = MusicSpriteList[1];
        MusicDisableState = new SpriteState();
        MusicDisableState.pressedSprite = MusicSpriteList[3];
        SoundEnableState = new SpriteState();
        SoundEnableState.pressedSprite = SoundSpriteList[1];
        SoundDisableState = new SpriteState();
        SoundDisableState.pressedSprite = SoundSpriteList[3];
        // Assigning the current flag through the setter only refreshes the icons, since the stored
        // value stays the same.
        MusicButtonOn = GameManager.Sound.IsMusic;
        SoundButtonOn = GameManager.Sound.IsVolume;
        MusicButton.onClick.AddListener(() => {
            MusicButtonOn = !MusicButtonOn;
        });
        SoundButton.onClick.AddListener(() => {
            SoundButtonOn = !SoundButtonOn;
        });
        //点击返回主界面按钮
        BackMainUiBtn.onClick.AddListener(OnDialog);
        //Init Record;
        PlayerRecord record = GameManager.Record.PlayerRecord;
        //设置record分数
        var recordEnumerator = record.Records.GetEnumerator();
        // The best-score text shows only the first entry the Records enumerator yields.
        recordEnumerator.MoveNext();
        RecordText.text = recordEnumerator.Current.Score.ToString();
        TopGunNum.text = string.Format(MainUIMessage.Msg_ItemNum, "旋转机炮", record.playerUnit.TopCannon.ToString());
        BombNum.text = string.Format(MainUIMessage.Msg_ItemNum, "炸弹", record.playerUnit.MaxBombNum.ToString());
        CannonNum.text = string.Format(MainUIMessage.Msg_ItemNum, "机炮", record.playerUnit.CannonNum.ToString());
        TankNum.text = string.Format(MainUIMessage.Msg_ItemNum, "油箱", record.playerUnit.TankNum.ToString());
        
        PauseNode.SetActive(false);
        // Starting with _active false matches the hidden node, so the first SetPauseActive(true)
        // is not skipped by the early return.
        _active = false;
    }

    private bool _active;

    public void SetPauseActive(bool value) {
        // Repeating the current state does nothing, so a running slide is not restarted.
        if (value == _active) {
            return;
        }
        _active = value;
        // A slide still running is stopped, so an old exit cannot hide the panel just shown.
        PausePanelNode.transform.DOKill();
        if (_active) {
            PauseNode.SetActive(true);
            BackGround.SetActive(true);
            // Entering: the panel starts at y 740 and moves to 0 in 0.4 s, with an OutBack
            // overshoot.
            PausePanelNode.transform.localPosition = new Vector3(0, 740, 0);
            PausePanelNode.transform.DOLocalMoveY(0, 0.4f).SetEase(Ease.OutBack);
        }
        else {
            // Leaving: the panel slides to y -760 with InBack, and the background and root are
            // hidden only after the slide ends.
            PausePanelNode.transform.DOLocalMoveY(-760, 0.4f).SetEase(Ease.InBack)
                         .OnComplete(() => {
                             BackGround.SetActive(false);
                             PauseNode.SetActive(false);
                         });
        }
    }


    /// <summary>
    /// 1:弹出Dialog
    /// 2:返回主菜单
    /// </summary>
    private void OnDialog()
    {
        // A new dialog is created under the stage UI canvas on each click. Only the positive
        // answer has a callback, which sends the return message with no payload.
        NormalDialog ins = Instantiate(dialog, StageManager.GetInstance().UI.CanvasTransform);
        ins.SetTitle("返回主菜单");
        ins.SetContent("确认返回主菜单？（本局游戏不会有任何收益）");
        ins.OnPositiveCallBack = () => StageManager.GetInstance().SendMsgToStage(StageMsg.MSG_BACKTOMAINUI, null);
    }
}
