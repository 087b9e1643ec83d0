/*
 * Keeps a fixed 500-slot array of menu effects and drives their drawing and updating each frame.
 * LoadContent allocates the array and preloads the shared effect pools, Destroy releases them and
 * clears thisObj, and the static LevelResetStatic resets each pool without needing an instance.
 * Effects enter through NewFxSparkMenu, which puts them in the first free slot and widens
 * currentMaxFxMenu, the count Draw passes along. Update then replaces that count with whatever
 * UpdateAllClearOnDelete returns, and DeleteAll sets it to 0.
 */
using UnityEngine;

public sealed class FxMenuLists : GameObj
{
	public static GameObj thisObj = null;
	/// <summary>
	/// Static fields initialise before instance ones, so this starts at 500 and Draw covers the
	/// whole array until the first Update or DeleteAll.
	/// </summary>
	private int currentMaxFxMenu = maxFx;
	private int newFxMax;

	private static int maxFx = 500;

	private FxObj[] spriteFxListMenu;

	public FxMenuLists()
	{
		thisObj = this;
	}

	override public void LoadContent()
	{
		base.LoadContent();

		spriteFxListMenu = new FxObj[maxFx];
		
		FlashObj.PreLoad();
		
		FxChunksGeneral.PreLoad();
		FxDecalsGeneral.PreLoad();
		FxGravityWellPlayer.PreLoad();
		FxAttractParticles.PreLoad();
		FxAirTarget.PreLoad();
		DottedLine.PreLoad();
	}

	override public void Destroy()
	{
		base.Destroy();

		FlashObj.LevelDestroyStatic();
		
		FxChunksGeneral.LevelDestroyStatic();

		FxGravityWellPlayer.LevelDestroyStatic();
		FxAttractParticles.LevelDestroyStatic();
		FxAirTarget.LevelDestroyStatic();
		DottedLine.LevelDestroyStatic();

		spriteFxListMenu = null;

		thisObj = null;
	}

	static public void LevelResetStatic()
	{
		FlashObj.LevelResetStatic();
		
		FxChunksGeneral.LevelResetStatic();
		FxDecalsGeneral.LevelResetStatic();

		FxGravityWellPlayer.LevelResetStatic();
		FxAttractParticles.LevelResetStatic();
		FxAirTarget.LevelResetStatic();
		DottedLine.LevelResetStatic();

		AsteroidObj.LevelResetStatic();
		Explosion.LevelResetStatic();
		ExplosionBig.LevelResetStatic();
	}

	public bool NewFxSparkMenu(FxObj newFx)
	{
		// newFxMax is scratch state shared with NewFxSparkInternal: it is seeded with the current
		// count, possibly raised, then copied back.
		newFxMax = currentMaxFxMenu;
		bool retVal = NewFxSparkInternal(newFx, this.spriteFxListMenu);
		currentMaxFxMenu = newFxMax;

		return retVal;
	}

	private bool NewFxSparkInternal(FxObj newFx, FxObj[] fxList)
	{
		int firstOpenIndex = -1;
		
		if (newFx.Deleted() == false)
		{
			firstOpenIndex = -1;
		}
		
		// A slot is free when it is null or holds a deleted effect. The first free slot gets newFx
		// and every later free slot is set to null. Example: [live, deleted, null, live] puts
		// newFx at index 1, leaves index 2 null and returns true; a list with no free slot stores
		// nothing and returns false.
		for (int i = 0; i < fxList.Length; i++)
		{
            if (fxList[i] == null || fxList[i].Deleted())
            {
				if (firstOpenIndex == -1)
				{
					firstOpenIndex = i;

					fxList[i] = newFx;
				}
				else
				{
					fxList[i] = null;
				}
			}
		}
        
		// Raises the count so Draw reaches the new slot: a slot at index 7 with newFxMax 5 gives
		// 8.
		if (firstOpenIndex >= newFxMax)
		{
			newFxMax = firstOpenIndex + 1;
		}
		return (firstOpenIndex > -1);
	}

	override public void Draw()
	{
		PigGameObj.DrawAll(spriteFxListMenu, currentMaxFxMenu);
	}

    override public void Update(FrameTime frameTime)
	{
        base.Update(frameTime);

		currentMaxFxMenu = PigGameObj.UpdateAllClearOnDelete(frameTime, spriteFxListMenu);
	}
	
	public void DeleteAll()
	{
		PigGameObj.DeleteAll(spriteFxListMenu);
		currentMaxFxMenu = 0;
	}
}
