/*
 * Turns pointer events on a UI element into press, release and exit callbacks, plus a callback
 * that repeats while the pointer stays held. OnPointerDown sets isDown and stamps the time. Update
 * then fires OnPointerTimeDownAction whenever more than delay seconds of scaled game time have
 * passed. OnPointerUp or OnPointerExit clears isDown, which stops the repeats.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

/// <summary>
/// 记录一个按钮的被按下时间
/// </summary>
public class ButtonPress : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    /// <summary>
    /// 按下
    /// </summary>
    private bool isDown;

    /// <summary>
    /// 上一次被按下的时间
    /// </summary>
    private float lastIsDownTime;

    /// <summary>
    /// 两次 按下状态回调的时间间隔
    /// </summary>
    private float delay = 0.2f;

    public event Action OnPointerDownActiion;

    public event Action OnPointerUpAction;

    public event Action OnPointerExitAction;

    public event Action OnPointerTimeDownAction;

    public void SetDelay(float time)
    {
        delay = time;
    }

    private void Update()
    {
        if (isDown)
        {
            // With delay 0.2 and a press at 1.0 s, the first repeat fires on the first frame past
            // 1.2 s and the stamp moves to that frame, so repeats follow frame timing rather than
            // exact multiples.
            if (Time.time - lastIsDownTime > delay)
            {
                if (OnPointerTimeDownAction != null)
                    OnPointerTimeDownAction();
                lastIsDownTime = Time.time;

            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        //按下
        isDown = true;
        //记录按下时间
        lastIsDownTime = Time.time;
        //执行
        if (OnPointerDownActiion != null)
            OnPointerDownActiion();

    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isDown = false;
        if (OnPointerUpAction != null)
            OnPointerUpAction();

    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isDown = false;
        if (OnPointerExitAction != null)
            OnPointerExitAction();
    }
}
