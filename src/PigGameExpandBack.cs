/*
 * Manages a nine-part background box whose position, size and alpha ease toward targets on each
 * update, and a label that may be split across two lines. The constructor builds yellow, pink and
 * red boxes, makes yellow current, and subscribes OnLocalize so a language change re-runs setName
 * with the stored term. setName translates the term and splits long text at the first unmarked
 * space past a limit. Callers set targets through the Set* methods. Update then eases toward those
 * targets and centres the box on drawPos, and updatePosition copies the box bounds into the hot
 * spot.
 */
using I2.Loc;
using UnityEngine;

public sealed class PigGameExpandBack : GenericButton
{
	public PigGameExpandBack(MenuBase _parentMenu, string text, FontDrawer _fontDrawer, ButtonActioner actioner, int color) : base(_parentMenu, text, _fontDrawer, actioner)
	{
		LocalizationManager.OnLocalizeEvent += this.OnLocalize;
		// All three boxes are built up front with the same colour and a doubled border scale, so
		// SetBoxType can switch between them without rebuilding.
		this.backgroundBoxYellow = PigGameExpandBack.getBackgroundObjectYellow(new Color(PigGameExpandBack.solnoro_Red, PigGameExpandBack.solnoro_Green, PigGameExpandBack.solnoro_Blue, 1f));
		this.backgroundBoxYellow.BorderScale(2f);
		this.backgroundBoxPink = PigGameExpandBack.getBackgroundObjectPink(new Color(PigGameExpandBack.solnoro_Red, PigGameExpandBack.solnoro_Green, PigGameExpandBack.solnoro_Blue, 1f));
		this.backgroundBoxPink.BorderScale(2f);
		this.backgroundBoxRed = PigGameExpandBack.getBackgroundObjectRed(new Color(PigGameExpandBack.solnoro_Red, PigGameExpandBack.solnoro_Green, PigGameExpandBack.solnoro_Blue, 1f));
		this.backgroundBoxRed.BorderScale(2f);
		// SetBoxType must run before the setSize call below, because it is what assigns
		// backgroundBox.
		this.SetBoxType(PigGameExpandBack.BOX_TYPE.YELLOW);
		this.backgroundBox.setSize(this.fontDrawer.getWidth() + 50f, this.fontDrawer.getHeight() + 50f);
		this.fontDrawer.SetColor(0.9f, 0.9f, 0.9f);
		// fontDrawer2 holds the second line and must exist before setName splits a long label into
		// it.
		this.fontDrawer2 = new FontDrawer(MidGame.talkFont);
		this.fontDrawer2.SetColor(this.fontDrawer2.color.r, this.fontDrawer2.color.g, this.fontDrawer2.color.b);
		// With the default padding of 50 on both sides, the hot spot grows by 100 in each
		// direction until updatePosition replaces it with the box bounds.
		this.hotSpot.width += (int)(2f * this.paddingX);
		this.hotSpot.height += (int)(2f * this.paddingY);
	}

	~PigGameExpandBack()
	{
		LocalizationManager.OnLocalizeEvent -= this.OnLocalize;
	}

	public void SetAlpha(float newAlpha)
	{
		this.backgroundBox.SetColor(1f, 1f, 1f, newAlpha);
	}

	public float GetAlpha()
	{
		return this.backgroundBox.GetAlpha();
	}

	public override void setName(string str)
	{
		// A plain name gets no title, no talking head and a right-side title.
		this.setName(str, string.Empty, null, true);
	}

	public void setName(string newString, string newTitle, TalkingHead newTalkHead, bool newTitleRight)
	{
		// The untranslated term is kept so OnLocalize can translate it again; a null lookup leaves
		// an empty name.
		this.term = newString;
		newString = ScriptLocalization.Get(this.term);
		if (newString == null)
		{
			newString = string.Empty;
		}
		this.name = newString;
		int i = this.breakCountMax;
		this.line2 = false;
		// Only names of at least breakCountMax characters can split. The first loop toggles on
		// each FontDrawer.specialChar before the limit to learn whether the scan starts inside a
		// marked span. The second loop then stops at the first space at or past the limit that
		// lies outside any marked span.
		if (this.name.Length >= this.breakCountMax)
		{
			int charIndex = 0;
			bool inMarkedSpan = false;
			while (charIndex < i)
			{
				if (this.name[charIndex] == FontDrawer.specialChar)
				{
					inMarkedSpan = !inMarkedSpan;
				}
				charIndex++;
			}
			bool foundBreak = false;
			while (i < this.name.Length && !foundBreak)
			{
				if (this.name[i] == FontDrawer.specialChar)
				{
					inMarkedSpan = !inMarkedSpan;
				}
				if (!inMarkedSpan && this.name[i] == ' ')
				{
					foundBreak = true;
					break;
				}
				i++;
			}
			// The space itself is dropped: a 45-character name whose first eligible space is at
			// index 42 gives 42 characters on line one and 2 on line two. With no eligible space,
			// the name stays whole and name2 and fontDrawer2 keep their earlier contents.
			if (foundBreak)
			{
				this.line2 = true;
				this.name = newString.Substring(0, i);
				this.name2 = newString.Substring(i + 1);
				this.fontDrawer2.Clear();
				this.fontDrawer2.Append(this.name2);
			}
		}
		this.fontDrawer.Clear();
		this.fontDrawer.Append(this.name);
		// The hot spot is sized from the first line only.
		this.hotSpot.setSize((int)this.fontDrawer.getWidth(), (int)this.fontDrawer.getHeight());
		this.titleName = newTitle;
		// talkHead is static, so this call replaces the talking head for every instance.
		PigGameExpandBack.talkHead = newTalkHead;
		this.titleRight = newTitleRight;
	}

