/*
 * Drives an on-screen cursor sprite from mouse movement. The cursor either spins or steps through
 * a strip of frame sprites, and it is kept inside the game screen or wrapped around it. Update
 * reads InputUpdater deltas, adds them to pos, limits pos, and writes the result back to the
 * system cursor with Y flipped, so pos and the hardware cursor stay in step. Draw then places an
 * external Unity transform in screen pixels if one is set, or else draws the current frame sprite.
 * The static fields apply to every cursor.
 */
using UnityEngine;


public sealed class MouseCursor : HudSprite
{
	/// <summary>
	/// Caps the length of the offset kept from the player in control type 2, and is multiplied by
	/// camera zoom: at zoom 1.5 the cap is 300.
	/// </summary>
	private static float maxKeyboardMouseDist = 200f;
	private static float spinSpeed = 0.1f;
	public static bool forceMouseScreenClamp = true;
	
	public static Transform unityCursor = null;

	HudSprite[] anims;
	int frameIndex;
	float animTime;
	/// <summary>
	/// Holds mouse movement summed relative to the player, used to rebuild pos each update while
	/// the main player's control type is 2.
	/// </summary>
	Vec2 keyboardMouseAddPos = new Vec2(0);
	
	public bool spinsNoAnim = true;
	
	public MouseCursor(string resourceId) : base(resourceId)
	{
		
	}
	
	public MouseCursor(string resourceId, int startFrameX, int startFrameY, int frameWidth, int frameHeight, int animCount) : base(resourceId, startFrameX, startFrameY, frameWidth, frameHeight)
	{
		anims = new HudSprite[animCount];
		for(int i = 0; i < anims.Length; i++)
		{
			// Frame i sits i frame widths to the right of the start, on the same row: with
			// startFrameX 0 and width 32, the frames start at 0, 32 and 64.
			anims[i] = new HudSprite(resourceId, startFrameX+i*frameWidth, startFrameY, frameWidth, frameHeight);
			anims[i].cellWidth = frameWidth;
			anims[i].cellHeight = frameHeight;
			anims[i].scale.set(2f);
			anims[i].origin.set(0.5f);
			anims[i].LoadContent();
		}
		
		// Starts stopped; in animation mode, Update starts it when a mouse button is held.
		StopAnim();
		
		pos.set(InputUpdater.getX(), MidGame.GetInputY());
	}
	
	public static MouseCursor MouseCursorSetup(string resourceId, int startX, int startY, int cellW, int cellH, float scaleX, int animCount)
	{
		MouseCursor mouseCursor = new MouseCursor(resourceId, startX, startY, cellW, cellH, animCount);
		mouseCursor.cellWidth = cellW;
		mouseCursor.cellHeight = cellH;
		mouseCursor.scale.set(2f);
		mouseCursor.origin.set(0.5f);
		mouseCursor.LoadContent();
		return mouseCursor;
	}
	
	public override void Scale(float uniformValue)
	{
		scale.x = uniformValue;
		scale.y = uniformValue;
		// Keeps every frame sprite at the cursor's scale, because Draw may draw a frame instead of
		// the cursor itself.
		for(int i = 0; i < anims.Length; i++)
		{
			anims[i].scale.set(uniformValue);
		}
	}
	
	public void SetOrigin(Vec2 newOrigin)
	{
		for(int i = 0; i < anims.Length; i++)
		{
			anims[i].origin.set(newOrigin);
		}
		
		origin.set(newOrigin);
	}
	
	public void PlayAnim()
	{
		frameIndex = 0;
		animTime = 0;
		animPlaying = true;
	}
	
	public void PlayIfStoppedAnim()
	{
		// Unlike PlayAnim, this leaves a running animation where it is instead of restarting it at
		// frame 0.
		if(!animPlaying)
		{
			frameIndex = 0;
			animTime = 0;
			animPlaying = true;
		}
	}
	
	/// <summary>
	/// Frame duration in step units: with steps of 16 a frame advances on the 19th update (304
	/// &gt;= 300), and the overshoot is dropped when animTime resets to 0.
	/// </summary>
	float nextFrameTime = 300;
	bool animPlaying = true;
	public bool loopsAnim = true;
	public void StopAnim()
	{
		animPlaying = false;
	}
	
	public void ResumeAnim()
	{
		animPlaying = true;
	}
	
	void UpdateAnim(float timestep)
	{
		if(animPlaying)
		{
			animTime += timestep;
			if(animTime >= nextFrameTime)
			{
				animTime = 0;
				frameIndex++;
				if(frameIndex >= anims.Length)
				{
					if(loopsAnim)
					{
						frameIndex = 0;
					}
					else
					{
						// Non-looping playback holds the last frame and stops.
						frameIndex = anims.Length-1;
						animPlaying = false;
					}
				}
			}
		}
	}

	public static float GetMousePosX()
	{
		return InputUpdater.getX();
	}
	
	public static float GetMousePosY()
	{
		// Flips the raw input Y: with GameHeight 720, a raw Y of 100 gives 620.
		return CalnoLioBase.GameHeight - InputUpdater.getY();
	}
	
