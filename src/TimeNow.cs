/*
 * Shows a physical-recovery time, given in seconds, as mm:ss on this Text. The object is shown
 * when recovery starts and hidden when it ends. All of this is driven by GameManager events that
 * are subscribed in Awake and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeNow : MonoBehaviour
{
    private Text text;
    private string str_min;
    private string str_ss;
    void Awake()
    {
        text = GetComponent<Text>();

        GameManager.StartRecoverPhysicalHandle += ShowTime;
        GameManager.EndRecoverPhysicalHandle += HideTime;
        GameManager.FreshPhysicalRecoverTimeAction += FormatTimeText;
    }

    private void OnDestroy()
    {
        GameManager.StartRecoverPhysicalHandle -= ShowTime;
        GameManager.EndRecoverPhysicalHandle -= HideTime;
        GameManager.FreshPhysicalRecoverTimeAction -= FormatTimeText;
    }
    void FormatTimeText(int time)
    {
        if (time < 0)
            return;

        // 125 gives 2 minutes and 5 seconds, shown as "02:05"; 6000 gives 100 minutes, shown as
        // "100:00".
        int mins = time / 60;
        str_min = mins < 10 ? "0" + mins.ToString() : mins.ToString();
        int ss = time % 60;
        str_ss = ss < 10 ? "0" + ss.ToString() : ss.ToString();
        text.text = str_min + ":" + str_ss;
    }

    void ShowTime()
    {
        gameObject.SetActive(true);
        FormatTimeText(GameManager.GetInstance().PhysicalTime);
    }

    void HideTime()
    {
        gameObject.SetActive(false);
    }
}
