/// <summary>
/// A button for a custom level, showing its rating and a play or download icon.
/// </summary>
public sealed class PigGameButtonCustomLevel : PigGameButton
{
	/// <summary>
	/// Values for playType; NONE_TYPE makes Draw skip the icon.
	/// </summary>
	public const int PLAYABLE_TYPE = 0;
	public const int DOWNLOAD_TYPE = 1;
	public const int NONE_TYPE = 2;

	private SpriteObj graphicPlay;
	private SpriteObj graphicDownload;
	private SpriteObj extraArt;

	private SpriteObj graphicStarOn;
	private SpriteObj graphicStarOff;

	private int playType;

	public UGCItem item;

	/// <summary>
	/// Offsets from drawPos: the icon sits 400 to the right, and the stars start 50 to the right,
	/// each adding ratingXAdd, scaled by 0.7 when unfocused.
	/// </summary>
	private Vec2 extraOfs = new Vec2(400, 0);
	private Vec2 ratingOfsStart = new Vec2(50, 0);
	private float ratingXAdd = 50;
	private int ratingMax = 5;
	private int ratingNum = 3;

	public PigGameButtonCustomLevel(MenuBase _parentMenu, string text, FontDrawer _fontDrawer, ButtonActioner actioner, int color)
		: base(_parentMenu, text, _fontDrawer, actioner, color)
	{
		Init(PigGameButton.defaultBackTexture, _parentMenu, text, _fontDrawer, actioner, color);
	}

	public override void LoadContent()
	{
		base.LoadContent();

		graphicPlay = new SpriteObj(PigGameButton.defaultBackTexture, "editor play button");
		graphicDownload = new SpriteObj(PigGameButton.defaultBackTexture, "editor download arrow");
		// Setting PLAYABLE_TYPE here means extraArt is set once loading is done; textOffset moves
		// the label 150 to the left.
		SetPlayType(PLAYABLE_TYPE);

		graphicStarOn = new SpriteObj(PigGameButton.defaultBackTexture, "editor star full");
		graphicStarOff = new SpriteObj(PigGameButton.defaultBackTexture, "editor star empty");

		buttonAnimOrigin = new Vec2(2.5f, 0.25f);
		textOffset.set(-150, 0);
	}

	public void SetRating(int newRating)
	{
		ratingNum = newRating;
	}

	public int GetPlayType()
	{
		return playType;
	}

	/// <summary>
	/// Values other than PLAYABLE_TYPE and DOWNLOAD_TYPE leave extraArt unchanged, so LoadContent
	/// must have run or extraArt is still null at the origin line.
	/// </summary>
	public void SetPlayType(int newPlayType)
	{
		playType = newPlayType;

		switch (playType)
		{
			case PLAYABLE_TYPE:
				extraArt = graphicPlay;
				break;
			case DOWNLOAD_TYPE:
				extraArt = graphicDownload;
				break;
		}

		extraArt.origin = new Vec2(0, 0);
	}

	public override void Draw()
	{
		base.Draw();

		PigGameObj.scrapDrawVec1.set(drawPos);
		PigGameObj.scrapDrawVec1.add(ratingOfsStart);

		// Draws ratingMax stars, the first ratingNum filled: a rating above 5 fills them all, and
		// 0 or less fills none. Focused, stars sit at x offsets 100, 150, up to 300 at scale 1.3;
		// unfocused the step is 35, giving 85 to 225 at scale 1.
		for (int i = 0; i < ratingMax; ++i)
		{
			float rateScale = 1;

			if (!hasFocus)
			{
				rateScale *= 0.7f;
			}

			PigGameObj.scrapDrawVec1.x += rateScale * ratingXAdd;
			graphicStarOn.pos.set(PigGameObj.scrapDrawVec1);
			graphicStarOff.pos.set(PigGameObj.scrapDrawVec1);

			if (hasFocus)
			{
				float colVal = 1;

				float focusScale = 1.3f;

				if (i < ratingNum)
				{
					graphicStarOn.SetColor(colVal, colVal, colVal, 1);
					graphicStarOn.Scale(focusScale);
					graphicStarOn.Draw();
				}
				else
				{
					graphicStarOff.SetColor(colVal, colVal, colVal, 1);
					graphicStarOff.Scale(focusScale);
					graphicStarOff.Draw();
				}
			}
			else
			{
				float colVal = 0.7f;

				float offScale = 1;

				if (i < ratingNum)
				{
					graphicStarOn.SetColor(colVal, colVal, colVal, 1);
					graphicStarOn.Scale(offScale);
					graphicStarOn.Draw();
				}
				else
				{
					graphicStarOff.SetColor(colVal, colVal, colVal, 1);
					graphicStarOff.Scale(offScale);
					graphicStarOff.Draw();
				}
			}
		}


		if (playType != NONE_TYPE)
		{
			PigGameObj.scrapDrawVec1.set(drawPos);
			PigGameObj.scrapDrawVec1.add(extraOfs);

			extraArt.pos.set(PigGameObj.scrapDrawVec1);

			// The icon is full size and white when focused, and 0.7 size and grey when not.
			if (hasFocus)
			{
				float colVal = 1;

				extraArt.SetColor(colVal, colVal, colVal, 1);
				extraArt.Scale(1);
			}
			else
			{
				float colVal = 0.7f;

				extraArt.SetColor(colVal, colVal, colVal, 1);
				extraArt.Scale(0.7f);
			}

			extraArt.Draw();
		}
	}
}
