/*
 * A map bow sprite with a bubble and an arrow attached. Update places the arrow 200 above the bow
 * with a sine bob, then lifts the bow itself by 350 and centres the bubble there with a wobbling,
 * unequal x/y scale. Draw draws the bow, then the bubble, then the arrow.
 */
using UnityEngine;
public sealed class MenuTransitionBow : SpriteObj
{
	private SpriteObj bubbleSprite;

	private SpriteObj arrowSprite;

	private float arrowBobTime;

	private float bubbleBobTime;

	private float defaultScale = 2f;

	private float arrowOffsetY = -200f;

	private float mainOffsetY = -350f;

	public MenuTransitionBow(string resource, string spriteName) : base(resource, spriteName)
	{
	}

	public override void LoadContent()
	{
		this.origin.set(0.5f);
		base.Scale(this.defaultScale);
		this.bubbleSprite = new SpriteObj("data/levelmap.png", "mapBubble");
		this.bubbleSprite.LoadContent();
		this.bubbleSprite.Scale(this.defaultScale);
		this.bubbleSprite.origin.set(0.5f);
		this.arrowSprite = new SpriteObj("data/levelmap.png", "mapBubbleArrow");
		this.arrowSprite.LoadContent();
		this.arrowSprite.Scale(this.defaultScale);
		this.arrowSprite.origin.set(0.5f);
	}

	public override void Update(FrameTime frametime)
	{
		float step = frametime.GetStep();
		base.Update(frametime);
		this.arrowSprite.pos.set(this.pos);
		this.arrowSprite.pos.y += this.arrowOffsetY;
		this.arrowBobTime += step;
		this.arrowSprite.pos.y = this.arrowSprite.pos.y + 15f * Mathf.Sin(0.004f * this.arrowBobTime);
		// This moves pos on every update, so the caller must reset pos each frame or the bow
		// drifts up by 350 per update.
		this.pos.y += this.mainOffsetY;
		this.bubbleSprite.pos.set(this.pos);
		this.bubbleBobTime += step;
		this.bubbleSprite.Scale(this.defaultScale + 0.2f * Mathf.Sin(0.0025f * this.bubbleBobTime), this.defaultScale + 0.2f * Mathf.Sin(0.002f * this.bubbleBobTime));
	}

	public override void Draw()
	{
		base.Draw();
		this.bubbleSprite.Draw();
		this.arrowSprite.Draw();
	}
}
