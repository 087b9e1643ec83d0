/*
 * Shows a skill-choice screen with three buttons and steps it through a short state machine in
 * Update. From START_HIDDEN it moves to START_OUT on the next update and waits there until A and O
 * are both released. In START_CLICK, O, U and Y set low, medium and high skill and move on to
 * AFTER_PRESS3, while A moves to START_EXIT. AFTER_PRESS3 waits until A, O, U and Y are all
 * released and then switches to OFFDRAW, where Draw stops rendering.
 */
using UnityEngine;
using System.Xml.Serialization;

public sealed class DifficultyScreen : MenuObj
{
	// SetActive starts the screen at START_HIDDEN (MenuObj.STATE_START); OFFDRAW is off.
	private const int STATE_START_HIDDEN = STATE_START;
	private const int STATE_START_OUT = 10;
	private const int STATE_START_CLICK = 11;
	/// <summary>
	/// No branch in Update handles this state.
	/// </summary>
	private const int STATE_START_EXIT = 12;
	private const int STATE_START_AFTER_PRESS3 = 13;
	private const int STATE_OFFDRAW = STATE_OFF;

	/// <summary>
	/// Every screen shares PigGameBase's drawer, so each text block below clears it before
	/// appending.
	/// </summary>
	private static FontDrawer fontDrawer
	{
		get { return PigGameBase.fontDrawer; }
	}

	public DifficultyScreen()
  {
  }

  public override void SetState(int newState)
  {
    base.SetState(newState);

    switch (currentState)
    {
      case STATE_START_HIDDEN:
      break;
    }
  }

  public override void LoadContent()
  {
    SetState(STATE_START_HIDDEN);
  }

  /// <summary>
  /// drawOfs is added to each button position and then again to its label, so labels sit 64 units
  /// further right than their buttons.
  /// </summary>
  Vec2 drawOfs = new Vec2(64,0);
  float drawOfsSpeed = 2;

  void InternalDraw()
  {
    float x = CalnoLioBase.GameWidth*0.5f;
    float y = CalnoLioBase.GameHeight*0.5f;

    float boxWidth = 256;
    float boxHeight = boxWidth;

    float buttonOfsX = -200;
    float buttonOfsY = 0;

    // Button O starts at the centre, moved 200 left plus drawOfs, which is 136 left of centre; the
    // header text is placed from this point.
    buttonO.pos.set(CalnoLioBase.GameWidth*0.5f + buttonOfsX,CalnoLioBase.GameHeight*0.5f + buttonOfsY);
    buttonO.pos.add(drawOfs);

    fontDrawer.Clear();
    fontDrawer.Append("Q: What's up with these ghetto menus?");
    scrapDrawVec1.set(buttonO.pos);
    scrapDrawVec1.add(drawOfs);
    // The header lines start 400 left of and 300 above the label anchor; the second line sits 50
    // lower.
    scrapDrawVec1.x -= 400;
    scrapDrawVec1.y -= 300;
    fontDrawer.color = new Color(100,10,10,255);
    fontDrawer.drawString(scrapDrawVec1.x,scrapDrawVec1.y);


    fontDrawer.Clear();
    scrapDrawVec1.y += 50;
    fontDrawer.Append("A: Don't worry, they're just early placeholder.");
    fontDrawer.color = new Color(100,10,10,255);
    fontDrawer.drawString(scrapDrawVec1.x,scrapDrawVec1.y);

    fontDrawer.Clear();
    fontDrawer.Append("--->PICK SKILL CLASS");
    scrapDrawVec1.set(buttonO.pos);
    scrapDrawVec1.add(drawOfs);
    // The prompt sits 200 left of the O label, at the screen's vertical centre, because easyY has
    // not been applied yet.
    scrapDrawVec1.x -= 200;
    fontDrawer.color = new Color(100,10,10,255);
    fontDrawer.drawString(scrapDrawVec1.x,scrapDrawVec1.y);


    float easyY = 100;
    float addY = 50;

 
    // Each button is placed again from the centre; easyY grows by 50 before each one, giving
    // offsets of 150, 200 and 250 below centre for O, U and Y.
    buttonO.pos.set(CalnoLioBase.GameWidth*0.5f + buttonOfsX,CalnoLioBase.GameHeight*0.5f + buttonOfsY);
    buttonO.pos.add(drawOfs);
    easyY += addY;
    buttonO.pos.y += easyY;
    buttonO.Draw();
    scrapDrawVec1.set(buttonO.pos);
    scrapDrawVec1.add(drawOfs);
    fontDrawer.Clear();
    fontDrawer.Append("CRAWLIN' - STARTING SKILL");
    fontDrawer.color = new Color(100,10,10,255);
    fontDrawer.drawString(scrapDrawVec1.x,scrapDrawVec1.y);

    buttonU.pos.set(CalnoLioBase.GameWidth*0.5f + buttonOfsX,CalnoLioBase.GameHeight*0.5f + buttonOfsY);
    buttonU.pos.add(drawOfs);
    easyY += addY;
    buttonU.pos.y += easyY;
    buttonU.Draw();
    scrapDrawVec1.set(buttonU.pos);
    scrapDrawVec1.add(drawOfs);
    fontDrawer.Clear();
    fontDrawer.Append("MOVIN' - MEDIUM SKILL");
    fontDrawer.color = new Color(100,10,10,255);
    fontDrawer.drawString(scrapDrawVec1.x,scrapDrawVec1.y);

    buttonY.pos.set(CalnoLioBase.GameWidth*0.5f + buttonOfsX,CalnoLioBase.GameHeight*0.5f + buttonOfsY);
    buttonY.pos.add(drawOfs);
    easyY += addY;
    buttonY.pos.y += easyY;
    buttonY.Draw();
    scrapDrawVec1.set(buttonY.pos);
    scrapDrawVec1.add(drawOfs);
    fontDrawer.Clear();
    fontDrawer.Append("BLAZIN' - HIGH SKILL");
    fontDrawer.color = new Color(100,10,10,255);
    fontDrawer.drawString(scrapDrawVec1.x,scrapDrawVec1.y);
  }

