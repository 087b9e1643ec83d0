/*
 * Talk menu for the floating Ashley character, drawn over the running game in a pink centre box.
 * While an exchange is active, each update steers the shared pink background area toward a large
 * centred size. The exchange is picked from the player's last touched map object.
 */
using UnityEngine;

public sealed class MenuAshleyTalkStart : MenuCharTalkBasic
{
	public MenuAshleyTalkStart (int newHeadTypeLeft, int newHeadTypeRight, int newRightStartSoundIndex) : base(newHeadTypeLeft, newHeadTypeRight, newRightStartSoundIndex)
	{
		drawBackgroundSprite = false;
		drawRunningGame = true;
		
		doesTransition = true;
		
		centerBox = PigGameExpandBack.BOX_TYPE.PINK;
		
		centerBoxAutoPos = false;
	}
	
	public override void DoStartup()
	{
		base.DoStartup();
		
		centerBox = PigGameExpandBack.BOX_TYPE.PINK;
	}
	
	public override void resetMenu()
	{
		base.resetMenu();
		
		centerBox = PigGameExpandBack.BOX_TYPE.PINK;
		
		drawBackgroundSprite = false;
		
		shutdownGoBlack = false;
		
		// Starts the pink area invisible and centred at a quarter of screen size, so MenuUpdate
		// grows it to 80% by 55%.
		MidGame.backAreaPink.SetAlpha(0);
		MidGame.backAreaPink.DrawOffset(CalnoLioBase.GameWidth*.5f, CalnoLioBase.GameHeight*.5f);
		MidGame.backAreaPink.setSize(CalnoLioBase.GameWidth*.25f, CalnoLioBase.GameHeight*.25f);
	}
	
	public override void TalkFinished()
	{
		// Overrides the base behaviour so finishing the talk never blacks out the screen.
		shutdownGoBlack = false;
	}
	
	public override void MenuUpdate(FrameTime frameTime)
	{
		base.MenuUpdate(frameTime);
		
		if (activeExchange != null)
		{
			MidGame.backAreaPink.SetTargetSize(CalnoLioBase.GameWidth*.8f, CalnoLioBase.GameHeight*.55f);
			MidGame.backAreaPink.SetTargetPos(CalnoLioBase.GameWidth/2, CalnoLioBase.GameHeight/2);
		}
	}
	
	public override void PickTalkingExchange()
	{
		MapTouchObj mapTouchObj = MidGame.staticMidGame.mapPlayerNew.lastTouchObj;
	
		int talkingIndex = 0;
	
		// Only an object of class type 32 is cast to AshleyFloating; any other object uses
		// exchange 0.
		if (mapTouchObj.classType == 32)
		{
			talkingIndex = ((AshleyFloating)mapTouchObj).talkingIndex;
		}
		
		int usedTalkingIndex = talkingIndex;
	
		activeExchange = TalkingHead.ashleyExchangesFloatingGameStart[0][usedTalkingIndex];
	}
}
