/*
 * Sprite animator for UI that keeps animating by real time, even when game time is scaled.
 */
using UnityEngine;

[AddComponentMenu("2D Toolkit/UI/Core/tk2dUISpriteAnimator")]
public sealed class tk2dUISpriteAnimator: tk2dSpriteAnimator
{
    /// <summary>
    /// Advances by tk2dUITime.deltaTime, which is worked out from real time with the timeScale
    /// divided out.
    /// </summary>
    public override void LateUpdate() {
		UpdateAnimation(tk2dUITime.deltaTime);
    }
}
