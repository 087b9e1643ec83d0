/*
 * Holds the eight effect pools for a level, one per draw layer, and routes new effects into them.
 * Each NewFx method sets the effect's animation to world or UI space and passes it to the matching
 * FxListManager, whose result says whether it found room. Update advances all eight pools plus the
 * FxAirSuck and FxDecalMaker pools. Each draw method wraps one layer in the BatchQuad dynamic mode
 * and effect flag, so the caller decides the order in which layers are drawn. LoadContent must run
 * before Draw, since it preloads the effect types whose pools Draw and Update read directly.
 */
using UnityEngine;

public sealed class FxSparkLists : GameObj
{
	/// <summary>
	/// Set by the constructor and cleared by Destroy, so it refers to the most recently built
	/// instance until that one is destroyed.
	/// </summary>
	public static GameObj thisObj = null;

	public static int maxFx = 1000;
	/// <summary>
	/// Floor decals get a 2000-slot pool; every other layer gets 1000.
	/// </summary>
	public static int maxFxDecal = 2000;

	FxListManager spriteFxList = new FxListManager( maxFx );
	FxListManager spriteFxAdditiveList = new FxListManager( maxFx );
	FxListManager spriteFxListHud = new FxListManager( maxFx );
	FxListManager spriteFxListBackground = new FxListManager( maxFx );
	FxListManager spriteFxListFloorDecal = new FxListManager( maxFxDecal );
	FxListManager spriteFxListWallDecal = new FxListManager( maxFx );
	FxListManager spriteFxListOverWallDecal = new FxListManager( maxFx );
	FxListManager spriteFxListJumping = new FxListManager( maxFx );

	private int newFxMax;

	public FxSparkLists()
	{
		thisObj = this;
	}

	override public void LoadContent()
	{
		base.LoadContent();

		this.spriteFxList.LoadContent();
		this.spriteFxAdditiveList.LoadContent();
		this.spriteFxListHud.LoadContent();
		this.spriteFxListBackground.LoadContent();
		this.spriteFxListFloorDecal.LoadContent();
		this.spriteFxListWallDecal.LoadContent();
		this.spriteFxListOverWallDecal.LoadContent();
		this.spriteFxListJumping.LoadContent();
		
		FlashObj.PreLoad();
		
		FxChunksGeneral.PreLoad();
		FxChunksGeneralBig.PreLoad();
		FxChunksGeneralHuge.PreLoad();
		FxAirSuck.PreLoad();
		FxLongSparks.PreLoad();
		FxGravityWellPlayer.PreLoad();
		FxAttractParticles.PreLoad();
		FxAirTarget.PreLoad();
		DottedLine.PreLoad();
		FxBaconParticles.PreLoad();
		FxYStretchParticles.PreLoad();
		FxFallParticles.PreLoad();
		FxAttachParticles.PreLoad();
		FxBigStarParticles.PreLoad();
		FxZObj.PreLoad();
		FxDecalMaker.PreLoad();
	}

	override public void Destroy()
	{
		base.Destroy();

		FlashObj.LevelDestroyStatic();
		
		FxChunksGeneral.LevelDestroyStatic();
		FxChunksGeneralBig.LevelDestroyStatic();
		FxChunksGeneralHuge.LevelDestroyStatic();
		FxAirSuck.LevelDestroyStatic();
		FxLongSparks.LevelDestroyStatic();

		FxGravityWellPlayer.LevelDestroyStatic();
		FxAttractParticles.LevelDestroyStatic();
		FxBaconParticles.LevelDestroyStatic();
		FxYStretchParticles.LevelDestroyStatic();
		FxFallParticles.LevelDestroyStatic();
		FxAttachParticles.LevelDestroyStatic();
		FxBigStarParticles.LevelDestroyStatic();
        
        FxAirTarget.LevelDestroyStatic();
		DottedLine.LevelDestroyStatic();

		FxZObj.LevelDestroyStatic();

		// After Destroy every pool reference is null, so the instance cannot be drawn, updated or
		// cleared again.
		spriteFxList = null;
		spriteFxAdditiveList = null;
		spriteFxListHud = null;
		spriteFxListBackground = null;
		spriteFxListFloorDecal = null;
		spriteFxListWallDecal = null;
		spriteFxListOverWallDecal = null;
		spriteFxListJumping = null;

		thisObj = null;
	}