	private void OnLocalize()
	{
		this.setName(this.term, this.titleName, PigGameExpandBack.talkHead, this.titleRight);
	}

	/// <summary>
	/// NONE has no case, so it records the type but leaves the previous box current.
	/// </summary>
	public void SetBoxType(PigGameExpandBack.BOX_TYPE newBoxType)
	{
		this.boxType = newBoxType;
		switch (this.boxType)
		{
		case PigGameExpandBack.BOX_TYPE.YELLOW:
			this.backgroundBox = this.backgroundBoxYellow;
			break;
		case PigGameExpandBack.BOX_TYPE.RED:
			this.backgroundBox = this.backgroundBoxRed;
			break;
		case PigGameExpandBack.BOX_TYPE.PINK:
			this.backgroundBox = this.backgroundBoxPink;
			break;
		}
	}

	public float GetPaddingY()
	{
		return this.paddingY;
	}

	public void SetPadding(float newPaddingX, float newPaddingY)
	{
		this.paddingX = newPaddingX;
		this.paddingY = newPaddingY;
	}

	public void SetTextValues(float newTextScale, bool newUseRedText)
	{
		this.useRedText = newUseRedText;
		this.talkingTextScale = newTextScale;
	}

	public void SetTargetPos(float newX, float newY)
	{
		this.targetPos.set(newX, newY);
	}

	public void SetTargetSize(float newX, float newY)
	{
		this.targetSize.set(newX, newY);
	}

	public void SetTargetAlpha(float newAlpha)
	{
		this.targetAlpha = newAlpha;
	}

	public float GetTargetAlpha()
	{
		return this.targetAlpha;
	}

	/// <summary>
	/// Shifts drawPos back by half the text size, then eases offset, size and alpha with a fixed
	/// factor of 0.1. Each call covers a tenth of the remaining gap, so an offset of 0 heading for
	/// 100 reads 10, then 19, then 27.1.
	/// </summary>
	public override void Update(FrameTime frameTime)
	{
		this.drawPos.x = this.drawPos.x - this.fontDrawer.getWidth() / 2f;
		this.drawPos.y = this.drawPos.y - this.fontDrawer.getHeight() / 2f;
		float t = 0.1f;
		this.drawOffset.set(Mathf.Lerp(this.drawOffset.x, this.targetPos.x, t), Mathf.Lerp(this.drawOffset.y, this.targetPos.y, t));
		this.sizeX = Mathf.Lerp(this.sizeX, this.targetSize.x, t);
		this.sizeY = Mathf.Lerp(this.sizeY, this.targetSize.y, t);
		float newAlpha = Mathf.Lerp(this.GetAlpha(), this.targetAlpha, t);
		this.SetAlpha(newAlpha);
		// updatePosition runs before the box is resized and moved below, so the hot spot copies
		// the bounds the box had after the previous call.
		this.updatePosition();
		base.Update(frameTime);
		// The box is centred on drawPos: a width of 200 at x 300 puts its left edge at 200.
		this.backgroundBox.setSize(this.sizeX, this.sizeY);
		this.backgroundBox.Pos(this.drawPos.x - this.sizeX * 0.5f, this.drawPos.y - this.sizeY * 0.5f);
	}

	public void setSize(float newWidth, float newHeight)
	{
		this.sizeX = newWidth;
		this.sizeY = newHeight;
	}

	public override void updatePosition()
	{
		base.updatePosition();
		this.hotSpot.x = (int)this.backgroundBox.pos.x;
		this.hotSpot.y = (int)this.backgroundBox.pos.y;
		this.hotSpot.width = (int)this.backgroundBox.getWidth();
		this.hotSpot.height = (int)this.backgroundBox.getHeight();
	}

	public override void Draw()
	{
		this.backgroundBox.Draw();
	}

