/*
 * Fills one row of the record list. The rank picks the sprite path by appending the number to
 * PathData.RecordPanel. The method returns itself so it can be chained after Instantiate.
 */
using UnityEngine;
using UnityEngine.UI;
public class RecordNode : MonoBehaviour
{
    [SerializeField]
    private Image rankingImg;
    [SerializeField]
    private Text scoreText;
    [SerializeField]
    private Text timeText;


    public RecordNode Init(int ranking, Record record)
    {
        rankingImg.sprite = Resources.Load<Sprite>(PathData.RecordPanel+ranking);
        scoreText.text = record.Score.ToString();
        timeText.text = record.Time.ToString();
        return this;
    }
}
