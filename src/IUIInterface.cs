/*
 * Contract for UI screens: type, an active toggle with tween callback, startup and data refresh.
 */
using DG.Tweening;
using UnityEngine;

interface IUIInterface
{
    UIType Type { get; }
    bool Active { get; }
    void SetActive(bool _active, TweenCallback AnimationComplete = null);
    void StartUp();
    void UpdateData();
}
