/*
 * Fills one row of the results screen for a single destroyed element type. InitNode picks a sprite
 * name and a per-item score for the element ID. It then asks GameManager.TongJi for the destroyed
 * count and writes the count, the total score and the sprite into the row's UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class EstimateNode : MonoBehaviour
{
    [SerializeField] private Image NodeImage;
    [SerializeField] private Text NumText;
    [SerializeField] private Text RecordText;   

    /// <summary>
    /// Starts as the base folder set in Awake; InitNode appends the sprite name to it, so Awake
    /// must run first.
    /// </summary>
    private string itemImgPath;
    private int num;
    private int score;
    private void Awake()
    {
        itemImgPath = PathData.EstimateItems;
        num = 0;
        score = 0;
    }
    /// <summary>
    /// Returns true only after the UI is filled; an ID with no case, or a count lookup returning
    /// -1, returns false and leaves the UI untouched.
    /// </summary>
    public bool InitNode(int _id)
    {
        int s = 1;
        switch (_id)
        {
            case (int)ElementID.NormalPlane:
                itemImgPath += "feiji1";
                s = ElementScore.NormalPlane;
                break;
            case (int)ElementID.ShenFengPlane:
                itemImgPath += "plane_01";
                s = ElementScore.ShenFengPlane;
                break;
            case (int)ElementID.House:
                itemImgPath += "minfang";
                s = ElementScore.House;
                break;
            case (int)ElementID.Factory:
                itemImgPath += "gongchang";
                s = ElementScore.Factory;
                break;
            case (int)ElementID.MilitarBase:
                itemImgPath += "junshijidi";
                s = ElementScore.MilitarBase;
                break;
            case (int)ElementID.FlakCannon:
                itemImgPath += "fangkongpao";
                s = ElementScore.FlakCannon;
                break;
            case (int)ElementID.Jinja:
                itemImgPath += "shengshe";
                s = ElementScore.Jinja;
                break;
            case (int)ElementID.RadarStation:
                itemImgPath += "leidazhan";
                s = ElementScore.RadarStation;
                break;
            case (int)ElementID.ImperialPalace:
                itemImgPath += "huanggong";
                s = ElementScore.ImperialPalace;
                break;
            case (int)ElementID.Hospital:
                itemImgPath += "hospital";
                s = ElementScore.Hospital;
                break;
            case (int)ElementID.Ship:
                itemImgPath += "ship";
                s = ElementScore.Ship;
                break;
            case (int)ElementID.WarShip:
                itemImgPath += "war_ship";
                s = ElementScore.WarShip;
                break;
            case (int)ElementID.OilTank:
                itemImgPath += "oil_tank";
                s = ElementScore.OilTank;
                break;
            default:
                return false;
        }
        num = GameManager.TongJi.GetDestoryNum(_id);
        if ( num == -1)
            return false;
        // For example, a count of 3 with a per-item score of 50 shows "x3" and "150".
        score = num * s;
        NumText.text = "x" + num.ToString();
        RecordText.text = score.ToString();
        // A path with no matching asset makes Resources.Load return null, which clears the image.
        NodeImage.sprite = Resources.Load<Sprite>(itemImgPath);
        return true;
    }
}
