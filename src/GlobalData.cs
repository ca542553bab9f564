/*
 * Constants for UI animation timing, physical regeneration and play cost, and an invincibility
 * duration.
 */
using UnityEngine;

public class GlobalData
{
    public const float WhiteTime = 0.3f;
    public const float TilteAnimationTime = 0.5f;
    public const float PanelAnimationTime = 0.2f;
    public const int RefPhysicalTime = 60;
    public const int PlayGameNeedPhysical = 3;
    /// <summary>
    /// Invincible is a double initialized from a float literal.
    /// </summary>
    public const double Invincible = 2.0f;
}
