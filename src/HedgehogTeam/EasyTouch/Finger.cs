/*
 * Extends BaseFinger with per-finger tap count, touch phase, previous position, start time,
 * gesture and swipe direction.
 */
namespace HedgehogTeam.EasyTouch
{
	using UnityEngine;
	
	/// <summary>
	/// Finger.
	/// </summary>
	public class Finger : BaseFinger 
	{	
		public float startTimeAction;
		public Vector2 oldPosition;
		public int tapCount;
		public TouchPhase phase;
		
		public EasyTouch.GestureType gesture;
		
		public EasyTouch.SwipeDirection oldSwipeType;
	}
}
