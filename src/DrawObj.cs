/*
 * Base for drawable objects holding colour, angle in degrees, scale, origin, blend mode and source
 * rectangle, each reached through paired getter and setter overloads. The virtual setters are the
 * ones a subclass overrides to fan values out, and the non-virtual convenience overloads funnel
 * into them so those propagate too. Draw, drawAt and Update do nothing here, and getWidth and
 * getHeight are left to subclasses.
 */
using UnityEngine;

public abstract class DrawObj : BaseObj
{

	//alpha
	public virtual void Alpha(float newAlpha)
	{
		// Clamps to 0-1; the four-argument SetColor does not clamp, so alpha can leave that range
		// through it.
		if (newAlpha < 0)
		{
			newAlpha = 0;                                    
		}
		else if (newAlpha > 1.0f)
		{
			newAlpha = 1.0f;
		}

		color.a = newAlpha;
	}

	public float Alpha()
	{
		return color.a;
	}

	public UnityEngine.Color GetColor()
	{
		return color;
	}

	public virtual void SetColor(float r, float g, float b)
	{
		// Keeps the current alpha and routes through the virtual four-argument overload, so
		// overrides see this call too.
		SetColor(r, g, b, color.a);
	}

	public virtual void SetColor(float r, float g, float b, float a)
    {
        color = new UnityEngine.Color(r, g, b, a);
    }

	//angle
	public virtual void Angle(float newAngle)
	{
		angle = newAngle;
	}

	public float Angle()
	{
		return angle;
	}

	//scale
	public Vec2 Scale()
	{
		return scale;
	}

	public void Scale(Vec2 newScale)
	{
		Scale(newScale.x, newScale.y);
	}

	public virtual void Scale(float newX, float newY)
	{
		scale.x = newX;
		scale.y = newY;
	}

	public void Scale(float newScale)
	{
		Scale(newScale, newScale);
	}

	//blend mode
	public int BlendMode()
	{
		return blendMode;
	}

	public void BlendMode(int newBlendMode)
	{
		blendMode = newBlendMode;
	}

	//sprite
	public Rectangle SourceRec()
	{
		return sourceRec;
	}

	public void SourceRec(Rectangle newSprite)
	{
		sourceRec.set(newSprite);
	}

	//origin
	public Vec2 Origin()
	{
		return origin;
	}

	public void Origin(float x, float y)
	{
		origin.x = x;
		origin.y = y;
	}

	//abtracts
	public abstract float getWidth();
	public abstract float getHeight();    

	public override void Draw()
	{
	}

	public virtual void drawAt(float x, float y)
	{
	}
 
	public override void Update(FrameTime frametime)
	{
	}

	public void AngleInRad(float angle)
	{
		// Converts radians to degrees: PI/2 gives 90.
		this.angle = 180.0f * (angle / Mathf.PI);
	}

	public void AngleInRad(float angle, float addDegrees)
	{
		// addDegrees is added after conversion, so PI with 90 gives 270.
		this.angle = 180.0f * (angle / Mathf.PI) + addDegrees;
	}

	public void SetColor(float colorVal)
	{
		// Greyscale shortcut; alpha is kept through the three-argument overload.
		SetColor(colorVal, colorVal, colorVal);
	}

	public UnityEngine.Color color = UnityEngine.Color.white;
	public Vec2 pos = new Vec2();
	public Vec2 scale = new Vec2(1);
	public Vec2 origin = new Vec2();
	public float angle;
	protected int blendMode;
	protected Rectangle sourceRec;
}
