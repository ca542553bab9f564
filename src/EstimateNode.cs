using UnityEngine;
using UnityEngine.UI;

public class EstimateNode : MonoBehaviour
{
    [SerializeField] private Image NodeImage;
    [SerializeField] private Text NumText;
    [SerializeField] private Text RecordText;   

    private string itemImgPath;
    private int num;
    private int score;
    private void Awake()
    {
        // InitNode appends a file name to this path, so each node is initialised once.
        itemImgPath = "Images/Estimate/ItemImg/";
        num = 0;
        score = 0;
    }
    /// <summary>
    /// Returns false for an unknown id or a count of -1, leaving the texts and the image untouched.
    /// Score is count times the per-target value: 3 ships (38) give 3 × 50 = 150.
    /// </summary>
    public bool InitNode(int _id)
    {
        int s = 1;
        switch (_id)
        {
            case 20:
                itemImgPath += "feiji1";
                s = 40;
                break;
            case 21:
                itemImgPath += "plane_01";
                s = 80;
                break;
            case 30:
                itemImgPath += "minfang";
                // This target's value is negative, so destroying 2 subtracts 100.
                s = -50;
                break;
            case 31:
                itemImgPath += "gongchang";
                s = 40;
                break;
            case 32:
                itemImgPath += "junshijidi";
                s = 80;
                break;
            case 33:
                itemImgPath += "fangkongpao";
                s = 20;
                break;
            case 34:
                itemImgPath += "shengshe";
                s = 20;
                break;
            case 35:
                itemImgPath += "leidazhan";
                s = 30;
                break;
            case 36:
                itemImgPath += "huanggong";
                s = 500;
                break;
            case 37:
                itemImgPath += "hospital";
                s = 40;
                break;
            case 38:
                itemImgPath += "ship";
                s = 50;
                break;
            case 39:
                itemImgPath += "war_ship";
                s = 100;
                break;
            case 40:
                itemImgPath += "oil_tank";
                s = 40;
                break;
            default:
                return false;
        }
        num = GameManager.TongJi.GetDestoryNum(_id);
        if ( num == -1)
            return false;
        score = num * s;
        NumText.text = "x" + num.ToString();
        RecordText.text = score.ToString();
        NodeImage.sprite = Resources.Load<Sprite>(itemImgPath);
        return true;
    }
}
