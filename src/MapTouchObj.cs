using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// Base of the world map's touchable objects: level nodes, world nodes and the NPCs the player can
/// walk up to and talk with. Keeps the player-in-tile flag, the shared talk button and the list of
/// levels or maps the node leads to.
/// </summary>
public class MapTouchObj : WallBlock
{
	//zoom the camera moves to while a character talks
	public static float cameraCloseZoom = 1.5f;
	//alpha a character fades in to after launch
	public static float fadeLevel = 1f;

	private static Vec2 promptOfs = new Vec2(0f, -160f);
	private const int PROMPT_TALK = 2; //the talk action is on the hold breath button

	public bool playerInTile = false;
	public bool playerTouched = false;
	public bool playerTouchUnlocked = false;

	public float fadeLevelActive = 1f;
	public float fadeInTime = 0f;

	//how many talks the player has had with this object since launch
	public int exchangeCount = 0;

	//talk or play button shown while the player stands at the object
	public PigGameButton la = null;

	//levels or maps this node leads to
	public string[] levelNodeNames = new string[MidGame.LEVEL_NODE_GROUP_MAX];
	public string[] levelNodeTitles = new string[MidGame.LEVEL_NODE_GROUP_MAX];
	public LevelObj[] levels = new LevelObj[MidGame.LEVEL_NODE_GROUP_MAX];
	public int[] connectLevelNodeId = new int[MidGame.LEVEL_NODE_GROUP_MAX];

	public MapTouchObj() : base()
	{
		for (int i = 0; i < levelNodeNames.Length; i++)
		{
			levelNodeNames[i] = string.Empty;
			levelNodeTitles[i] = string.Empty;
		}
	}

	public virtual void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		Spawn();
		pos.set(spawnPos);
		angle = newAngle;
		playerInTile = false;
		playerTouched = false;
		exchangeCount = 0;
		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		if (playerInTile)
		{
			playerTouched = true;
		}
	}

	public override void SaveGameData(XmlWriter writer)
	{
		base.SaveGameData(writer);
		try
		{
			writer.WriteAttributeString("playerTouched", playerTouched.ToString());
		}
		catch (IOException e)
		{
			Debug.LogException(e);
		}
	}

	public override void LoadGameData(XmlNode gameData)
	{
		base.LoadGameData(gameData);
		if (gameData.Attributes["playerTouched"] != null)
		{
			playerTouched = bool.Parse(gameData.Attributes["playerTouched"].Value);
		}
	}

	public override void SetDeleted()
	{
		playerInTile = false;
		base.SetDeleted();
	}

	//player pressed the talk/action button while this was the last object touched
	public virtual bool PlayerActionButtonPressed(Player player)
	{
		return false;
	}

	public virtual void PlayerActivateNode(int nodeIndex)
	{
	}

	public virtual void PlayerReactivateNode()
	{
	}

	public virtual bool PlayerEnteredTile()
	{
		playerInTile = true;
		return false;
	}

	public virtual void PlayerExitedTile()
	{
		playerInTile = false;
	}

	public virtual void PlayerTalkFinished()
	{
	}

	public virtual void DrawShadow(float shadowOfsX, float colorUse)
	{
	}

	public virtual int GetAmountRequired()
	{
		return 0;
	}

	public virtual int GetBossSouvenirRequired()
	{
		return -1;
	}

	//the button takes the focus while the player stands here so the talk button selects it
	public void CheckButtonFocus()
	{
		PigGameButton button = TalkButton();
		if (button == null)
		{
			return;
		}
		if (playerInTile && button.active)
		{
			button.setFocus(true);
		}
		else if (!MidGame.mouseAwake)
		{
			button.setFocus(false);
		}
	}

	protected virtual PigGameButton TalkButton()
	{
		return la;
	}

	public static void DrawTalkPrompt(Vec2 drawPos)
	{
		DrawPrompt(drawPos, PROMPT_TALK);
	}

	public static void DrawUsePrompt(Vec2 drawPos)
	{
		DrawPrompt(drawPos, PROMPT_TALK);
	}

	private static void DrawPrompt(Vec2 drawPos, int promptIndex)
	{
		if (MidGame.showButtonPrompts && WallButtonPrompts.staticDraw != null)
		{
			scrapDrawVec3.set(drawPos);
			scrapDrawVec3.add(promptOfs);
			WallButtonPrompts.staticDraw.DrawNow(scrapDrawVec3, promptIndex);
		}
	}
}
