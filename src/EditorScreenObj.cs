/// <summary>
/// Draws the referenced gameplay object inside the editor. Each call advances that object's
/// animation by the frame time, renders it centred at this object's position, angle, scale and
/// colour, then draws a debug line from it to its button's expander-tree position.
/// </summary>
public sealed class EditorScreenObj : EditObj
{
  private EditorScreenObj()
  {
  }

  public override void Draw()
  {
    // currentAnimation takes precedence over currentAnim, so only one of them is advanced per
    // frame.
    if (this.gameplayRefObj != null && this.gameplayRefObj.currentAnimation != null)
      this.gameplayRefObj.currentAnimation.Update(MidGame.staticMidGame.frameTime);
    else if (this.gameplayRefObj != null && this.gameplayRefObj.currentAnim != null)
    {
      this.gameplayRefObj.currentAnim.Update(MidGame.staticMidGame.frameTime);
      // ClampFrameNum runs after Update, so the advanced frame number is clamped before Draw reads
      // it.
      this.gameplayRefObj.currentAnim.ClampFrameNum();
    }
    // An origin of 0.5 centres the drawn sprite on pos.
    this.origin.set(0.5f);
    if (this.gameplayRefObj != null && this.gameplayRefObj.currentAnimation != null)
      this.gameplayRefObj.currentAnimation.Draw(0, this.pos, this.angle, this.origin, this.scale, this.color);
    else if (this.gameplayRefObj != null)
      this.gameplayRefObj.currentAnim.Draw(this.pos, this.angle, this.origin, this.scale, this.color, 0);
    PigGameBase.debugDrawUI.DrawScreenLine(this.pos, this.editObjButton.expanderTreePos, 0.0f, 0.0f, 0.0f);
  }
}
