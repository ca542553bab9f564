/*
 * Swings the object's z rotation to -60 degrees and back forever, 1.5 seconds per leg with sine
 * easing, using a DOTween yoyo loop.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 往复旋转
/// </summary>
public class Rotating : MonoBehaviour
{
    private Vector3 RotateData;

    private float speed;

    private void Start()
    {
        RotateData = new Vector3(0, 0, 30);
        speed = 10;
        transform.DORotate(new Vector3(0, 0, -60), 1.5f, RotateMode.Fast).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
    }

    private void Update()
    {
    }
}
