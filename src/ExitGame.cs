using UnityEngine;

// 退出游戏
public class ExitGame : MonoBehaviour
{
    private float startFadingTimep;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (startFadingTimep == 0)
            {
                startFadingTimep = Time.time;

            }
            else
            {
                Application.Quit();
            }

        }
        if (Time.time - startFadingTimep >= 1)
        {
            startFadingTimep = 0;
        }
    }
}
