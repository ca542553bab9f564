/*
 * Plays a scripted dialogue sequence chosen by GameManager.Scene.NextAVGID. Awake reads the XML
 * config and queues the Unit entries whose ID matches. It then shows the first unit and starts the
 * matching music. Each click on Controller shows and removes the next unit, cross-fading between
 * two background images. A click after the last unit fades a cover image in and then asks the
 * scene manager for the next scene; the scene manager's load event fades that cover image out.
 */
using System.Collections.Generic;
using System.Xml;
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AVG_System : MonoBehaviour
{
    /// <summary>
    /// Queue of units still to show; ShowUnit always reads and then removes index 0.
    /// </summary>
    private List<AvgUnit> AvgUnits;
    private XmlNodeList RootNode;
    /// <summary>
    /// Name and Head are keyed by the Person number in the XML; only keys 0 and 1 exist, so any
    /// other Person value throws KeyNotFoundException in GetUnits.
    /// </summary>
    private Dictionary<int, string> Name;
    private Dictionary<int, string> Head;
    [SerializeField] private Button Controller;
    [SerializeField] private PersonDialogg PERSON;
    [SerializeField] private Image SwitchImage;
    private Image switchImage;
    [SerializeField] private Canvas HUDCanvas;
    /// <summary>
    /// Index (0 or 1) of the background image now faded in; the other image receives the next
    /// sprite.
    /// </summary>
    private int CurImg;
    [SerializeField]private List<Image> BkImages;

    private void Awake()
    {
        GameManager.Scene.LoadAvgSceneAction += LoadedAvgScene;
        CurImg = 0;
        // Image 1 starts transparent, so only image 0 is visible before the first cross-fade.
        BkImages[1].color = new Color(1, 1, 1, 0);
        AvgUnits = new List<AvgUnit>();
        Name = new Dictionary<int, string>();
        Head = new Dictionary<int, string>();
        Name.Add(0, "杜立特");
        Head.Add(0, "dulite");
        Name.Add(1, "飞行员");
        Head.Add(1, "broHead");

        XmlDocument doc = new XmlDocument();
        doc.Load(GameManager.Config.avgConfigStream);
        XmlNode root = doc.SelectSingleNode("Avg");
        RootNode = root.ChildNodes;
        GetAvgData();
        Controller.onClick.AddListener(GetClicked);
        // The first unit's background goes straight into image 0; ShowUnit then loads the same
        // sprite into image 1 and cross-fades, so both sides of that first fade show the same
        // picture.
        if(AvgUnits[0].BK != "")
        {
            BkImages[0].sprite = Resources.Load<Sprite>(PathData.Avg + AvgUnits[0].BK);
        }
        ShowUnit();
        PlayAVGMusic();

        // XmlDocument.Load leaves the shared stream at its end; rewinding lets the next load read
        // it from the start.
        GameManager.Config.avgConfigStream.Position = 0;
    }
    private void OnDestroy()
    {
        GameManager.Scene.LoadAvgSceneAction -= LoadedAvgScene;
    }
    /// <summary>
    /// IDs not listed fall to default and return, leaving any music already playing unchanged.
    /// </summary>
    private void PlayAVGMusic()
    {
        switch (GameManager.Scene.NextAVGID)
        {
            case AVGID.GameStart:
                GameManager.Sound.PlayMusic(MusicID.Msc_StartMusic);
                break;
            case AVGID.PlaneCrash:
                GameManager.Sound.PlayMusic(MusicID.Msc_ending_crash);
                break;
            case AVGID.Arrived:
                GameManager.Sound.PlayMusic(MusicID.Msc_ending_arrive_quzhou);
                break;
            case AVGID.ForceToLand:
                GameManager.Sound.PlayMusic(MusicID.Msc_ending_pojiang_hasen);
                break;
            case AVGID.BadHurt:
                GameManager.Sound.PlayMusic(MusicID.Msc_ending_tokyo_trial);
                break;
            case AVGID.ForcedToSea:
                GameManager.Sound.PlayMusic(MusicID.Msc_ending_pojiang_sea);
                break;
            case AVGID.Escape:
                GameManager.Sound.PlayMusic(MusicID.Msc_ending_escape);
                break;
            case AVGID.GloriousDead:
                GameManager.Sound.PlayMusic(MusicID.Msc_ending_sacrifice);
                break;
            default:
                return;
        }
    }
    public void LoadedAvgScene()
    {
        PlaySwitchAnimation(true);
    }
    /// <summary>
    /// The cover image is created on first use; after the enter fade destroys it, Unity's null
    /// check makes the field compare equal to null, so a later call builds a new one. Entering
    /// fades from opaque to clear in 0.3 s; leaving fades from clear to opaque in 1 s and only then
    /// loads the next scene.
    /// </summary>
    private void PlaySwitchAnimation(bool enter)
    {
        if (switchImage == null)
        {
            switchImage = Instantiate(SwitchImage, HUDCanvas.transform);
            switchImage.transform.localPosition = Vector3.zero;
        }
        // A fade still running is stopped, so only the newest one loads the next scene.
        switchImage.DOKill();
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
            switchImage.DOFade(1, 1).SetEase(Ease.OutCubic).OnComplete(() =>
            {
                GameManager.Scene.LoadAvgNextScene();
            });
        }
    }
    private void ShowUnit()
    {
        // Type 0 and 1 pick the two dialogue modes; the default of -1 from AvgUnit, or any other
        // value, keeps the previous mode.
        if (AvgUnits[0].Type == 0)
        {
            PERSON.PangbaiMode(false);
        }
        else if (AvgUnits[0].Type == 1)
        {
            PERSON.PangbaiMode(true);
        }
        if (AvgUnits[0].BK != "")
        {
            // With CurImg 0, the sprite loads into image 1, image 0 fades out, image 1 fades in,
            // and CurImg becomes 1 at once, so a click during the fade starts from image 1.
            BkImages[CurImg != 0 ? 0 : 1].sprite = Resources.Load<Sprite>(PathData.Avg + AvgUnits[0].BK);
            BkImages[CurImg].DOFade(0, 1);
            CurImg = CurImg != 0 ? 0 : 1;
            BkImages[CurImg].DOFade(1, 1);
        }
        // Empty fields keep the head, name or background from earlier units, so the XML needs them
        // only where they change.
        if (AvgUnits[0].HeadImg != "")
        {
            PERSON.SetHead(ConfigLocation.Heads + AvgUnits[0].HeadImg);
        }
        if (AvgUnits[0].Name != "")
        {
            PERSON.SetName(AvgUnits[0].Name);
        }
        PERSON.SetContent(AvgUnits[0].Content,1);
        // Removing the shown unit is what advances the sequence; GetClicked checks the count to
        // know when it has ended.
        AvgUnits.RemoveAt(0);
    }

    /// <summary>
    /// For each child of the root, the loop looks for its ID element: a mismatch stops scanning
    /// that node, and a match appends all of its units. Several nodes with the same ID append their
    /// units in document order.
    /// </summary>
    private void GetAvgData()
    {
        for (int i = 0; i < RootNode.Count; i++)
        {
            XmlNode avgNode = RootNode.Item(i);
            foreach (XmlNode child in avgNode)
            {
                if (child.Name == "ID")
                {
                    if (int.Parse(child.InnerText) != (int)GameManager.Scene.NextAVGID)
                        break;
                    GetUnits(avgNode);
                }
            }
        }
    }

    private void GetUnits(XmlNode node)
    {
        foreach (XmlNode unitNode in node)
        {
            if (unitNode.Name == "Unit")
            {
                AvgUnit u = new AvgUnit();
                // Unknown element names are ignored, and a missing Content stays null.
                foreach (XmlNode field in unitNode)
                {
                    switch (field.Name)
                    {
                        case "Type":
                            u.Type = int.Parse(field.InnerText);
                            break;
                        case "Content":
                            u.Content = field.InnerText;
                            break;
                        case "Person":
                            u.HeadImg = Head[int.Parse(field.InnerText)];
                            u.Name = Name[int.Parse(field.InnerText)];
                            break;
                        case "BkImages":
                            u.BK = field.InnerText;
                            break;
                    }
                }
                AvgUnits.Add(u);
            }
        }
    }
    /// <summary>
    /// The last unit is removed as it is shown, so the click after it ends the sequence.
    /// </summary>
    private void GetClicked()
    {
        if (AvgUnits.Count == 0)
        {
            Skip();
            return;
        }
        ShowUnit();
    }

    public void Skip()
    {
        PlaySwitchAnimation(false);
    }
}

/// <summary>
/// One dialogue step. Empty strings and a Type of -1 mark fields absent from the XML, and ShowUnit
/// checks for these before applying a field.
/// </summary>
public class AvgUnit
{
    public int Type;
    public string Content;
    public string HeadImg;
    public string Name;
    public string BK;

    public AvgUnit()
    {
        HeadImg = "";
        Name = "";
        BK = "";
        Type = -1;
    }
}
