/*
 * Runs a boss heart that sits at a fixed scaled offset from its owning NachoBoss, takes two
 * qualifying hits, and passes each stage back to the boss. A hit calls the boss's TakeDamage.
 * Surviving the hit puts the heart in hurt state 214 for hurtTime, and leaving that state calls
 * TakeDamageOverSmall. The final hit sets dying state, which explodes repeatedly for dyingTime,
 * then calls TakeDamageOver and deletes the heart. Draw renders three pulsing pieces around the
 * heart position.
 */
using UnityEngine;

public sealed class NachoBossHeart : PillBugBase
{
	private static SpriteSheet spriteSheet;
	private static SpriteAnimShared[] spriteAnimShared;
	private const int ANIMS_MIDDLE = 0;
	private const int ANIMS_LEFT = 1;
	private const int ANIMS_RIGHT = 2;
	private const int ANIMS_MAX = 3;
	private SpriteAnim leftAnim;
	private SpriteAnim middleAnim;
	private SpriteAnim rightAnim;
	/// <summary>
	/// hurtScale replaces defaultScale each frame while hurt or dying; the times are in
	/// milliseconds.
	/// </summary>
	private static float defaultScale = 3.2f;
	private static float hurtScale = 3.4f;
	private static float hurtTime = 2000f;
	private static float dyingTime = 1300f;
	public NachoBoss ownerBoss;
	public float playSpeed = 1f;
	/// <summary>
	/// Draw offsets for the right, middle and left pieces, in that order.
	/// </summary>
	private Vec2[] attachOffsets = new Vec2[3]
	{
		new Vec2(30f, 10f),
		new Vec2(10f, -30f),
		new Vec2(-35f, 10f)
	};
	/// <summary>
	/// shakeTimer re-rolls the hurt shake every 30 ms; explosionTimer spaces dying explosions 300
	/// ms apart.
	/// </summary>
	protected DelayTimer shakeTimer = new DelayTimer(30f);
	protected DelayTimer explosionTimer = new DelayTimer(300f);
	/// <summary>
	/// A random draw offset added to each piece while the game is not paused.
	/// </summary>
	protected Vec2 shakePos = new Vec2(0f);
	protected static float shakeDist = 30f;
	protected static int healthMax = 2;
	private int health = 2;
	/// <summary>
	/// Position relative to the owner boss, multiplied by the boss scale each frame.
	/// </summary>
	public Vec2 bossOffset = new Vec2(0f);

	public NachoBossHeart()
	{
		anims = new SpriteAnim[ANIMS_MAX];
		spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
		classType = 845;
		ownerBoss = null;
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 80f;
		hitHeightHalf = 80f;
		hitWidthSquared = hitWidthHalf * hitWidthHalf;
		damageOnTouch = false;
		worldType = 5;
	}

	public void SetBossOffset(float newX, float newY)
	{
		bossOffset.x = newX;
		bossOffset.y = newY;
	}

	public static void StaticLoad()
	{
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
	}

	/// <summary>
	/// Colour returns to white on every state change, then green is lowered to 0.2 for the hurt and
	/// dying states.
	/// </summary>
	public override void SetState(int newState)
	{
		base.SetState(newState);
		SetColor(1f, 1f, 1f, 1f);
		switch (currentState)
		{
		case 214:
			SetColor(1f, 0.2f, 1f, 1f);
			break;
		case STATE_DYING:
			SetColor(1f, 0.2f, 1f, 1f);
			// Makes the first dying explosion fire on the next update instead of after 300 ms.
			explosionTimer.readyUp();
			break;
		}
	}

