using UnityEngine;

//	A touch the menus can change: Unity's Touch is read-only (see CheckButtons)
public class CustomTouch
{
	public int fingerId;
	public Vector2 position;
	public TouchPhase phase;
	public Vector2 delta;
	public float time;
}
