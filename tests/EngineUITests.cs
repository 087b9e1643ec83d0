/*
 * Tests engine UI paths. A published level's share code, typed into a host process of its own,
 * must find that level. Pooled HUD puffs and sparks must age with the frame time and draw only in
 * the HUD pass. D-pad moves must follow the button links, and InputHandler must pass on what its
 * processor handled. Pad is a ButtonBase that ignores mouse input and reports key releases, typed
 * keys and mouse moves as handled.
 */
using System;
using UnityEngine;
using Xunit;

public class EngineUITests
{
	[Fact]
	public void ATypedCodeFindsAPublishedLevel()
	{
		GameRun.Start();
		string folder = GameRun.LevelFolder("codetest.prd");
		PigEatBallGame.CustomLevels.Upload("Level by code", "", "", folder, false, r => { });
		StandIn.Frame(1f / 60f);
		UGCItem[] found = null;
		PigEatBallGame.CustomLevels.QueryAll((r, items) => found = items, (ok, item) => { }, false, false, false, false, false, false, "Level by code", 1);
		StandIn.Frame(1f / 60f);
		// The uploaded item is picked by its title, and its code is what the second host types.
		string code = Array.Find(found, i => i.title == "Level by code").code;

		// a host of its own on the same online service: User levels, Playlist, Add by code, the code typed
		string args = "--frames 860 --key 300:Return --key 400:DownArrow --key 420:LeftArrow --key 450:Return --key 520:DownArrow --key 530:DownArrow "
			+ "--key 540:DownArrow --key 550:DownArrow --key 570:Return --key 630:DownArrow --key 650:Return --print 720 --print 850";
		// Each code character becomes a key press 10 frames after the last, starting at frame 730,
		// and digits use Alpha key names. For example, the code "a7" gives "--key 730:a --key
		// 740:Alpha7".
		for (int i = 0; i < code.Length; i++)
			args += " --key " + (730 + 10 * i) + ":" + (char.IsDigit(code[i]) ? "Alpha" + code[i] : code[i].ToString());
		string log = GameRun.Host(GameRun.NewHome("code"), args, null, StandIn.PersistentDataPath);

		// At frame 720, before any typing, the level must not be listed yet.
		Assert.DoesNotContain("[frame 720] Level by code", log);
		Assert.Contains("[frame 850] " + code.ToLowerInvariant(), log);
		Assert.Contains("[frame 850] Level by code", log);
		Assert.DoesNotContain("[frame 850] No levels found", log);
	}

	[Fact]
	public void PooledHudPuffsAndSparksAgeOnceAFrameAndDrawOnlyInTheHud()
	{
		GameRun.Start();
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.set(PigGameObj.camera2D.pos);
		FxInfoPack.staticPack.fxType = 1;
		FxZObj puff = FxZObj.LaunchGroupSpread(1);
		FxLongSparks spark = FxLongSparks.LaunchGroupSpread(1);
		// The puff's first sprite is kept so the test can tell which draw pass changes it.
		solnoroMesh sprite = puff.currentAnimation.solnoroSprites[0];
		try
		{
			// a frame of 100 ms ages each by 100 ms
			MidGame.fxSparkLists.Update(GameRun.Step(0.1f));
			Assert.Equal(100f, puff.currentStateTime, 1);
			Assert.Equal(100f, spark.currentStateTime, 1);
			// the world pass leaves the puff's sprite untouched, the HUD pass draws it
			sprite.color = new Color(0f, 0f, 0f, 0f);
			MidGame.fxSparkLists.Draw();
			Assert.Equal(0f, sprite.color.a);
			MidGame.fxSparkLists.DrawHud();
			Assert.True(sprite.color.a > 0f);
		}
		finally
		{
			puff.SetDeleted();
			spark.SetDeleted();
		}
	}

	private class Pad : ButtonBase
	{
		public Pad(MenuBase menu) : base(menu) { acceptsMouseInput = false; }
		public override bool keyUp(KeyCode keycode) { return true; }
		public override bool keyTyped(char character) { return true; }
		public override bool mouseMoved(int screenX, int screenY) { return true; }
	}

	[Fact]
	public void TheDPadMovesMenuFocusTheWayItIsPushed()
	{
		MenuBase menu = new MenuBase();
		Pad left = new Pad(menu), right = new Pad(menu);
		menu.addButton(left);
		menu.addButton(right);
		left.setNextButton(ButtonBase.NEXT_RIGHT, right);
		right.setNextButton(ButtonBase.NEXT_LEFT, left);
		// east from the first button moves to its right, west back
		Assert.True(menu.povMoved(null, 0, ButtonBase.PovDirection.east, 0));
		// lastButton holds the button focus moved from: left after the east move, and right after
		// the west one.
		Assert.Same(left, menu.lastButton);
		Assert.True(menu.povMoved(null, 0, ButtonBase.PovDirection.west, 0));
		Assert.Same(right, menu.lastButton);
	}

	[Fact]
	public void TheInputHandlerReportsAKeyReleaseAProcessorHandled()
	{
		InputHandler handler = new InputHandler(new Pad(null));
		Assert.True(handler.keyUp(KeyCode.A));
		Assert.True(handler.keyTyped('a'));
		Assert.True(handler.mouseMoved(10, 10));
		// A plain MenuBase does not handle a key release, so keyUp returns false.
		Assert.False(new InputHandler(new MenuBase()).keyUp(KeyCode.A));
	}
}