	public override void LoadContent()
	{
		cellWidth = 64;
		cellHeight = 64;
		int framesInFile = 1;
		int animIndex = 0;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1152, 1184), framesInFile, animTimePerFrame);
		cellWidth = 48;
		cellHeight = 64;
		animIndex = 1;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1216, 1184), framesInFile, animTimePerFrame);
		cellWidth = 48;
		cellHeight = 64;
		animIndex = 2;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(1264, 1184), framesInFile, animTimePerFrame);
		leftAnim = PlayAnimExternal(1, playSpeed);
		middleAnim = PlayAnimExternal(0, playSpeed);
		rightAnim = PlayAnimExternal(2, playSpeed);
		pos.x = 600f;
		pos.y = 600f;
		Scale(defaultScale);
		origin.set(0.5f, 0.5f);
	}

	/// <summary>
	/// A new heart is built on every launch, not taken from a pool. If the level rejects it, the
	/// heart is deleted and null is returned.
	/// </summary>
	public static NachoBossHeart LaunchObj(NachoBoss newBoss)
	{
		NachoBossHeart nachoBossHeart = new NachoBossHeart();
		nachoBossHeart.LoadContent();
		if (MidGame.CurrentLevel().GetNewPillBugObj(nachoBossHeart) >= 0)
		{
			nachoBossHeart.Launch(newBoss);
			return nachoBossHeart;
		}
		nachoBossHeart.SetDeleted();
		return null;
	}

	public void Launch(NachoBoss newBoss)
	{
		Spawn();
		CollOn(true);
		health = healthMax;
		ownerBoss = newBoss;
		SetState(STATE_IDLE);
		SetForceDrawAlways();
	}

	public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
	{
	}

	/// <summary>
	/// ownerBoss is cleared before deletion, so Update stops following the boss.
	/// </summary>
	public override void SetDeleted()
	{
		ownerBoss = null;
		base.SetDeleted();
		SetState(STATE_DELETED);
	}

	/// <summary>
	/// Only specific instigator classes or damage types count. Such a hit always returns true, but
	/// health drops only when the head accepts damage and the heart is neither hurt nor dying. With
	/// healthMax 2, the first hit means hurt and the second means dying.
	/// </summary>
	public override bool DamageHit(DamageInfo damageInfo)
	{
		bool result = false;
		if (damageInfo.instigator != null && (damageInfo.instigator.classType == 813 || damageInfo.instigator.classType == 809 || damageInfo.damageType == 32 || damageInfo.damageType == 2048 || damageInfo.damageType == 128))
		{
			if (ownerBoss.chead.CanTakeDamage() && currentState != 214 && currentState != STATE_DYING)
			{
				health--;
				if (health > 0)
				{
					SetState(214);
					PigGameObj.PlaySound(MidGame.PLAYER_ATTACKED_BOSS_SOUND, 1f);
					MidGame.staticMidGame.SetWaitFrames(MidGame.bossDamageWaitFrames);
					ownerBoss.TakeDamage();
				}
				else
				{
					SetState(STATE_DYING);
					PigGameObj.PlaySound(MidGame.PLAYER_ATTACKED_BOSS_SOUND, 1f);
					MidGame.staticMidGame.SetWaitFrames(MidGame.bossDamageWaitFrames);
					ownerBoss.TakeDamage();
				}
			}
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Following, the hurt and dying states, and the collision refresh run only during gameplay or
	/// on a menu-goal level; base.Update always runs unless the heart deletes itself.
	/// </summary>
	public override void Update(FrameTime frameTime)
	{
		float step = frameTime.GetStep() * lm;
		currentStateTime += step;
		if (MidGame.staticMidGame.LevelGameplayRunning() || MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_MENU)
		{
			// Scale resets to default each frame, so hurtScale lasts only while its state keeps
			// setting it.
			Scale(defaultScale);
			kh.set(pos);
			if (ownerBoss != null)
			{
				// With offset (-140,60) and a boss scale of 1.3, the heart sits at (-182,78) from
				// the boss position.
				scrapVec1.set(bossOffset.x, bossOffset.y);
				scrapVec1.multiply(ownerBoss.scale);
				scrapVec1.add(ownerBoss.pos);
				pos.set(scrapVec1);
			}
			switch (currentState)
			{
			case 214:
				Scale(hurtScale);
				shakeTimer.update(step);
				if (shakeTimer.isReady())
				{
					// The shake radius fades linearly over the hurt time: at 1000 of 2000 ms the
					// fade is 0.5, so the radius is 15 of 30 units.
					float shakeFade = 1f - currentStateTime / hurtTime;
					shakeTimer.reset();
					MathHelp.RandVector2(shakePos, CalnoLioBase.Rand, shakeFade * shakeDist);
				}
				if (currentStateTime > hurtTime)
				{
					SetState(STATE_IDLE);
					ownerBoss.TakeDamageOverSmall();
				}
				break;
			case STATE_DYING:
				Scale(hurtScale);
				explosionTimer.update(step);
				if (explosionTimer.isReady())
				{
					explosionTimer.reset();
					MathHelp.RandVector2(shakePos, CalnoLioBase.Rand, shakeDist);
					ExplosionBig.LaunchObj(this, pos);
					PigGameBase.camera2D.CameraShake(250f, 20f);
					PlaySoundRand(MidGame.BIG_EXPLODE_SOUND1, 2, 1f);
				}
				// After 1300 ms of dying the boss is notified and the heart deleted. The return
				// skips base.Update for the deleted object.
				if (currentStateTime > dyingTime)
				{
					ownerBoss.TakeDamageOver();
					SetDeleted();
					return;
				}
				break;
			}
			collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
			UpdateCollExtentsNoAngle();
		}
		base.Update(frameTime);
	}

	/// <summary>
	/// Each piece is drawn at its attach offset plus the heart position, with x and y scales pushed
	/// in opposite directions by a sine pulse of 0.2 amplitude.
	/// </summary>
	public override void Draw()
	{
		if (!drawComplete)
		{
			int partIndex = 0;
			float pulseRate = 0.006f;
			float pulseAmount = 0.2f;
			// At rate 0.006 one pulse cycle takes about 1047 ms; the +500 and +100 terms shift the
			// phases so the three pieces do not pulse together.
			float pulse = pulseAmount * Mathf.Sin(pulseRate * currentStateTime);
			scrapDrawVec2.set(scale.x + pulse, scale.x - pulse);
			scrapDrawVec1.set(attachOffsets[partIndex]);
			scrapDrawVec1.add(pos);
			if (!MidGame.staticMidGame.frameTime.Paused())
			{
				scrapDrawVec1.add(shakePos);
			}
			rightAnim.Draw(scrapDrawVec1, angle, origin, scrapDrawVec2, color);
			partIndex++;
			pulse = pulseAmount * Mathf.Sin(pulseRate * currentStateTime + 500f);
			scrapDrawVec2.set(scale.x + pulse, scale.x - pulse);
			scrapDrawVec1.set(attachOffsets[partIndex]);
			scrapDrawVec1.add(pos);
			if (!MidGame.staticMidGame.frameTime.Paused())
			{
				scrapDrawVec1.add(shakePos);
			}
			middleAnim.Draw(scrapDrawVec1, angle, origin, scrapDrawVec2, color);
			partIndex++;
			pulse = pulseAmount * Mathf.Sin(pulseRate * currentStateTime + 100f);
			scrapDrawVec2.set(scale.x + pulse, scale.x - pulse);
			scrapDrawVec1.set(attachOffsets[partIndex]);
			scrapDrawVec1.add(pos);
			if (!MidGame.staticMidGame.frameTime.Paused())
			{
				scrapDrawVec1.add(shakePos);
			}
			leftAnim.Draw(scrapDrawVec1, angle, origin, scrapDrawVec2, color);
		}
	}
}
