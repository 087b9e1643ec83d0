/// <summary>
/// Base for one-shot triggers that fire when a player overlaps them. While untriggered, Update
/// advances a 100-unit DelayTimer and, each time it is ready, resets it and runs a circle test
/// against the players. A hit sets beenTriggered and calls the virtual OnTrigger, and testing then
/// stops until Spawn clears the flag. In the player loop, every overlapping player in the same pass
/// calls OnTrigger.
/// </summary>
public class TriggerObj : PigGameObj
{
protected bool beenTriggered = false;
protected DelayTimer triggerTimer = new DelayTimer(100f);
	
public TriggerObj()
{
	hitWidthHalf = 16f;
}

public bool Triggered()
{
return beenTriggered;
}


override public void Spawn()
{
base.Spawn();
beenTriggered = false;
}


public virtual void OnTrigger()
{
}

private void PlayerCollTest(Player player)
{
	// The trigger radius is four times hitWidthHalf, so 64 with the constructor's 16.
	if ( player != null && player.activeInLevel == true && CollHelp.CircleCircleHit(pos, 4f*hitWidthHalf, player.pos, player.hitWidthHalf, true) )
	{
		beenTriggered = true;
		OnTrigger();
	}
}

override public void Update(FrameTime frameTime)
{
	float frameMult = frameTime.GetStep() * lm;
	
	// Trigger
	if ( !beenTriggered )
	{
		triggerTimer.update(frameMult);
		if ( triggerTimer.isReady() )
		{
			triggerTimer.reset();
			
			if (MidGame.MapActive())  // For the in-game editor
				PlayerCollTest(MidGame.CurrentPlayer());  // Only player1, but it's connected to the camera
			else
			{
				for (int i = 0; i < MidGame.staticMidGame.playerList.Length; ++i)
				{
					Player player = MidGame.staticMidGame.playerList[i];
					PlayerCollTest(player);
				}
			}
		}
	}
}




} // end class