	public void UpdateMouseToPlayer()
	{
		pos.set(MidGame.CurrentPlayer().pos);
		// Removing the camera offset turns the player's world position into screen space; the
		// system cursor is then moved there with Y flipped back.
		pos.subtract(PigGameBase.camera2D.pos);
		
		float sx = 1f;
		float sy = 1f;
		InputUpdater.setCursorPosition((int)(pos.x * 1f / sx), CalnoLioBase.GameHeight - (int)(pos.y * 1f / sy));
	}
	
	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		
		if(spinsNoAnim)
		{
			// The spin rate is per step; holding boost adds three times more, so the cursor turns
			// four times as fast.
			angle += spinSpeed * frameTime.GetStep();
			if(MidGame.staticMidGame.ActionBoostPressed(0))
			{
				angle += 3f * spinSpeed * frameTime.GetStep();
			}
		}
		else
		{
			UpdateAnim(frameTime.GetStep());
			if(UnityEngine.Input.GetMouseButton(0) || UnityEngine.Input.GetMouseButton(1))
			{
				if(!animPlaying)
				{
					PlayAnim();
				}
			}
			else if(loopsAnim)
			{
				// Releasing the buttons stops a looping animation on its current frame, while a
				// non-looping one runs until UpdateAnim stops it.
				StopAnim();
			}
		}
		
		if(forceMouseScreenClamp)
		{
			if(MidGame.controlTypePlayer[MidGame.controlTypeMainPlayer] == 2 && MidGame.staticMidGame.getCurrentMenu() == null)
			{
				// With control type 2 and no menu open, pos is rebuilt from the player position
				// plus the stored offset, so the cursor follows the player.
				pos.set(MidGame.CurrentPlayer().pos);
				pos.add(keyboardMouseAddPos);
				pos.subtract(PigGameBase.camera2D.pos);
			}
			
			float sx = 1f;
			float sy = 1f;
			float opX = sx * InputUpdater.getDeltaX();
			float opY = sy * InputUpdater.getDeltaY();

			if(MidGame.staticMidGame.dpadTouchControls == false)
			{
				opX *= MidGame.mouseSensitivity;
				opY *= MidGame.mouseSensitivity;
			}
			
			pos.add(opX, opY);
			
			// The same delta grows the stored offset; normalizing and then rescaling caps its
			// length and keeps its direction.
			keyboardMouseAddPos.add(opX, opY);
			if(keyboardMouseAddPos.length() > maxKeyboardMouseDist * PigGameBase.camera2D.zoom)
			{
				keyboardMouseAddPos.normalize();
				keyboardMouseAddPos.multiply(maxKeyboardMouseDist * PigGameBase.camera2D.zoom);
			}
			
			if(MidGame.staticMidGame.dpadTouchControls == true)
			{
				// With d-pad touch controls the cursor jumps by half the screen near an edge
				// instead of stopping; the top limit is lowered by half of letterboxYHalf.
				bool wrapped = false;
				float edge = 3f;
				
				if(pos.x < edge)
				{
					pos.x += 0.5f * CalnoLioBase.GameWidth;
					wrapped = true;
				}
				else if(pos.x > CalnoLioBase.GameWidth - edge)
				{
					pos.x -= 0.5f * CalnoLioBase.GameWidth;
					wrapped = true;
				}
				
				if(pos.y < edge + 0.5f * MidGame.letterboxYHalf)
				{
					pos.y += 0.5f * CalnoLioBase.GameHeight;
					wrapped = true;
				}
				else if(pos.y > MidGame.letterboxYBottomStart - edge)
				{
					pos.y -= 0.5f * MidGame.letterboxYBottomStart;
					wrapped = true;
				}
				
				if(wrapped)
				{
					InputUpdater.setCursorPosition((int)(pos.x * 1f/sx), CalnoLioBase.GameHeight - (int)(pos.y * 1f/sy));
				}
			}
			else
			{
				bool clamped = false;
				float edge = 3f;
				
				// Otherwise pos is held 3 units inside the screen, and the bottom limit is
				// letterboxYBottomStart.
				if(pos.x < edge)
				{
					pos.x = edge;
					clamped = true;
				}
				else if(pos.x > CalnoLioBase.GameWidth - edge)
				{
					pos.x = CalnoLioBase.GameWidth - edge;
					clamped = true;
				}
				
				if(pos.y < edge)
				{
					pos.y = edge;
					clamped = true;
				}
				else if(pos.y > MidGame.letterboxYBottomStart - edge)
				{
					pos.y = MidGame.letterboxYBottomStart - edge;
					clamped = true;
				}
				
				{
					// This branch writes pos back to the system cursor on every update, whether or
					// not it was clamped.
					InputUpdater.setCursorPosition((int)(pos.x * 1f/sx), CalnoLioBase.GameHeight - (int)(pos.y * 1f/sy));
				}
			}
		}
	}
	
	public override void Draw()
	{
		if(!drawOn)
		{
			return;
		}
		
		if(unityCursor != null)
		{
			// The game area is fitted to the window by the larger of the two ratios: for a
			// 1920x1080 game on a 960x720 window byScale is 2, so game X 1920 maps to
			// (1920-960)/2+480 = 960 pixels.
			float scaleX = (CalnoLioBase.GameWidth * 1f) / Screen.width;
			float scaleY = (CalnoLioBase.GameHeight * 1f) / Screen.height;
			
			float byScale = Mathf.Max(scaleX, scaleY);
			
			unityCursor.position = new Vector3((pos.x - CalnoLioBase.GameWidth/2f) / byScale + Screen.width/2f, Screen.height - ((pos.y - CalnoLioBase.GameHeight/2f) / byScale + Screen.height/2f), 0);
			unityCursor.rotation = Quaternion.Euler(0, 0, 360f - angle);
			
			unityCursor.localScale = new Vector3(scale.x, scale.y, 1f);
		}
		else
		{
			// Without an external transform, the current frame sprite is drawn at the cursor's pos
			// and angle using its own scale and origin.
			anims[frameIndex].pos.set(pos);
			anims[frameIndex].angle = angle;
			anims[frameIndex].Draw();
		}
	}
}
