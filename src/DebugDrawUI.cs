/*
 * Collects debug line segments as pairs of points in fixed, preallocated arrays and later draws
 * them all as stretched, rotated white quads. Each shape helper (point, circle, rectangle, arrow,
 * arc) breaks its shape into segments and appends them through DrawLineInternal, which stores both
 * endpoints, one colour and a screen value. Callers reset with ResetDraw, record shapes, then call
 * DrawLineList, which walks the stored pairs. Nothing is recorded or drawn while DebugDraw.active
 * is false.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Hashtable = System.Collections.Hashtable;
using ArrayList = System.Collections.ArrayList;
using Stream = System.IO.Stream;
using TextWriter = System.IO.TextWriter;
using UnityEngine;
public sealed class DebugDrawUI
{
	/// <summary>
	/// Bit values for the per-point screen value; DrawLine passes 3, which sets both bits, and
	/// DrawScreenLine passes 0, which sets neither.
	/// </summary>
	public const int SCREENTYPE_POS = 1;
	public const int SCREENTYPE_ZOOM = 2;
	/// <summary>
	/// Static, so every instance shares the texture loaded most recently by InitPoints.
	/// </summary>
	private static solnoroSpriteCollectionData lineTexture;
	public List<solnoroMesh> solnoroSprites = new List<solnoroMesh>();
	public int spriteIndex;
	/// <summary>
	/// One-texel source rectangle used for every line quad; the quad's size comes from the scale
	/// arguments instead.
	/// </summary>
	private Rectangle dotRectangle = new Rectangle(0, 0, 1, 1);
	/// <summary>
	/// Parallel arrays indexed by point: entries 2k and 2k+1 are the endpoints of line k, and
	/// drawing uses the colour and screen value of the start entry.
	/// </summary>
	private VectorColor[] points;
	private Vector3[] colors;
	private int[] screenSpace;
	/// <summary>
	/// Count of used entries; it stays even because points are only ever added in pairs.
	/// </summary>
	private int currentPoints;
	/// <summary>
	/// Capacity check in DrawLineInternal accepts a pair while the count is below 6998, so at most
	/// 3499 lines (6998 points) are held at once.
	/// </summary>
	private int maxPoints = 7000;
	public static Vector3 ColorScrap = new Vector3(1f, 1f, 1f);
	/// <summary>
	/// Thickness of every drawn line, passed as the quad's second scale value.
	/// </summary>
	public static float lineWidth = 2f;
	/// <summary>
	/// Instance scratch corners for shapes; DrawLineInternal copies their coordinates at once, so
	/// they can be reused by the next shape.
	/// </summary>
	private Vec2 p1 = new Vec2(0f);
	private Vec2 p2 = new Vec2(0f);
	private Vec2 p3 = new Vec2(0f);
	private Vec2 p4 = new Vec2(0f);
	private Vec2 lineNormal = new Vec2(0f);
	/// <summary>
	/// Static scratch vectors shared by all instances; each method only reads values it set earlier
	/// in the same call.
	/// </summary>
	private static Vec2 scrapDrawVec1 = new Vec2(0f);
	private static Vec2 scrapDrawVec2 = new Vec2(0f);
	private static Vec2 scrapDrawVec3 = new Vec2(0f);
	private static Vec2 scrapDrawVec4 = new Vec2(0f);
	private static Vec2 scrapDrawVec5 = new Vec2(0f);
	private static Vec2 scrapDrawVec6 = new Vec2(0f);
	public static float gridMinSize = 50f;
	public static Vector3 gridColor = new Vector3(0.15f, 0.15f, 0.15f);
	public static Vector3 gridMainColor = new Vector3(0.3f, 0.3f, 0.3f);
	public static Vector3 originColor = new Vector3(0.4f, 0.4f, 0.4f);
	public DebugDrawUI()
	{
		InitPoints();
	}
	/// <summary>
	/// Allocates every slot up front so that recording never allocates; each colour slot starts
	/// white.
	/// </summary>
	public void InitPoints()
	{
		lineTexture = GLTexture.GetSpriteCollection("data/whitedot.png");
		points = new VectorColor[maxPoints];
		colors = new Vector3[maxPoints];
		screenSpace = new int[maxPoints];
		for (int i = 0; i < maxPoints; i++)
		{
			points[i] = new VectorColor();
			colors[i] = new Vector3(1f, 1f, 1f);
			screenSpace[i] = 0;
		}
	}
	/// <summary>
	/// Only the count is cleared; old entries are overwritten as new lines are recorded.
	/// </summary>
	public void ResetDraw()
	{
		currentPoints = 0;
	}
	/// <summary>
	/// Draws each recorded pair as one quad rotated to the pair's direction and scaled to its
	/// length by lineWidth. For a line from (0,0) to (3,4), the direction is (0.6,0.8), the length
	/// 5 and the angle atan2(0.8,0.6) × 57.29578, about 53.13 degrees.
	/// </summary>
	public void DrawLineList(Vec2 camPos, float camZoom)
	{
		if (DebugDraw.active)
		{
			float lineLength = 0f;
			float lineAngle = 0f;
			if (currentPoints > 1)
			{
				int lineCount = (int)(0.5f * (float)currentPoints);
				int pointIndex = 0;
				for (int i = 0; i < lineCount; i++)
				{
					lineNormal.set(points[pointIndex + 1].Position.x - points[pointIndex].Position.x, points[pointIndex + 1].Position.y - points[pointIndex].Position.y);
					lineNormal.normalize();
					lineLength = Vec2.distance(points[pointIndex].Position, points[pointIndex + 1].Position);
					// Radians to degrees, the unit BatchQuad.draw is given here.
					lineAngle = Mathf.Atan2(lineNormal.y, lineNormal.x) * 57.29578f;
					// Uses PigGameObj's static scratch vectors, not this class's own, for the quad
					// position and scale.
					PigGameObj.scrapDrawVec2.x = lineLength;
					PigGameObj.scrapDrawVec2.y = lineWidth;
					if ((screenSpace[pointIndex] & 1) > 0)
					{
						PigGameObj.scrapDrawVec1.set(points[pointIndex].Position);
					}
					else
					{
						PigGameObj.scrapDrawVec1.set(points[pointIndex].Position);
					}
					// BatchQuad.isUI is shared state; it is forced on for this draw and restored
					// afterwards so later draws see the caller's value.
					bool wasUI = BatchQuad.isUI;
					BatchQuad.isUI = true;
					BatchQuad.draw(lineTexture, PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, dotRectangle, lineAngle, 0f, 0.5f, new Color(colors[pointIndex].x, colors[pointIndex].y, colors[pointIndex].z, 1f), PigGameObj.scrapDrawVec2.x, PigGameObj.scrapDrawVec2.y, 0, 0);
					BatchQuad.isUI = wasUI;
					pointIndex += 2;
				}
			}
		}
	}
	/// <summary>
	/// Appends both endpoints with the same colour and screen value; once the list is full, further
	/// lines are silently dropped until ResetDraw.
	/// </summary>
	public void DrawLineInternal(Vec2 start, Vec2 end, float red, float green, float blue, int screen)
	{
		if (DebugDraw.active && currentPoints < maxPoints - 2)
		{
			points[currentPoints].Position.x = start.x;
			points[currentPoints].Position.y = start.y;
			colors[currentPoints].x = red;
			colors[currentPoints].y = green;
			colors[currentPoints].z = blue;
			screenSpace[currentPoints] = screen;
			currentPoints++;
			points[currentPoints].Position.x = end.x;
			points[currentPoints].Position.y = end.y;
			colors[currentPoints].x = red;
			colors[currentPoints].y = green;
			colors[currentPoints].z = blue;
			screenSpace[currentPoints] = screen;
			currentPoints++;
		}
	}
	/// <summary>
	/// World lines are stored with screen value 3.
	/// </summary>
	public void DrawLine(Vec2 start, Vec2 end, float red, float green, float blue)
	{
		DrawLineInternal(start, end, red, green, blue, 3);
	}
	public void DrawScreenLine(Vec2 start, Vec2 end, float red, float green, float blue)
	{
		DrawLineInternal(start, end, red, green, blue, 0);
	}
	/// <summary>
	/// Draws a diamond through four points at radius along the axes; for centre (10,10) and radius
	/// 5 the corners are (10,15), (15,10), (10,5) and (5,10).
	/// </summary>
	public void DrawPointInternal(Vec2 start, float radius, float red, float green, float blue, int screen)
	{
		if (DebugDraw.active)
		{
			p1.set(start.x, start.y + radius);
			p2.set(start.x + radius, start.y);
			p3.set(start.x, start.y - radius);
			p4.set(start.x - radius, start.y);
			DrawLineInternal(p1, p2, red, green, blue, screen);
			DrawLineInternal(p2, p3, red, green, blue, screen);
			DrawLineInternal(p3, p4, red, green, blue, screen);
			DrawLineInternal(p4, p1, red, green, blue, screen);
		}
	}
	public void DrawPoint(Vec2 start, float radius, float red, float green, float blue, int screenType)
	{
		DrawPointInternal(start, radius, red, green, blue, screenType);
	}
	public void DrawPoint(Vec2 start, float radius, float red, float green, float blue)
	{
		DrawPointInternal(start, radius, red, green, blue, 3);
	}
	public void DrawCircleInternal(Vec2 start, float radius, float red, float green, float blue, int screen)
	{
		if (DebugDraw.active)
		{
			int segments = 16;
			// 2π split into 16 steps of about 0.3927 radians (22.5 degrees).
			float step = 6.28318548f / (float)segments;
			p1.set(start);
			// Sine feeds x and cosine feeds y, so the first vertex sits radius units along +y from
			// start and later vertices turn toward +x.
			p1.add(radius * Mathf.Sin(0f), radius * Mathf.Cos(0f));
			p2.set(p1);
			// The loop draws 15 segments; the closing segment after it joins the last vertex back
			// to the first, 16 in all, using 32 stored points.
			for (int i = 1; i < segments; i++)
			{
				p3.set(start);
				p3.add(radius * Mathf.Sin(step * (float)i), radius * Mathf.Cos(step * (float)i));
				DrawLineInternal(p2, p3, red, green, blue, screen);
				p2.set(p3);
			}
			DrawLineInternal(p2, p1, red, green, blue, screen);
		}
	}
	public void DrawCircle(Vec2 start, float radius, float red, float green, float blue)
	{
		DrawCircleInternal(start, radius, red, green, blue, 3);
	}
	/// <summary>
	/// Computes the four corners of a rectangle with half sizes xHalfSize and yHalfSize, rotated by
	/// angle in radians, as points on a circle of the half-diagonal. With angle 0, half sizes 3 and
	/// 4 give radius 5 and corners (+3,+4), (+3,−4), (−3,−4), (−3,+4) around start.
	/// </summary>
	public void DrawRectInternal(Vec2 start, float xHalfSize, float yHalfSize, float angle, float red, float green, float blue, int screen)
	{
		if (DebugDraw.active)
		{
			// The two half-angles add up to π/2; stepping alternately by twice each one moves from
			// corner to neighbouring corner.
			float halfAngleA = Mathf.Atan2(yHalfSize, xHalfSize);
			float halfAngleB = Mathf.Atan2(xHalfSize, yHalfSize);
			float cornerAngle = halfAngleB - angle;
			float radius = Mathf.Sqrt(xHalfSize * xHalfSize + yHalfSize * yHalfSize);
			p1.set(start.x + radius * Mathf.Sin(cornerAngle), start.y + radius * Mathf.Cos(cornerAngle));
			cornerAngle += 2f * halfAngleA;
			p2.set(start.x + radius * Mathf.Sin(cornerAngle), start.y + radius * Mathf.Cos(cornerAngle));
			cornerAngle += 2f * halfAngleB;
			p3.set(start.x + radius * Mathf.Sin(cornerAngle), start.y + radius * Mathf.Cos(cornerAngle));
			cornerAngle += 2f * halfAngleA;
			p4.set(start.x + radius * Mathf.Sin(cornerAngle), start.y + radius * Mathf.Cos(cornerAngle));
			DrawLineInternal(p1, p2, red, green, blue, screen);
			DrawLineInternal(p2, p3, red, green, blue, screen);
			DrawLineInternal(p3, p4, red, green, blue, screen);
			DrawLineInternal(p4, p1, red, green, blue, screen);
		}
	}
	/// <summary>
	/// Axis-aligned rectangle with opposite corners start and endPos.
	/// </summary>
	public void DrawRectInternal(Vec2 start, Vec2 endPos, float red, float green, float blue, int screen)
	{
		if (DebugDraw.active)
		{
			p1.set(start.x, start.y);
			p2.set(endPos.x, start.y);
			p3.set(endPos.x, endPos.y);
			p4.set(start.x, endPos.y);
			DrawLineInternal(p1, p2, red, green, blue, screen);
			DrawLineInternal(p2, p3, red, green, blue, screen);
			DrawLineInternal(p3, p4, red, green, blue, screen);
			DrawLineInternal(p4, p1, red, green, blue, screen);
		}
	}
	/// <summary>
	/// Vector form of a screen arrow: length and direction come from endPos minus start, and it
	/// records with screen value 0, while the angle overload below passes 2.
	/// </summary>
	public void DrawScreenArrow(Vec2 start, Vec2 endPos, float red, float green, float blue)
	{
		if (DebugDraw.active)
		{
			scrapDrawVec1.set(endPos);
			scrapDrawVec1.subtract(start);
			float size = scrapDrawVec1.length();
			// VectorToAng's result times 57.29578 gives degrees, the unit DrawArrow takes.
			float angle = MathHelp.VectorToAng(scrapDrawVec1) * 57.29578f;
			DrawArrow(start, angle, size, red, green, blue, 0);
		}
	}
	public void DrawArrow(Vec2 start, Vec2 endPos, float red, float green, float blue)
	{
		if (DebugDraw.active)
		{
			scrapDrawVec1.set(endPos);
			scrapDrawVec1.subtract(start);
			float length = scrapDrawVec1.length();
			float angle = MathHelp.VectorToAng(scrapDrawVec1) * 57.29578f;
			DrawArrow(start, angle, length, red, green, blue);
		}
	}
	/// <summary>
	/// Draws two edge lines from pos at startAngle and endAngle (degrees), joined by an arc of
	/// radius length, in world space.
	/// </summary>
	public void DrawArc(Vec2 pos, float startAngle, float endAngle, float length, float red, float green, float blue, bool spinsClockwise)
	{
		if (!DebugDraw.active)
		{
			return;
		}
		// Keeps the sweep forward: start 300 and end 30 become 300 and 390, a 90-degree arc.
		if (startAngle > endAngle)
		{
			endAngle += 360f;
		}
		int screen = 3;
		startAngle *= 0.017453292f;
		endAngle *= 0.017453292f;
		float dimFactor = 0.7f;
		scrapDrawVec1.set(length, 0f);
		MathHelp.RotateVector(scrapDrawVec1, startAngle);
		scrapDrawVec1.add(pos);
		scrapDrawVec2.set(scrapDrawVec1);
		// (1+c)/2 moves each channel halfway toward 1 and 0.7c darkens it; e.g. red 0.4 gives 0.7
		// and 0.28. spinsClockwise picks which edge gets the light colour.
		if (spinsClockwise)
		{
			DrawLineInternal(pos, scrapDrawVec2, (1f + red) * 0.5f, (1f + green) * 0.5f, (1f + blue) * 0.5f, screen);
		}
		else
		{
			DrawLineInternal(pos, scrapDrawVec2, dimFactor * red, dimFactor * green, dimFactor * blue, screen);
		}
		scrapDrawVec1.set(length, 0f);
		MathHelp.RotateVector(scrapDrawVec1, endAngle);
		scrapDrawVec1.add(pos);
		scrapDrawVec3.set(scrapDrawVec1);
		if (spinsClockwise)
		{
			DrawLineInternal(pos, scrapDrawVec3, dimFactor * red, dimFactor * green, dimFactor * blue, screen);
		}
		else
		{
			DrawLineInternal(pos, scrapDrawVec3, (1f + red) * 0.5f, (1f + green) * 0.5f, (1f + blue) * 0.5f, screen);
		}
		int segments = 20;
		// Twenty steps of 18 degrees in radians; the loop visits at most 19 angles starting at
		// startAngle.
		float step = 6.28318548f / (float)segments;
		float currentAngle = startAngle;
		p1.set(pos);
		p1.add(length * Mathf.Cos(currentAngle), length * Mathf.Sin(currentAngle));
		p2.set(p1);
		bool firstFound = false;
		for (int i = 1; i < segments; i++)
		{
			p3.set(pos);
			p3.add(length * Mathf.Cos(currentAngle), length * Mathf.Sin(currentAngle));
			// Only steps ending at or before endAngle are drawn, so the arc can stop up to one
			// step short of the end edge.
			if (currentAngle >= startAngle && currentAngle + step <= endAngle)
			{
				if (!firstFound)
				{
					// Remembers the first drawn arc point here and the last in scrapDrawVec4 for
					// the joining lines after the loop.
					scrapDrawVec1.set(p2);
					firstFound = true;
				}
				scrapDrawVec4.set(p3);
				DrawLineInternal(p2, p3, red, green, blue, screen);
			}
			p2.set(p3);
			currentAngle += step;
		}
		// Bridges any gap between the drawn arc and the edge tips at the start and end angles.
		DrawLineInternal(scrapDrawVec1, scrapDrawVec2, red, green, blue, screen);
		DrawLineInternal(scrapDrawVec4, scrapDrawVec3, red, green, blue, screen);
	}
	public void DrawArrow(Vec2 start, float angle, float length, float red, float green, float blue)
	{
		DrawArrow(start, angle, length, red, green, blue, 3);
	}
	public void DrawScreenArrow(Vec2 start, float angle, float length, float red, float green, float blue)
	{
		DrawArrow(start, angle, length, red, green, blue, 2);
	}
	/// <summary>
	/// Shaft runs from start along angle (degrees) for length; the head is two 30-unit strokes at
	/// 30 degrees either side of the reversed direction, whatever the shaft length.
	/// </summary>
	public void DrawArrow(Vec2 start, float angle, float length, float red, float green, float blue, int screen)
	{
		if (DebugDraw.active)
		{
			scrapDrawVec1.set(length, 0f);
			MathHelp.RotateVector(scrapDrawVec1, angle * 0.017453292f);
			scrapDrawVec1.add(start);
			// The tip is kept here because scrapDrawVec1 is reused for both head strokes.
			scrapDrawVec2.set(scrapDrawVec1);
			DrawLineInternal(start, scrapDrawVec2, red, green, blue, screen);
			float rad = 30f;
			float arrowHeadAngle = 30f;
			scrapDrawVec1.set(rad, 0f);
			MathHelp.RotateVector(scrapDrawVec1, (angle - 180f + arrowHeadAngle) * 0.017453292f);
			scrapDrawVec1.add(scrapDrawVec2);
			DrawLineInternal(scrapDrawVec1, scrapDrawVec2, red, green, blue, screen);
			scrapDrawVec1.set(rad, 0f);
			MathHelp.RotateVector(scrapDrawVec1, (angle - 180f - arrowHeadAngle) * 0.017453292f);
			scrapDrawVec1.add(scrapDrawVec2);
			DrawLineInternal(scrapDrawVec1, scrapDrawVec2, red, green, blue, screen);
		}
	}
	public void DrawRect(Vec2 start, float xHalfSize, float yHalfSize, float angle, float red, float green, float blue)
	{
		DrawRectInternal(start, xHalfSize, yHalfSize, angle, red, green, blue, 3);
	}
	public void DrawRect(Vec2 start, Vec2 endPos, float red, float green, float blue)
	{
		DrawRectInternal(start, endPos, red, green, blue, 3);
	}
	/// <summary>
	/// Needs at least four points and joins the first four in order, closing back to the first.
	/// </summary>
	public void DrawRect(Vec2[] extentPts, float red, float green, float blue)
	{
		if (DebugDraw.active)
		{
			int screen = 3;
			int index = 0;
			p1.set(extentPts[index].x, extentPts[index].y);
			index++;
			p2.set(extentPts[index].x, extentPts[index].y);
			index++;
			p3.set(extentPts[index].x, extentPts[index].y);
			index++;
			p4.set(extentPts[index].x, extentPts[index].y);
			index++;
			DrawLineInternal(p1, p2, red, green, blue, screen);
			DrawLineInternal(p2, p3, red, green, blue, screen);
			DrawLineInternal(p3, p4, red, green, blue, screen);
			DrawLineInternal(p4, p1, red, green, blue, screen);
		}
	}
	/// <summary>
	/// widthHeight is added to start for the opposite corner; start (10,20) with size (30,5) gives
	/// (40,25).
	/// </summary>
	public void DrawRect2(Vec2 start, Vec2 widthHeight, float red, float green, float blue)
	{
		scrapDrawVec5.set(start);
		scrapDrawVec5.x += widthHeight.x;
		scrapDrawVec5.y += widthHeight.y;
		DrawRectInternal(start, scrapDrawVec5, red, green, blue, 3);
	}
	public void DrawScreenRect(Vec2 start, float xHalfSize, float yHalfSize, float angle, float red, float green, float blue)
	{
		DrawRectInternal(start, xHalfSize, yHalfSize, angle, red, green, blue, 0);
	}
	public void DrawScreenRect(Vec2 start, Vec2 endPos, float red, float green, float blue)
	{
		DrawRectInternal(start, endPos, red, green, blue, 0);
	}
	public void DrawScreenRect2(Vec2 start, Vec2 widthHeight, float red, float green, float blue)
	{
		scrapDrawVec5.set(start);
		scrapDrawVec5.x += widthHeight.x;
		scrapDrawVec5.y += widthHeight.y;
		DrawRectInternal(start, scrapDrawVec5, red, green, blue, 0);
	}
	/// <summary>
	/// Rectangle fields are cast to float; the corners are (x, y) and (x + width, y + height).
	/// </summary>
	public void DrawScreenRect(Rectangle rect, float red, float green, float blue)
	{
		scrapDrawVec5.set((float)rect.x, (float)rect.y);
		scrapDrawVec6.set((float)(rect.x + rect.width), (float)(rect.y + rect.height));
		DrawRectInternal(scrapDrawVec5, scrapDrawVec6, red, green, blue, 0);
	}
}
