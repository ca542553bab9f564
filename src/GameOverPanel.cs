/*
 * Builds the end-of-run results screen from the finished run's statistics: the score, the best
 * score, entries for destroyed plane and building keys, the coin count drawn as digit images, and
 * an ending label and title chosen from the scene's next story ID. Awake wires up the buttons.
 * Start fills the content through Init and then slides the panels into the detail layout. After
 * the ad button's reward ad, the run's coin result is added to the record again and the digits are
 * redrawn at double value. PlayMusic and PlayNodeShake are left for the UI manager to call.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// * 战绩ui
/// </summary>
public class GameOverPanel : MonoBehaviour
{
    [SerializeField] GameObject PanelNode;//对话组件
    [SerializeField] GameObject NormalPanel;//普通面板
    [SerializeField] GameObject DetailPanel;//完全胜利时展开的面板
    [SerializeField] GameObject zhuangshiImg;//装饰
    [SerializeField] Button DetailButton;//展开详细面板
    [SerializeField] Button BackButton;//回到主ui
    [SerializeField] Button PalyADButton;//播放广告获取双倍奖励
    [SerializeField] Image NewRecordImage;//破纪录icon
    [SerializeField] EstimateNode EstimatePerfabs;//战局动画预制体
    [SerializeField] Transform contentTransform;//预制体的content
    
    #region 数值node
    [Header("数值node")]
    [SerializeField] Text AllScoreText_normal;//普通界面得分
    [SerializeField] Text AllScoreText_detail;//详细界面总得分
    [SerializeField] Text ScoredRecordText;//还有得分记录
    [SerializeField] Text JieJuText;//结局
    #endregion

    #region 图片数字
    [Header("图片数字")]
    [SerializeField] Image NumberPerfabs;//图片颜色数字
    [SerializeField] Sprite[] NumberSprite;
    [SerializeField] Transform NumberTransform;//数量parent
    #endregion

    #region 标题图片
    [Header("标题图片")]
    [SerializeField] Image TileImage;
    [SerializeField] Sprite[] TileSprite;
    #endregion

    float normalPanelOrginPos;//普通面板初始位置
    float detailPanelOrginPos;//详细面板初始位置

    float normalPanelDetailPos;//普通面板详细细节
    float detailPanelDetailPos;//详细面板细节

    public System.Action BackToMainUIAction;
    
    int scoreMax;//分数记录
    private float animationTime;
    private bool _detailActive = false;
    /// <summary>
    /// Each change moves both panels and the decoration to the matching Y positions over
    /// animationTime. DetailButton stays disabled until the tween ends, so clicks cannot stack
    /// overlapping moves.
    /// </summary>
    private bool DetailActive
    {
        get => _detailActive;
        set
        {
            _detailActive = value;
            DetailButton.interactable = false;

            Sequence seq = DOTween.Sequence();
            if (_detailActive)
            {
                seq.Append(NormalPanel.transform.DOLocalMoveY(normalPanelDetailPos, animationTime))
                   .Join(DetailPanel.transform.DOLocalMoveY(detailPanelDetailPos, animationTime))
                   .Join(zhuangshiImg.transform.DOLocalMoveY(normalPanelDetailPos, animationTime));
            }
            else
            {
                seq.Append(NormalPanel.transform.DOLocalMoveY(normalPanelOrginPos, animationTime))
                   .Join(DetailPanel.transform.DOLocalMoveY(detailPanelOrginPos, animationTime))
                   .Join(zhuangshiImg.transform.DOLocalMoveY(normalPanelOrginPos, animationTime));
            }

            seq.OnComplete(() => { DetailButton.interactable = true; });
        }
    }

    void Awake()
    {
        DetailButton.onClick.AddListener(() =>
        {
            DetailActive = !DetailActive;
        });

        BackButton.onClick.AddListener(() =>
        {
            BackToMainUIAction?.Invoke();
        });

        PalyADButton.onClick.AddListener(() =>
        {
            if (GameManager.AD)
            {
                // Registered before the ad is shown. Hiding the button inside the callback stops a
                // second claim from this panel.
                GameManager.AD.SetADCallback(() =>
                {
                    // Adds the run's coin result to the record once more. The digits below are
                    // then redrawn as twice that result.
                    GameManager.Record.ChangeCoins(GameManager.TongJi.GetCoinsResult());
                    PalyADButton.gameObject.SetActive(false);

                    int coinsCount = GameManager.TongJi.GetCoinsResult() * 2;
                    string cStr = coinsCount.ToString();
                    // Destroy is deferred to the end of the frame, so childCount and the child
                    // indices stay stable during this loop. The new digits sit alongside the old
                    // ones until those vanish.
                    for (int i = 0; i < NumberTransform.childCount; i++)
                    {
                        Destroy(NumberTransform.GetChild(i).gameObject);
                    }
                    for (int i = 0; i < cStr.Length; i++)
                    {
                        Image Child = Instantiate(NumberPerfabs, NumberTransform);
                        Child.sprite = NumberSprite[cStr[i] - '0'];
                    }
                });

                GameManager.AD.ShowRewardAd();
            }
        });
    }

    void Start()
    {
        Init();
        // Setting this right after Init tweens the panels from their scene positions into the
        // detail layout as the screen opens.
        DetailActive = true;
    }

    public void Init()
    {
        animationTime = 0.3f;
        // Local Y targets for the two layouts. NormalPanel and the decoration share the same
        // values.
        normalPanelOrginPos =  33f;
        detailPanelOrginPos = -18.25f;

        normalPanelDetailPos = 182f;
        detailPanelDetailPos = -200f;

        GetMaxScore();
        SetNodeContent();
        SetAllShuZhi();
    }

    /// <summary>
    /// * 由ui主控制器调用，根据结局播放音乐
    /// </summary>
    public void PlayMusic()
    {
        if (GameManager.Scene.NextAVGID==AVGID.PlaneCrash)
        {
            GameManager.Sound.PlaySound(SoundID.Sd_Lose);
        }
        else
        {
            GameManager.Sound.PlaySound(SoundID.Sd_Win);
        }
    }

    private void GetMaxScore()
    {
        // This run's score is the fallback when there are no records.
        scoreMax = GameManager.TongJi.GetScoreResult();

        SortedSet<Record> records = GameManager.Record.PlayerRecord.Records;
        if (records.Count != 0)
        {
            // Takes the first element in the set's sort order, which is decided by the comparer of
            // the Record set.
            var max = records.GetEnumerator();
            max.MoveNext();
            scoreMax = max.Current.Score;
        }

        if (GameManager.TongJi.isNewRecord)
        {
            // Invoke looks the method up by its name string, so renaming PlayNewRecordAnimation
            // would silently stop the badge from appearing 0.8s later.
            Invoke("PlayNewRecordAnimation", 0.8f);
        }
    }

    void PlayNewRecordAnimation()
    {
        NewRecordImage.gameObject.SetActive(true);
        NewRecordImage.GetComponent<DOTweenAnimation>().DOPlay();
    }

    /// <summary>
    /// 播放对话框动画
    /// </summary>
    public void PlayNodeShake()
    {
        DOTweenAnimation anim = PanelNode.GetComponent<DOTweenAnimation>();
        anim.DOPlay();
    }

    private void SetNodeContent()
    {
        foreach (var key in GameManager.TongJi.DestroyedPlane.Keys)
        {
            var node = Instantiate(EstimatePerfabs, contentTransform);
            // Entries whose InitNode returns false are destroyed, so only keys that the node
            // accepts stay in the list.
            if (!node.InitNode(key))
            {
                Destroy(node.gameObject);
            }
        }

        foreach (var key in GameManager.TongJi.DestroyedBuilding.Keys)
        {
            var node = Instantiate(EstimatePerfabs, contentTransform);
            if (!node.InitNode(key))
            {
                Destroy(node.gameObject);
            }
        }
    }

    /// <summary>
    /// 设置各种数值
    /// </summary>
    private void SetAllShuZhi()
    {
        int allScore = GameManager.TongJi.GetScoreResult();
        AllScoreText_normal.text = "得分:" + allScore.ToString();
        AllScoreText_detail.text = "总分:" + allScore.ToString();
        ScoredRecordText.text = "最高得分:" + scoreMax.ToString();

        SetCoinsNumber();

        SetJieJu();
        SetTileImage();
    }

    /// <summary>
    /// 设置金币数量
    /// </summary>
    private void SetCoinsNumber()
    {
        int coinsCount = GameManager.TongJi.GetCoinsResult();
        string cStr = coinsCount.ToString();
        // Each decimal digit picks its sprite by the character minus '0', so NumberSprite must be
        // ordered 0 to 9. For example, 305 gives sprites 3, 0 and 5.
        for (int i = 0; i < cStr.Length; i++)
        {
            Image Child = Instantiate(NumberPerfabs, NumberTransform);
            Child.sprite = NumberSprite[cStr[i] - '0'];
        }
    }

    /// <summary>
    /// 设置结局文字描述
    /// </summary>
    private void SetJieJu()
    {
        string finalText;

        // Any ID not listed shows "--".
        switch (GameManager.Scene.NextAVGID)
        {
            case AVGID.Arrived:
                {
                    finalText = "达成结局：到达衢州";
                }
                break;
            case AVGID.BadHurt:
                {
                    finalText = "达成结局：恶魔之心";
                }
                break;
            case AVGID.PlaneCrash:
                {
                    finalText = "达成结局：飞机坠毁";
                }
                break;
            case AVGID.ForceToLand:
                {
                    finalText = "达成结局：迫降海参崴";
                }
                break;
            case AVGID.ForcedToSea:
                {
                    finalText = "达成结局：海上迫降";
                }
                break;
            case AVGID.GloriousDead:
                {
                    finalText = "达成结局：光荣牺牲";
                }
                break;
            case AVGID.Escape:
                {
                    finalText = "达成结局：成功逃生";
                }
                break;
            default:
                {
                    finalText = "--";
                }
                break;
        }

        JieJuText.text = finalText;
    }

    private void SetTileImage()
    {
        // Index 0 is used for a plane crash and index 1 for every other ending, the same split
        // PlayMusic uses for the lose and win sounds.
        if (GameManager.Scene.NextAVGID == AVGID.PlaneCrash)
        {
            TileImage.sprite = TileSprite[0];
        }
        else
        {
            TileImage.sprite = TileSprite[1];
        }
    }
}
