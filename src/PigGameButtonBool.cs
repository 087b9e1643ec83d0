/// <summary>
/// A button that toggles between an on and an off value.
/// </summary>
public sealed class PigGameButtonBool : PigGameButton
{

	private SpriteObj graphicOn;
	private SpriteObj graphicOff;

	private bool boolValue = true;

	private string bufferText = "    ";

	/// <summary>
	/// The base constructor has already run Init; this runs it again with defaultBackTexture. A
	/// zero jiggle speed removes the wiggle and holds the pulse at 0.05, and non-additive flashes
	/// redraw the graphic plainly.
	/// </summary>
	public PigGameButtonBool(MenuBase _parentMenu, string text, FontDrawer _fontDrawer, ButtonActioner actioner, int color)
		: base(_parentMenu, text, _fontDrawer, actioner, color)
	{
		Init(PigGameButton.defaultBackTexture, _parentMenu, text, _fontDrawer, actioner, color);
		setNameAppend(bufferText, new string[] { text});
		buttonJiggleSpeed = 0;
		graphicAdditive = false;
        }

	public override void LoadContent()
	{
		base.LoadContent();

		graphicOn = new SpriteObj(PigGameButton.defaultBackTexture, "booleanOn");
		graphicOff = new SpriteObj(PigGameButton.defaultBackTexture, "booleanOff");

		SetValue(true);

	}

	public bool GetValue()
	{
		return boolValue;
	}

	/// <summary>
	/// LoadContent must run first, since graphicOn and graphicOff are null until then; each call
	/// resets the chosen sprite's origin to (0,0) and its scale to 2.
	/// </summary>
	public void SetValue(bool newValue)
	{
		boolValue = newValue;

		if (boolValue)
		{
			buttonGraphic = graphicOn;			
		}
		else
		{
			buttonGraphic = graphicOff;
		}		

		buttonGraphic.origin = new Vec2(0, 0);
		buttonGraphic.Scale(2);
	}
}
