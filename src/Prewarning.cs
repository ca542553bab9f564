/*
 * Caches its SpriteRenderer on Start; its Update does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// 离开起点预警
/// </summary>
public class Prewarning : MonoBehaviour
{
    /// <summary>
    /// img
    /// </summary>
    private SpriteRenderer IMG;

    private void Start()
    {
        IMG = GetComponent<SpriteRenderer>();
    }
    private void Update()
    {
    }
}