  static float hudPosY = 300;
  static float fontOfsY = -12;

  static float hudPosX = 30;
  static float playerPosStartX = 250;
  static float playerPosAddX = 100;
  static float fontOfsX = 0;

  public override void Draw()
  {
    if (currentState != STATE_OFFDRAW)
    {
      InternalDraw();
    }
  }

  public override void Update(FrameTime frameTime)
  {
    float step = frameTime.GetStep()*lm;

    currentStateTime += step;

    switch (currentState)
    {
      case STATE_START_HIDDEN:
      SetState(STATE_START_OUT);
      break;

      // Without this wait, an A or O already held on entry would be read as a choice on the next
      // update.
      case STATE_START_OUT:
      if (MidGame.staticMidGame.ButtonAPressed()==false &&  MidGame.staticMidGame.ButtonOPressed() == false)
      {
        SetState(STATE_START_CLICK);
      }
      break;

      // All four checks run in order with no else, so later ones win: A pressed with O ends in
      // AFTER_PRESS3, and O pressed with Y leaves the skill at HIGH.
      case STATE_START_CLICK:
      if (MidGame.staticMidGame.ButtonAPressed())
      {
        SetState(STATE_START_EXIT);
      }
      if (MidGame.staticMidGame.ButtonOPressed())
      {
        MidGame.staticMidGame.SkillLevel(MidGame.SKILL_LOW);
        SetState(STATE_START_AFTER_PRESS3);
      }
      if (MidGame.staticMidGame.ButtonUPressed())
      {
        MidGame.staticMidGame.SkillLevel(MidGame.SKILL_MEDIUM);
        SetState(STATE_START_AFTER_PRESS3);
      }
      if (MidGame.staticMidGame.ButtonYPressed())
      {
        MidGame.staticMidGame.SkillLevel(MidGame.SKILL_HIGH);
        SetState(STATE_START_AFTER_PRESS3);
      }
      break;

      case STATE_START_AFTER_PRESS3:
        // The screen turns off only once the press that chose a skill has ended on every button.
        if (MidGame.staticMidGame.ButtonAPressed() == false &&  MidGame.staticMidGame.ButtonUPressed() == false && MidGame.staticMidGame.ButtonYPressed() == false && MidGame.staticMidGame.ButtonOPressed() == false)
        {
          SetState(STATE_OFFDRAW);
        }
      break;

    }

    buttonO.Update(frameTime);
    buttonA.Update(frameTime);
  }
}
