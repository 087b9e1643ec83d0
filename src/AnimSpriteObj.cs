/// <summary>
/// Game object that draws nothing during play and is only visible in the editor.
/// </summary>
public class AnimSpriteObj: PigGameObj
{
	public AnimSpriteObj()
	{
	}

	public override void Draw()
	{

	}

	public override void EditorDraw()
	{
		// Without a current animation, it falls back to drawing frame 0 of currentAnim through the
		// camera.
		if (currentAnimation != null)
		{
			currentAnimation.Draw(0, pos, angle, origin, scale, color);
		}
		else
		{
			DrawSpriteAnimCamera(currentAnim, 0);
		}

		if (needsEditorAngleArrow)
		{
			MidGame.DrawForwardArrow(pos, angle, Alpha());
		}
	}
}
