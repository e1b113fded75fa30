// Stand-in for the Lean Touch input library (namespace Lean.Touch): the static finger events that the
// game subscribes to, raised by the example's tap and hold commands, and the finger's world point.
using System;
using UnityEngine;

namespace Lean.Touch
{
	public class LeanFinger
	{
		public bool IsOverGui;
		readonly Vector3 worldPosition;

		public LeanFinger(Vector3 worldPosition, bool isOverGui)
		{
			this.worldPosition = worldPosition;
			IsOverGui = isOverGui;
		}

		/// <summary>The camera is orthographic, so the distance changes nothing.</summary>
		public Vector3 GetWorldPosition(float distance)
		{
			return worldPosition;
		}
	}

	public class LeanTouch
	{
		public static event Action<LeanFinger> OnFingerSet;
		public static event Action<LeanFinger> OnFingerUp;
		public static event Action<LeanFinger> OnFingerTap;

		/// <summary>One frame of a finger: set while it is down, up when it is lifted, tap for a short touch.</summary>
		public static void Raise(LeanFinger finger, bool set, bool up, bool tap)
		{
			if(set)
				OnFingerSet?.Invoke(finger);
			if(up)
				OnFingerUp?.Invoke(finger);
			if(tap)
				OnFingerTap?.Invoke(finger);
		}
	}
}
