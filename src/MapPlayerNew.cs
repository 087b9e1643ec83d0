/*
 * Extends the player for the world map. It owns a world arrow that is created on spawn, updated
 * and drawn only while level gameplay runs, and dropped on deletion. Disguise changes that the
 * base class accepts are copied into MidGame's map disguise value. Each idle update either starts
 * a pending HUD count-up substate or saves when a save was requested, and can show the current
 * world and area names after the save. Saved data holds the map file name, position and disguise;
 * UpdateFromWorldTransfer places the player on the object a warp connects to and snaps the camera
 * there.
 */
using System.IO;
using System.Xml;
using System.Globalization;
using UnityEngine;

public sealed class MapPlayerNew : Player
{
	/// <summary>
	/// Filled only by LoadGameData from the saved mapName, posx and posy attributes; nothing here
	/// moves the player to them.
	/// </summary>
	public string lastMapName = string.Empty;
	public float lastMapX;
	public float lastMapY;
	public WorldArrow worldArrow;
	
	public MapPlayerNew ()
	{
		return;
	}
	
	public override void Spawn ()
	{
		base.Spawn ();
		
		// A new arrow is created on each spawn with this player as its owner. Update and Draw use
		// it without a null check, so Spawn must run before either one reaches gameplay.
		this.worldArrow = new WorldArrow ("data/playeranims.png", "mapArrow", this);
		this.worldArrow.LoadContent ();
		
		return;
	}
	
	public override void SetDeleted ()
	{
		base.SetDeleted ();
		
		this.worldArrow = null;
		
		return;
	}
	
	public override bool SetDisguiseType (int newDisguiseType, int objLevelId)
	{
		// The shared map copy changes only when the base accepts the new disguise, so a rejected
		// change leaves mapDisguiseType untouched.
		if (base.SetDisguiseType (newDisguiseType, objLevelId) == true)
		{
			MidGame.staticMidGame.mapDisguiseType = newDisguiseType;
			return true;
		}
		return false;
	}
	
	public override bool DoTalkInteract ()
	{
		bool inputUsed = false;
		if (MidGame.staticMidGame.frameTime.Paused () == false)
		{
			if (MidGame.IsDesktopPC () == true)
			{
				if (MidGame.controlTypePlayer[this.padInputValue] == 2
				    || MidGame.controlTypePlayer[this.padInputValue] == 0)
				{
					return false;
				}
			}
			// The press goes to lastTouchObj, which MapTouchLevelNode sets when a tile entry
			// completes with line of sight.
			if (MidGame.staticMidGame.MapPlayerOnLevelNode () == true)
			{
				inputUsed = this.lastTouchObj.PlayerActionButtonPressed (this);
				return false;
			}
		}
		return false;
	}
	
	public override bool DoSpitCapturedBall ()
	{
		bool inputUsed = false;
		
		if (MidGame.staticMidGame.frameTime.Paused () == false)
		{
			if (MidGame.MainPlayerUsingPadInput () == true)
			{
				if (MidGame.staticMidGame.MapPlayerOnLevelNode () == true)
				{
				}
			}
			
			if (inputUsed == false)
			{
				return base.DoSpitCapturedBall ();
			}
		}
		
		return false;
	}
	
	public override void StartBoost ()
	{
		bool inputUsed = false;
		
		if (MidGame.staticMidGame.frameTime.Paused () == false)
		{
			if (inputUsed == false)
			{
				base.StartBoost ();
			}
		}
		
		return;
	}
	
	public override void Update (FrameTime frameTime)
	{
		base.Update (frameTime);
		
		if (MidGame.staticMidGame.LevelGameplayRunning () == true)
		{
			this.worldArrow.Update (MidGame.staticMidGame.frameTime);
		}
		
		return;
	}
	
