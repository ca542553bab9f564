// Stand-in for the EasyTouch plug-in (HedgehogTeam.EasyTouch): not the plug-in. It holds the types
// that the game's Finger and UiUpdator name; no touch input is read here.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class BaseFinger
    {
        public int fingerIndex;
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    public class EasyTouch : MonoBehaviour
    {
        public enum GestureType
        {
            Tap,
            Drag,
            Swipe,
            None
        }

        public enum SwipeDirection
        {
            None,
            Left,
            Right,
            Up,
            Down,
            Other
        }
    }
}

public class ETCJoystick : MonoBehaviour
{
    public bool activated;
}
