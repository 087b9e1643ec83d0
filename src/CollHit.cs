/*
 * Holds the result of a collision test against game objects and can merge several results into
 * one. A caller clears an instance with Reset, fills it directly or with Copy, and, to combine
 * contacts, calls AddKeep for each hit and then CalcCombinedAverage, which divides the summed
 * values by the number of merged hits. AddKeep and the two-argument Copy take the bounce and
 * friction values from a PigGameObj, not from the source result.
 */
using UnityEngine;

public sealed class CollHit
{
	public bool hit;
	public GameObj gameObj;
	public Vec2 pos = new Vec2(0f);
	public Vec2 normal = new Vec2(0f);
	/// <summary>
	/// Starts at defaultT, but Reset sets it to defaultT plus 0.1, that is 1.1.
	/// </summary>
	public float t = CollHit.defaultT;
	public bool startInside;
	public bool startInside2;
	public bool allInside;
	public bool allOutside;
	public int breakableCount;
	public int ballScreenCount;
	public float bounceFactor = 1f;
	public float friction = 1f;
	public float bounceBallFactor = 1f;
	public float frictionBall = 1f;
	public Vec2 pushVec = new Vec2(0f);
	/// <summary>
	/// Number of results merged by AddKeep; CalcCombinedAverage divides by it and then sets it back
	/// to 1.
	/// </summary>
	public int combinedCount;
	private static float defaultT = 1f;

	public CollHit()
	{
	}

	public void Reset()
	{
		this.hit = false;
		this.gameObj = null;
		this.pos.set(0f);
		this.normal.set(0f);
		this.t = CollHit.defaultT + 0.1f;
		this.startInside = false;
		this.startInside2 = false;
		this.allInside = false;
		this.allOutside = false;
		this.breakableCount = 0;
		this.ballScreenCount = 0;
		this.bounceFactor = 1f;
		this.friction = 1f;
		this.bounceBallFactor = 1f;
		this.frictionBall = 1f;
		this.pushVec.set(0f);
		this.combinedCount = 0;
	}

	public void Copy(CollHit src)
	{
		this.hit = src.hit;
		this.gameObj = src.gameObj;
		this.pos.set(src.pos);
		this.normal.set(src.normal);
		this.t = src.t;
		this.startInside = src.startInside;
		this.startInside2 = src.startInside2;
		this.allInside = src.allInside;
		this.allOutside = src.allOutside;
		this.breakableCount = src.breakableCount;
		this.ballScreenCount = src.ballScreenCount;
		this.bounceFactor = src.bounceFactor;
		this.friction = src.friction;
		this.bounceBallFactor = src.bounceBallFactor;
		this.frictionBall = src.frictionBall;
		this.pushVec.set(src.pushVec);
		this.combinedCount = src.combinedCount;
	}

	/// <summary>
	/// Works like Copy, then takes gameObj and the four bounce and friction values from srcGameObj
	/// instead of from src.
	/// </summary>
	public void Copy(CollHit src, PigGameObj srcGameObj)
	{
		this.Copy(src);
		this.bounceFactor = srcGameObj.bounceFactor;
		this.friction = srcGameObj.frictionMod;
		this.bounceBallFactor = srcGameObj.bounceBallFactor;
		this.frictionBall = srcGameObj.frictionBallMod;
		this.gameObj = srcGameObj;
	}

	/// <summary>
	/// pos, normal, pushVec and the counts are added to the current values even on the first call,
	/// so Reset should come first; t and the four material factors are overwritten on the first
	/// call and summed on later ones.
	/// </summary>
	public void AddKeep(CollHit src)
	{
		this.hit |= src.hit;
		this.gameObj = src.gameObj;
		this.pos.add(src.pos);
		this.normal.add(src.normal);
		this.startInside |= src.startInside;
		this.startInside2 |= src.startInside2;
		this.allInside |= src.allInside;
		this.allOutside |= src.allOutside;
		this.breakableCount += src.breakableCount;
		this.ballScreenCount += src.ballScreenCount;
		this.pushVec.add(src.pushVec);
		// src.gameObj must be a PigGameObj; a null one makes the reads below throw.
		PigGameObj pigGameObj = (PigGameObj)this.gameObj;
		if (this.combinedCount == 0)
		{
			this.t = src.t;
			this.bounceFactor = pigGameObj.bounceFactor;
			this.friction = pigGameObj.frictionMod;
			this.bounceBallFactor = pigGameObj.bounceBallFactor;
			this.frictionBall = pigGameObj.frictionBallMod;
		}
		else
		{
			this.t += src.t;
			this.bounceFactor += pigGameObj.bounceFactor;
			this.friction += pigGameObj.frictionMod;
			this.bounceBallFactor += pigGameObj.bounceBallFactor;
			this.frictionBall += pigGameObj.frictionBallMod;
		}
		this.combinedCount++;
	}

	public void CalcCombinedAverage()
	{
		// A result with a single hit or no hit is left unchanged, and resetting the count to 1
		// makes a second call do nothing.
		if (this.hit && this.combinedCount > 1)
		{
			// Example: two merged hits with t 0.2 and 0.4 and a breakableCount of 3 end with t 0.3
			// and breakableCount 1, because the int counts are truncated after scaling.
			float invCount = 1f / (float)this.combinedCount;
			this.pos.multiply(invCount);
			this.normal.multiply(invCount);
			this.t *= invCount;
			this.breakableCount = (int)((float)this.breakableCount * invCount);
			this.ballScreenCount = (int)((float)this.ballScreenCount * invCount);
			this.bounceFactor *= invCount;
			this.friction *= invCount;
			this.bounceBallFactor *= invCount;
			this.frictionBall *= invCount;
			this.pushVec.multiply(invCount);
			this.combinedCount = 1;
		}
	}
}