	public static NinePartSprite getBackgroundObjectYellow(Color color)
	{
		SpriteObjNew sprite = new SpriteObjNew(PigGameBase.mainSpriteImage, "yellow center");
		return new NinePartSprite(new SpriteObjNew(PigGameBase.mainSpriteImage, "yellow left border"), new SpriteObjNew(PigGameBase.mainSpriteImage, "yellow top border"), new SpriteObjNew(PigGameBase.mainSpriteImage, "yellow right border"), new SpriteObjNew(PigGameBase.mainSpriteImage, "yellow bottom border"), new SpriteObjNew(PigGameBase.mainSpriteImage, "yellow top left corner"), new SpriteObjNew(PigGameBase.mainSpriteImage, "yellow top right corner"), new SpriteObjNew(PigGameBase.mainSpriteImage, "yellow bottom right corner"), new SpriteObjNew(PigGameBase.mainSpriteImage, "yellow bottom left corner"), sprite);
	}

	/// <summary>
	/// Every piece, centre included, uses the same sprite name, so all nine parts show one image.
	/// </summary>
	public static NinePartSprite getBackgroundObjectRed(Color color)
	{
		SpriteObjNew sprite = new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block red");
		return new NinePartSprite(new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block red"), new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block red"), new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block red"), new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block red"), new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block red"), new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block red"), new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block red"), new SpriteObjNew(PigGameBase.mainSpriteImage, "editor block red"), sprite);
	}

	public static NinePartSprite getBackgroundObjectPink(Color color)
	{
		SpriteObjNew sprite = new SpriteObjNew(PigGameBase.mainSpriteImage, "pink center");
		return new NinePartSprite(new SpriteObjNew(PigGameBase.mainSpriteImage, "pink left border"), new SpriteObjNew(PigGameBase.mainSpriteImage, "pink top border"), new SpriteObjNew(PigGameBase.mainSpriteImage, "pink right border"), new SpriteObjNew(PigGameBase.mainSpriteImage, "pink bottom border"), new SpriteObjNew(PigGameBase.mainSpriteImage, "pink top left corner"), new SpriteObjNew(PigGameBase.mainSpriteImage, "pink top right corner"), new SpriteObjNew(PigGameBase.mainSpriteImage, "pink bottom right corner"), new SpriteObjNew(PigGameBase.mainSpriteImage, "pink bottom left corner"), sprite);
	}

	private float talkingTextScale = 1f;

	protected NinePartSprite backgroundBoxYellow;

	protected NinePartSprite backgroundBoxPink;

	protected NinePartSprite backgroundBoxRed;

	private NinePartSprite backgroundBox;

	private PigGameExpandBack.BOX_TYPE boxType;

	private bool useRedText = true;

	private string titleName = string.Empty;

	private bool titleRight = true;

	/// <summary>
	/// Current box size; Update eases it toward targetSize, and setSize sets it directly, with
	/// easing resuming from there on the next Update.
	/// </summary>
	private float sizeX = 500f;

	private float sizeY = 500f;

	private static float solnoro_Red = 0.8509804f;

	private static float solnoro_Green = 0.7019608f;

	private static float solnoro_Blue = 0f;

	private static Vec2 shadowOfs = new Vec2(5f, 5f);

	private static Vec2 lineOfs = new Vec2(1f, 1f);

	private static float line2YUp = -20f;

	private static float line2Y = 50f;

	public bool fullScreen;

	protected float paddingX = 50f;

	protected float paddingY = 50f;

	private static TalkingHead talkHead;

	/// <summary>
	/// Character index at or after which setName looks for a space to split the label.
	/// </summary>
	private int breakCountMax = 40;

	protected FontDrawer fontDrawer2;

	protected string name2;

	private bool line2;

	private string term;

	/// <summary>
	/// A zero target makes a box left on these defaults shrink from 500 toward nothing as Update
	/// runs.
	/// </summary>
	private Vec2 targetSize = new Vec2(0f, 0f);

	private float targetAlpha = 1f;

	protected float pulseScale;

	// Menu states that PigMenu runs its box and buttons through; they share MenuBase's values so
	// that MenuBase's own checks see the same state.
	public const int STATE_OFF = MenuBase.STATE_OFF;

	public const int STATE_IDLE = MenuBase.STATE_ACTIVE;

	public const int STATE_INIT = MenuBase.STATE_INIT;

	public const int STATE_STARTUP = MenuBase.STATE_START_UP;

	public const int STATE_SHUTDOWN_PRE = MenuBase.STATE_SHUTDOWN_PRE;

	public const int STATE_SHUTDOWN = MenuBase.STATE_SHUTDOWN;

	public const int STATE_LOSE = 253;

	public enum BOX_TYPE
	{
		YELLOW,
		PINK,
		RED,
		NONE
	}
}