	static public void LevelResetStatic(FxSparkLists updateList)
	{
		FlashObj.LevelResetStatic();
		
		FxChunksGeneral.LevelResetStatic();
		FxChunksGeneralBig.LevelResetStatic();
		FxChunksGeneralHuge.LevelResetStatic();
		FxDecalsGeneral.LevelResetStatic();
		FxAirSuck.LevelResetStatic();
		FxLongSparks.LevelResetStatic();

		FxAttractParticles.LevelResetStatic();
		FxBaconParticles.LevelResetStatic();
		FxYStretchParticles.LevelResetStatic();
		FxFallParticles.LevelResetStatic();
		FxAttachParticles.LevelResetStatic();
		FxBigStarParticles.LevelResetStatic();
		FxAirTarget.LevelResetStatic();
		DottedLine.LevelResetStatic();

		AsteroidObj.LevelResetStatic();
		Explosion.LevelResetStatic();
		ExplosionBig.LevelResetStatic();

		FxZObj.LevelResetStatic();

		// Static effect pools are reset first, then every layer of the given instance is emptied;
		// updateList must not be null.
		updateList.DeleteAll();
	}


	private bool NewFxSparkInternal(FxObj newFx, FxObj[] fxList)
	{
		int firstOpenIndex = -1;
		
		if (newFx.Deleted() == false)
		{
			firstOpenIndex = -1;
		}
		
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
        
		if (firstOpenIndex >= newFxMax)
		{
			newFxMax = firstOpenIndex + 1;
		}

		return (firstOpenIndex > -1);
	}

	//----------------------
	public bool NewFxSpark(FxObj newFx)
	{
		// Puts the effect into world space before pooling it; the Empty variant below leaves the
		// animation's space as it is.
		newFx.currentAnimation.ChangeToWorld();
		return this.spriteFxList.NewFxSpark( newFx );
	}

	public bool NewFxSparkEmpty(FxObj newFx)
	{
		return this.spriteFxList.NewFxSpark( newFx );
	}

    /// <summary>
    /// Converts an effect's animation to world space without adding it to any pool.
    /// </summary>
    static public void SparkWorldChange(FxObj newFx)
    {
		newFx.currentAnimation.ChangeToWorld();
    }

    //----------------------
    public bool NewFxSparkAdditive(FxObj newFx)
	{
		newFx.currentAnimation.ChangeToWorld();
		return spriteFxAdditiveList.NewFxSpark( newFx );
	}

	public bool NewFxSparkAdditiveEmpty(FxObj newFx)
	{
		return spriteFxAdditiveList.NewFxSpark( newFx );
	}

    //----------------------
    public bool NewFxJumping(FxObj newFx)
    {
        newFx.currentAnimation.ChangeToWorld();
        return spriteFxListJumping.NewFxSpark(newFx);
    }

	//----------------------
	public bool NewFxSparkHud(FxObj newFx)
	{
		// The HUD layer is the only one that switches effects to UI space.
		newFx.currentAnimation.ChangeToUI();
		return spriteFxListHud.NewFxSpark( newFx );
	}

	public bool NewFxSparkBackground(FxObj newFx)
	{
		newFx.currentAnimation.ChangeToWorld();
		return spriteFxListBackground.NewFxSpark( newFx );
	}
    public bool NewFxSparkFloorDecal(FxObj newFx)
	{
		newFx.currentAnimation.ChangeToWorld();

		return spriteFxListFloorDecal.NewFxSpark( newFx );
	}
	public bool NewFxSparkWallDecal(FxObj newFx)
	{
		newFx.currentAnimation.ChangeToWorld();
		return spriteFxListWallDecal.NewFxSpark( newFx );
	}
	public bool NewFxSparkOverWallDecal(FxObj newFx)
	{
		newFx.currentAnimation.ChangeToWorld();
		return spriteFxListOverWallDecal.NewFxSpark( newFx );
	}

