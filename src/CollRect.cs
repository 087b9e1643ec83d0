#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;

public sealed class CollRect
{
	public CollRect()
	{
		for (int i = 0; i < extentPts.Length; i++)
		{
			extentPts[i] = new Vec2(0);
		}
	}

	public void UpdateExtentsPoints()
	{

		extentPts[3].set(this.min.x, this.min.y);
		extentPts[0].set(this.max.x, this.min.y);
		extentPts[2].set(this.min.x, this.max.y);
		extentPts[1].set(this.max.x, this.max.y);
	}

	public void CalcExtentsPoints()
	{
		float minX, minY, maxX, maxY;
		minX = 999999;
		minY = 999999;
		maxX = -999999;
		maxY = -999999;

		for (int i = 0; i < extentPts.Length; i++)
		{
			if (extentPts[i].x < minX)
			{
				minX = extentPts[i].x;
			}
			if (extentPts[i].y < minY)
			{
				minY = extentPts[i].y;
			}
			if (extentPts[i].x > maxX)
			{
				maxX = extentPts[i].x;
			}
			if (extentPts[i].y > maxY)
			{
				maxY = extentPts[i].y;
			}
		}

		min.set(minX, minY);
		max.set(maxX, maxY);
	}

	public void FindCollRect(float posX, float posY, float widthHalf, float heightHalf)
	{
		min.set(posX - widthHalf, posY - heightHalf);
		max.set(posX + widthHalf, posY + heightHalf);
	}

	public void FindCollRect(float posX, float posY, float widthHalf, float heightHalf, float angle)
	{
		angle = Mathf.Deg2Rad * angle; //angle in rads

		min.set(-widthHalf, -heightHalf);
		MathHelp.RotateVector(min, angle);
		min.add(posX, posY);
		max.set(widthHalf, heightHalf);
		MathHelp.RotateVector(max, angle);
		max.add(posX, posY);
		extentPts[3].set(min.x, min.y);
		extentPts[1].set(max.x, max.y);
		extentPts[0].set(widthHalf, -heightHalf);
		MathHelp.RotateVector(extentPts[0], angle);
		extentPts[0].add(posX, posY);
		extentPts[2].set(-widthHalf, heightHalf);
		MathHelp.RotateVector(extentPts[2], angle);
		extentPts[2].add(posX, posY);
		CalcExtentsPoints();
	}

	public bool LineTestRect(float startPosX, float startPosY, float endPosX, float endPosY, float tval, float normalX, float normalY)
	{
		if (max.y < endPosY || max.x < endPosX || endPosY < min.y || endPosX < min.x)
		{
			return false;
		}

		return true;
	}

	public bool CheckHitRect(CollRect otherRect)
	{
		if (max.y < otherRect.min.y || max.x < otherRect.min.x || otherRect.max.y < min.y || otherRect.max.x < min.x)
		{
			return false;
		}

		return true;
	}

	public Vec2 min = new Vec2(0);
	public Vec2 max = new Vec2(0);
	public Vec2[] extentPts = new Vec2[4];
}
