using UnityEngine;

/// <summary>
/// abstraction of UnityEngine.Touch, 
/// also simulates one action for mouse users
/// </summary>
public struct tk2dUITouch {
	/// <summary>
	/// Fixed finger id given to the simulated mouse touch.
	/// </summary>
	public const int MOUSE_POINTER_FINGER_ID = 9999;
	
	/// <summary>
	/// Chaining to this() is needed before auto-properties can be assigned in a struct constructor.
	/// </summary>
	public tk2dUITouch(TouchPhase _phase, int _fingerId, Vector2 _position, Vector2 _deltaPosition, float _deltaTime) : this() {
		phase = _phase;
		fingerId = _fingerId;
		position = _position;
		deltaPosition = _deltaPosition;
		deltaTime = _deltaTime;
	}
	
	public tk2dUITouch(UnityEngine.Touch touch) : this() {
		phase = touch.phase;
		fingerId = touch.fingerId;
		position = touch.position;
		deltaPosition = touch.deltaPosition;
		deltaTime = touch.deltaTime;
	}
	
	public TouchPhase phase {get;private set;}
	public int fingerId {get;private set;}
	public Vector2 position {get;private set;}
	public Vector2 deltaPosition {get;private set;}
	public float deltaTime {get;private set;}
	
	// Since Touch is a struct, it's too big to be passed in the SendMessage cleanly
	// We're using ToString to pass the touch between SendMessage
	public override string ToString()
	{
		// Vector2 text itself contains a comma, so a reader of this string cannot simply split on
		// every comma.
		return phase.ToString() + "," + fingerId + ","+ position + "," + deltaPosition + "," + deltaTime;
	}
}
