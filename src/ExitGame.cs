/*
 * Quits the application when Escape is pressed twice within about one second; a single press is
 * forgotten once a second has passed since it.
 */
using UnityEngine;

// 退出游戏
public class ExitGame : MonoBehaviour
{
    private float firstEscapeTime;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (firstEscapeTime == 0)
            {
                firstEscapeTime = Time.time;

            }
            else
            {
                Application.Quit();
            }

        }
        if (Time.time - firstEscapeTime >= 1)
        {
            firstEscapeTime = 0;
        }
    }
}
