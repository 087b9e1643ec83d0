/*
 * Composite DrawObj that owns a list of children and forwards property setters, Update and drawing
 * to each in list order. Setters first store the value on the group itself through base, then copy
 * the same value onto every child, overwriting what each child had. The group's size is the
 * largest child width and height, not their union.
 */
using System.Collections.Generic;

public sealed class DrawObjGroup : DrawObj
{
	public DrawObjGroup()
	{
		
	}
	
	public void addDrawObj(DrawObj obj)
	{
		// Ignores duplicates, so each child is updated and drawn at most once per pass.
		if (!drawObjs.Contains(obj))
		{
			drawObjs.Add(obj);
		}   
	}

	public void removeDrawObj(DrawObj obj)
	{
		if (drawObjs.Contains(obj))
		{
			drawObjs.Remove(obj);
		}
	}

	public override float getWidth()
	{
		//find the max of each child
		float max = 0;        
		// Child positions are not considered; an empty group reports 0.
		for (int i = 0; i < drawObjs.Count; i++) 
		{
			float childWidth = drawObjs[i].getWidth();
			if (childWidth > max)
			{
				max = childWidth;
			}
		}                

		return max;
	}

	public override float getHeight()
	{
		//find the max of each child
		float max = 0;        
		for (int i = 0; i < drawObjs.Count; i++)
		{
			float childHeight = drawObjs[i].getHeight();
			if (childHeight > max)
			{
				max = childHeight;
			}
		}

		return max;        
	}

	//graph properties
	public override void Alpha(float newAlpha)
	{
		// Children receive the already clamped value and clamp it again in their own Alpha.
		base.Alpha(newAlpha);

		for (int i = 0; i < drawObjs.Count; i++)
		{
			drawObjs[i].Alpha(newAlpha);
		}
	}

	public override void Angle(float newAngle)
	{
		base.Angle(newAngle);

		for (int i = 0; i < drawObjs.Count; i++) 
		{
			drawObjs[i].Angle(newAngle);
		}
	}

	/// <summary>
	/// Scale(Vec2) and Scale(float) on a group reach this override through the base overloads.
	/// </summary>
	public override void Scale(float newX, float newY)
	{
		base.Scale(newX, newY);

		for (int i = 0; i < drawObjs.Count; i++) 
		{
			drawObjs[i].Scale(newX, newY);
		}
	}	

	public override void SetColor(float r, float g, float b, float a)
    {
		base.SetColor(r, g, b, a);
     
		for (int i = 0; i < drawObjs.Count; i++) 
		{
			drawObjs[i].SetColor(r, g, b, a);
		}
	}

	public override void Update(FrameTime frametime)
	{
		base.Update(frametime);

		for (int i = 0; i < drawObjs.Count; i++) 
		{
			drawObjs[i].Update(frametime);
		}
	}

	/// <summary>
	/// Every child is drawn at the same point; the group's own pos is not added.
	/// </summary>
	public override void drawAt(float x, float y)
	{
		for (int i = 0; i < drawObjs.Count; i++)
		{
			drawObjs[i].drawAt(x, y);
		}
	}

	//draw
	public override void Draw()
	{
		// Each child draws at its own pos, unlike drawAt.
		for (int i = 0; i < drawObjs.Count; i++) 
		{
			drawObjs[i].Draw();
		}
	}

	protected List<DrawObj> drawObjs = new List<DrawObj>();
}
