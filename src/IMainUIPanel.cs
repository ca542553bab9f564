/*
 * Contract for main-menu panels that report their type and toggle with an optional tween callback.
 */
using DG.Tweening;
using UnityEngine;

public interface IMainUIPanel
{
    PanelType Type { get; }
    bool Active { get; }
    void SetActive(bool _active, TweenCallback OnAnimationComplete = null);
}