	//----------------------
	override public void Draw()
	{
		// The main and additive layers draw in that order, then the air-suck and decal-maker pools
		// across their full length; IsFx is set only for the span of these draws.
		BatchQuad.mode = BatchQuad.DrawMode.Dynamic;
		BatchQuad.IsFx = true;

		spriteFxList.Draw();
		spriteFxAdditiveList.Draw();

		PigGameObj.DrawAll(FxAirSuck.fxList, FxAirSuck.fxList.Length);
		PigGameObj.DrawAll(FxDecalMaker.fxList, FxDecalMaker.fxList.Length);
		
		BatchQuad.IsFx = false;
	}

	public void DrawHud()
	{
		BatchQuad.mode = BatchQuad.DrawMode.Dynamic;
		BatchQuad.IsFx = true;

		// HUD and background draw with DrawAlways, while the other layers use Draw.
		spriteFxListHud.DrawAlways();
		
		BatchQuad.IsFx = false;
	}

	public void DrawBackground()
	{
		BatchQuad.mode = BatchQuad.DrawMode.Dynamic;
		BatchQuad.IsFx = true;
		// Background effects also draw with isScreen set, and it is reset before returning.
		BatchQuad.isScreen = true;

		spriteFxListBackground.DrawAlways();
		
		BatchQuad.isScreen = false;
		BatchQuad.IsFx = false;
	}
	
	public void DrawFloorDecal()
	{
		BatchQuad.mode = BatchQuad.DrawMode.Dynamic;
		BatchQuad.IsFx = true;
		
		spriteFxListFloorDecal.Draw();
		
		BatchQuad.IsFx = false;
	}
	public void DrawWallDecal()
	{
		BatchQuad.mode = BatchQuad.DrawMode.Dynamic;
		BatchQuad.IsFx = true;
		
		spriteFxListWallDecal.Draw();
		
		BatchQuad.IsFx = false;
	}
	public void DrawOverWallDecal()
	{
		BatchQuad.mode = BatchQuad.DrawMode.Dynamic;
		BatchQuad.IsFx = true;
		
		spriteFxListOverWallDecal.Draw();
		
		BatchQuad.IsFx = false;
	}

	public void DrawJumping()
	{
		BatchQuad.mode = BatchQuad.DrawMode.Dynamic;
		BatchQuad.IsFx = true;

		spriteFxListJumping.Draw();
		
		BatchQuad.IsFx = false;
	}

	//----------------------
	override public void Update(FrameTime frameTime)
	{
		base.Update(frameTime);

		// Every layer updates each frame whether or not it is drawn that frame, including the HUD
		// and background.
		spriteFxList.Update(frameTime);
		spriteFxAdditiveList.Update(frameTime);
		spriteFxListHud.Update(frameTime);
		spriteFxListBackground.Update(frameTime);
		spriteFxListFloorDecal.Update(frameTime);
		spriteFxListWallDecal.Update(frameTime);
		spriteFxListOverWallDecal.Update(frameTime);
		spriteFxListJumping.Update(frameTime);
		
		PigGameObj.UpdateAll(frameTime, FxAirSuck.fxList);
		PigGameObj.UpdateAll(frameTime, FxDecalMaker.fxList);
	}
	
	/// <summary>
	/// Empties all eight pools; it does not touch the static pools that LevelResetStatic resets.
	/// </summary>
	public void DeleteAll()
	{
		this.spriteFxList.DeleteAll();
		this.spriteFxAdditiveList.DeleteAll();
		this.spriteFxListHud.DeleteAll();
		this.spriteFxListBackground.DeleteAll();
		this.spriteFxListFloorDecal.DeleteAll();
		this.spriteFxListWallDecal.DeleteAll();
		this.spriteFxListOverWallDecal.DeleteAll();
		this.spriteFxListJumping.DeleteAll();
	}
}
