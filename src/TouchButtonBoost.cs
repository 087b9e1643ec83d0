using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Networking;
using Pig;
/// <summary>
/// Boost button that covers the whole screen and takes the second touch pointer. It reads its touch
/// from the pad, not the input handler.
/// </summary>
public sealed class TouchButtonBoost : ButtonSprite
{
    protected SpriteObj extraSprite;

    TouchGamePad parentPad;

    public TouchButtonBoost(TouchGamePad _parentPad, ButtonActioner actioner, int color)
        : base(null, actioner, color)
    {
        parentPad = _parentPad;

        allScreen = true;
        preferredTouchPointer = 1;
        //use the pad's touch
        useInputHandler = false;
    }

    public override void LoadContent()
    {
        //Our padding was 5, 5 originally after the amend, we need higher padding to simulate a higher touch area
        paddingX = paddingY = 25;
        //it could be useful to let only the first button establish the touchBuffer

        if (boxTexture == null)
        {
            // The sprites are built only when boxTexture is still null.
            boxTexture = GLTexture.GetSpriteCollection("data/playeranims.png");
            backgroundBox = new SpriteObj(boxTexture, "ButtonExtra");
            backgroundBox.scale.set(2f);

            extraSprite = new SpriteObj(boxTexture, "ButtonExtra");
            extraSprite.scale.set(2f);
        }

        base.LoadContent();
    }

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);
        if (hasFocus)
        {
            updatePosition();
            onSelect();

            extraSprite.scale.set(7f);

        }
        else
        {
            updatePosition();

            extraSprite.scale.set(2f);
        }
        backgroundBox.Alpha(.4f);
        extraSprite.Alpha(.4f);
        // Centres the sprite on drawPos, since its origin stays at the corner.
        extraSprite.pos.set(drawPos.x - extraSprite.getWidth() * .5f, drawPos.y - extraSprite.getHeight() * .5f);
    }

    public override bool onSelect()
    {
        return true;
    }

    public override void Draw()
    {
        if (hasFocus && MidGame.drawTouchPads && hasFocus)
        {
            extraSprite.Draw();
        }
    }

    public override void onCursorEnter()
    {
        bool oldHasFocus = hasFocus;

        base.onCursorEnter();

        //Basically just instantly force the drawOffset on first press if this is our first press
        drawOffset.set(cursor.pos);
        updatePosition();
    }
}
