/*
 * A value copy of one touch: finger, position, movement, timing, taps and phase.
 */
using UnityEngine;

public struct FTouch
{		
	public int fingerId;
	
	public Vector2 position;
	public Vector2 deltaPosition;
	
	public float deltaTime;
	
	public int tapCount;
	
	public TouchPhase phase;
}