	/// <summary>
	/// Pending HUD updates start one at a time, in the order pearls, yellow balls, powerups.
	/// Returning after starting one skips the save check for that frame.
	/// </summary>
	public override void IdleUpdate (float timestep)
	{
		base.IdleUpdate (timestep);
		
		if (this.subState == STATE_NONE)
		{
			if (MidGame.playerProgress.PendingPearls () == true)
			{
				this.SetSubState (STATE_UPDATE_HUD_PEARLS);
				return;
			}
			if (MidGame.playerProgress.PendingYellowBalls () == true)
			{
				this.SetSubState (STATE_UPDATE_HUD_YELLOW_BALLS);
				return;
			}
			if (MidGame.playerProgress.PendingPowerups () == true)
			{
				this.SetSubState (STATE_UPDATE_HUD_POWERUPS);
				return;
			}
		}
		
		// Both request flags are cleared before saving, so one request produces one save whichever
		// object raised it.
		if (this.saveNeeded == true || MidGame.playerProgress.saveNeeded == true)
		{
			this.saveNeeded = false;
			MidGame.playerProgress.saveNeeded = false;
			
			MidGame.staticMidGame.SaveGameData ();
			
			// After the save, shows the world and area names of the current map once, then clears
			// the request.
			if (this.checkPearlsCollected == true)
			{
				string mapName = MenuTransitionName.GetWorldName (MidGame.worldIndexMap, MidGame.CurrentMapNew ().levelFileName);
				string areaName = MenuTransitionName.GetAreaName (MidGame.worldIndexMap, MidGame.CurrentMapNew ().gameMode.areaType);
				MenuTransitionName.LaunchObj (mapName, areaName);
				
				this.checkPearlsCollected = false;
			}
		}
		
		return;
	}
	
	public override void Draw ()
	{
		base.Draw ();
		
		if (MidGame.staticMidGame.LevelGameplayRunning () == true)
		{
			this.worldArrow.Draw ();
		}
		
		return;
	}
	
	public override void PostDraw ()
	{
		base.PostDraw ();
		
		// In the clam finish state the player is drawn again after the base post-draw pass, with
		// drawComplete cleared just before.
		if (this.currentState == STATE_CLAM_FINISH)
		{
			this.drawComplete = false;
			base.Draw ();
		}
		
		return;
	}

	/// <summary>
	/// Searches the live part of the current level's environment list for the first object whose
	/// idLevel matches, moves there and lets that object react. Class types 24 and 151 are treated
	/// as world nodes and also finish the inter-level or world warp. With no match the position
	/// stays as it was, but the camera is still set to it.
	/// </summary>
	public void UpdateFromWorldTransfer (int connectObjId, bool interLevelWarp)
	{
		int i;
		LevelObj curLevel = MidGame.CurrentLevel ();
		
		for (i=0; i < curLevel.envCollListCurr; i++)
		{
			if (curLevel.envCollList[i] != null)
			{
				if (curLevel.envCollList[i].idLevel == connectObjId)
				{
					PigGameObj connectObj = curLevel.envCollList[i];
					
					this.Pos (connectObj.pos);
					connectObj.PlayerWarpedHereAfterLevelChange ();
					
					if (connectObj.classType == 24
						|| connectObj.classType == 151)
					{
						MapTouchWorldNode worldNodeObj = (MapTouchWorldNode)(object)connectObj;
						if (interLevelWarp == true)
						{
							this.InterLevelWarpFinish (worldNodeObj);
						}
						else
						{
							this.WorldWarpFinish (worldNodeObj);
						}
					}
					break;
				}
			}
		}
		
		MidGame.staticMidGame.mapCameraPos.set (this.pos);
		PigGameBase.camera2D.Pos (this.pos);
		
		return;
	}
	
	public override void SaveGameData (XmlWriter writer)
	{
		base.SaveGameData (writer);
		
		try
		{
			writer.WriteAttributeString ("mapName", MidGame.CurrentMapNew ().levelFileName);
			// Invariant culture keeps the decimal point fixed, so 12.5 is written as "12.5" rather
			// than "12,5" on any locale.
			writer.WriteAttributeString ("posx", this.pos.x.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString ("posy", this.pos.y.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString ("disguiseType", this.disguiseType.ToString ());
		}
		catch (IOException e)
		{
			// An IOException is logged and not rethrown; attributes written before it stay in the
			// output.
			Debug.LogException (e);
		}

		return;
	}
	
	public override void LoadGameData (XmlNode gameData)
	{
		base.LoadGameData (gameData);

		// A missing attribute gives null from the indexer, so .Value throws
		// NullReferenceException.
		this.lastMapName = gameData.Attributes ["mapName"].Value;
		this.lastMapX = MidGame.ParseFloat (gameData.Attributes ["posx"].Value);
		this.lastMapY = MidGame.ParseFloat (gameData.Attributes ["posy"].Value);
		int loadedDisguiseType = int.Parse (gameData.Attributes ["disguiseType"].Value);
		this.disguiseType = loadedDisguiseType;

		// Set directly as well, because the SetDisguiseType override only copies the disguise into
		// MidGame when the base accepts it.
		MidGame.staticMidGame.mapDisguiseType = this.disguiseType;
		this.SetDisguiseType (this.disguiseType, -1);
	
		// Loaded players start still and idle, whatever state they were in when saved.
		this.mainVel.set (0.0f);
		this.SetState (STATE_IDLE);
		
		return;
	}
}
