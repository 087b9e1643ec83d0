// Stands in for the 2D sprite toolkit's sprite animator: keeps the clip time, advanced once a frame.
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
	public float clipTime;
	public bool Paused;

	public virtual void LateUpdate()
	{
		UpdateAnimation(Time.deltaTime);
	}

	public void UpdateAnimation(float deltaTime)
	{
		if (!Paused)
			clipTime += deltaTime;
	}
}
