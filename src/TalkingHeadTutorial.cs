/*
 * Drives a tutorial talking head through the same level-start state numbers as the level-start
 * head. It uses a slower animation speed and an arrival point set by the public offsets posOfsX
 * and posOfsY. SetState applies a state's entry effects once per change, and Update handles only
 * STATES_LEVELSTART_RESUME_FINISHED. In STATES_LEVELSTART_SHOW, Draw replaces the base drawing
 * with a bobbing head and its shadow.
 */
using UnityEngine;

public sealed class TalkingHeadTutorial : TalkingHead
{
    public const int STATES_LEVELSTART_OFF = 49;
    public const int STATES_LEVELSTART_BEGIN = 50;
    public const int STATES_LEVELSTART_SHOW = 51;
    public const int STATES_LEVELSTART_RESUME_WAIT = 52;
    public const int STATES_LEVELSTART_RESUME_FINISHED = 53;

    /// <summary>
    /// Offsets from screen centre for the arrival point, read when STATES_LEVELSTART_BEGIN is
    /// entered. With the defaults on a 1920 by 1080 screen, the head settles at (1460, 890).
    /// </summary>
    public float posOfsX = 500f;
    public float posOfsY = 350f;

    /// <summary>
    /// Animation speed for most states; STATES_LEVELSTART_RESUME_WAIT uses a fixed 0.8 instead.
    /// </summary>
    float playSpeed = 0.4f;

    DelayTimer sparkleTimer = new DelayTimer(80f);
    /// <summary>
    /// Scratch vector reused by Draw, so no vector is created each frame.
    /// </summary>
    Vec2 specialDrawVec = new Vec2();
    Vec2 origPos = new Vec2();

    public TalkingHeadTutorial(int newHeadType, int newActiveGroup): base(newHeadType, newActiveGroup)
	{
	}

	public  override void LoadContent()
	{
		base.LoadContent();
	}

    public override void SetState(int newState)
    {
        if (currentState != newState)
        {
            currentState = newState;
            currentStateTime = 0;

            switch (currentState)
            {
                case STATES_LEVELSTART_OFF:
                    targetLerp = 0.15f;
                    updateBubbles = false;
                    PlayAnimHead(0, playSpeed);
                    targetScale.set(idleScale);
                    targetPos.set((CalnoLioBase.GameWidth) + 250.0f, (CalnoLioBase.GameHeight) * 0.5f);
                    break;
                case STATES_LEVELSTART_BEGIN:
                    updateBubbles = true;
                    bubblesTimer.Delay(20f);
                    bubbleCount = 3;
                    bubblesTimer.reset();
                    PlaySound(MidGame.CLAM_ARRIVE_SOUND);

                    PlayAnimHead(0, playSpeed);

                    targetScale.set(idleScale);
                    targetPos.set((CalnoLioBase.GameWidth) * 0.5f  + posOfsX, (CalnoLioBase.GameHeight) * 0.5f + posOfsY);
                    break;
                case STATES_LEVELSTART_SHOW:
                    bubblesTimer.Delay(400f);
                    bubblesTimer.reset();
                    bubbleCount = 1;
                    updateBubbles = true;
                    targetScale.set(activeScale);

                    PlayAnimHead(1, playSpeed);

                    LaunchMoveBubbles(6);
                    break;
                case STATES_LEVELSTART_RESUME_WAIT:
                    updateBubbles = false;
                    bubblesTimer.Delay(20f);
                    bubblesTimer.reset();
                    bubbleCount = 3;
                    PlayAnimHead(0, 0.8f);
                    targetScale.set(idleScale);
                    break;
                case STATES_LEVELSTART_RESUME_FINISHED:
                    LaunchMoveBubbles(6);
                    updateBubbles = true;
                    PlaySound(MidGame.CLAM_LEAVE_SOUND);
                    // Leaves toward 80% of the width and 1.4 times the height, beyond the screen's
                    // height range.
                    targetPos.set(CalnoLioBase.GameWidth * 0.8f, CalnoLioBase.GameHeight * 1.4f);
                    break;
            }
        }
    }

    public override void Update(FrameTime frameTime)
	{
        base.Update(frameTime);

        switch (currentState)
        {
            case STATES_LEVELSTART_RESUME_FINISHED:
                if (currentState > 1000f)
                {
                    SetState(STATES_LEVELSTART_OFF);
                }
                break;
        }
    }

    public override void Draw()
    {
        if (currentState == STATES_LEVELSTART_SHOW)
        {
            // Clamps the frame number before the manual two-pass draw.
            currentAnim.ClampFrameNum();

            // Bobs 20 units with a period of about 1257 time units (2π / 0.005).
            float ofsY = 20 * Mathf.Sin((float)currentStateTime * 0.005f);
            specialDrawVec.set(pos);
            specialDrawVec.y += ofsY;
            // The shadow is drawn first at the bobbed position plus shadowOfsHigh, with
            // shadowAlpha. The offset is then subtracted back so the head is drawn on top at the
            // bobbed position itself.
            specialDrawVec.add(PigGameObj.shadowOfsHigh);
            currentAnim.Draw(specialDrawVec, angle, origin, scale, 0, 0, 0, PigGameObj.shadowAlpha, 0);
            specialDrawVec.subtract(PigGameObj.shadowOfsHigh);
            currentAnim.Draw(specialDrawVec, angle, origin, scale, color, 0);
        }
        else
        {
            base.Draw();
        }
    }
}
