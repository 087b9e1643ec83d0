/*
 * Collects debug lines during a frame and renders them in one pass. Every shape call reduces to
 * DrawLineInternal, which appends a start and end point with colour and a screen flag to fixed
 * parallel arrays. DrawLineList then draws each stored pair as a stretched, rotated white-dot
 * quad, and ResetDraw empties the list for the next frame. Nothing is recorded or drawn unless the
 * static active flag is set. The helpers share scratch vectors, both static and per instance, so a
 * shape's points stay valid only until the next helper call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class DebugDraw
{
	public static Vector3 ColorScrap = new Vector3(1f, 1f, 1f);

	/// <summary>
	/// Thickness of every rendered line, used as the quad height.
	/// </summary>
	public static float lineWidth = 2f;

	public static bool active = false;

	private static Vec2 scrapDrawVec1 = new Vec2(0f);

	private static Vec2 scrapDrawVec2 = new Vec2(0f);

	private static Vec2 scrapDrawVec3 = new Vec2(0f);

	private static Vec2 scrapDrawVec4 = new Vec2(0f);

	private static Vec2 scrapDrawVec5 = new Vec2(0f);

	private static Vec2 scrapDrawVec6 = new Vec2(0f);

	/// <summary>
	/// Static, so each new DebugDraw reloads it in InitPoints and all instances share the last one
	/// loaded.
	/// </summary>
	private static solnoroSpriteCollectionData lineTexture;

	public List<solnoroMesh> solnoroSprites = new List<solnoroMesh>();

	private Rectangle dotRectangle = new Rectangle(0, 0, 1, 1);

	/// <summary>
	/// Capacity in points, i.e. 3500 lines; later lines are dropped until ResetDraw.
	/// </summary>
	private int maxPoints = 7000;

	public int spriteIndex;

	/// <summary>
	/// points, colors and screenSpace are parallel arrays indexed together; entries come in pairs,
	/// an even index for a start point and the next index for its end.
	/// </summary>
	private VectorColor[] points;

	private Vector3[] colors;

	/// <summary>
	/// Screen flag per point: 3 from world-space calls and 0 from most screen calls; DrawLineList
	/// tests bit 1 only.
	/// </summary>
	private int[] screenSpace;

	/// <summary>
	/// Number of filled entries, always even because points are added two at a time.
	/// </summary>
	private int currentPoints;

	/// <summary>
	/// Scratch corners reused by the shape helpers and overwritten on every shape call.
	/// </summary>
	private Vec2 p1 = new Vec2(0f);

	private Vec2 p2 = new Vec2(0f);

	private Vec2 p3 = new Vec2(0f);

	private Vec2 p4 = new Vec2(0f);

	public static float gridMinSize = 50f;

	public static Vector3 gridColor = new Vector3(0.15f, 0.15f, 0.15f);

	public static Vector3 gridMainColor = new Vector3(0.3f, 0.3f, 0.3f);

	public static Vector3 originColor = new Vector3(0.4f, 0.4f, 0.4f);

	public const int SCREENTYPE_POS = 1;
	private Vec2 lineNormal = new Vec2(0f);

	public const int SCREENTYPE_ZOOM = 2;

	public DebugDraw()
	{
		InitPoints();
	}

	/// <summary>
	/// Preallocates every point so that adding lines during a frame creates no new objects.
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

	public void ResetDraw()
	{
		currentPoints = 0;
	}

	/// <summary>
	/// Pairs are read in twos, so segmentCount is currentPoints / 2. Each pair becomes a quad
	/// anchored at its start, as long as the segment and lineWidth tall, rotated by atan2 in
	/// degrees (57.29578 per radian). For a start of (0,0) and an end of (3,4), the quad is 5 long
	/// at about 53.13 degrees.
	/// </summary>
	public void DrawLineList(Vec2 camPos, float camZoom)
	{
		if (!active)
		{
			return;
		}
		float length = 0f;
		float lineAngle = 0f;
		if (currentPoints > 1)
		{
			int segmentCount = (int)(0.5f * (float)currentPoints);
			int pointIndex = 0;
			for (int i = 0; i < segmentCount; i++)
			{
				lineNormal.set(points[pointIndex + 1].Position.x - points[pointIndex].Position.x, points[pointIndex + 1].Position.y - points[pointIndex].Position.y);
				lineNormal.normalize();
				length = Vec2.distance(points[pointIndex].Position, points[pointIndex + 1].Position);
				lineAngle = Mathf.Atan2(lineNormal.y, lineNormal.x) * 57.29578f;
				PigGameObj.scrapDrawVec2.x = length;
				PigGameObj.scrapDrawVec2.y = lineWidth;
				if ((screenSpace[pointIndex] & 1) > 0)
				{
					PigGameObj.scrapDrawVec1.set(points[pointIndex].Position);
				}
				else
				{
					PigGameObj.scrapDrawVec1.set(points[pointIndex].Position);
				}
				// isUI is saved, cleared for the draw and restored, so line quads are batched as
				// non-UI and the caller's mode is kept.
				bool wasUI = BatchQuad.isUI;
				BatchQuad.isUI = false;
				BatchQuad.draw(lineTexture, PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, dotRectangle, lineAngle, 0f, 0.5f, new UnityEngine.Color(colors[pointIndex].x, colors[pointIndex].y, colors[pointIndex].z, 1f), PigGameObj.scrapDrawVec2.x, PigGameObj.scrapDrawVec2.y, 0, 0);
				BatchQuad.isUI = wasUI;
				pointIndex += 2;
			}
		}
	}

	/// <summary>
	/// The guard keeps room for two entries: with currentPoints at most 6997, the end point lands
	/// at index 6998 or less. When the list is full, the line is dropped without notice.
	/// </summary>
	public void DrawLineInternal(Vec2 start, Vec2 end, float red, float green, float blue, int screen)
	{
		if (active && currentPoints < maxPoints - 2)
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
	/// World-space line (flag 3); DrawScreenLine below passes 0.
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
	/// Draws a diamond whose four tips lie radius away along the axes, using four lines or eight
	/// points.
	/// </summary>
	public void DrawPointInternal(Vec2 start, float radius, float red, float green, float blue, int screen)
	{
		if (active)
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

	/// <summary>
	/// Approximates the circle with 16 chords of 22.5 degrees. x uses sine and y uses cosine, so
	/// the first vertex is straight above start at (x, y + radius). The loop adds 15 chords and the
	/// last line closes back to the first vertex.
	/// </summary>
	public void DrawCircleInternal(Vec2 start, float radius, float red, float green, float blue, int screen)
	{
		if (active)
		{
			int segments = 16;
			float segmentAngle = (float)Math.PI * 2f / (float)segments;
			p1.set(start);
			p1.add(radius * Mathf.Sin(0f), radius * Mathf.Cos(0f));
			p2.set(p1);
			for (int i = 1; i < segments; i++)
			{
				p3.set(start);
				p3.add(radius * Mathf.Sin(segmentAngle * (float)i), radius * Mathf.Cos(segmentAngle * (float)i));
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
	/// Places the four corners on a circle whose radius is the half-diagonal. The two corner angles
	/// sum to 90 degrees, and stepping alternately by twice one and twice the other walks round the
	/// corners. With angle 0 and half sizes 3 and 4, the radius is 5 and the corners are (+3,+4),
	/// (+3,-4), (-3,-4), (-3,+4) relative to start. The angle is subtracted from the starting
	/// bearing.
	/// </summary>
	public void DrawRectInternal(Vec2 start, float xHalfSize, float yHalfSize, float angle, float red, float green, float blue, int screen)
	{
		if (!active)
		{
			return;
		}
		float cornerAngle = Mathf.Atan2(yHalfSize, xHalfSize);
		float otherCornerAngle = Mathf.Atan2(xHalfSize, yHalfSize);
		float currentAngle = otherCornerAngle - angle;
		float radius = Mathf.Sqrt(xHalfSize * xHalfSize + yHalfSize * yHalfSize);
		p1.set(start.x + radius * Mathf.Sin(currentAngle), start.y + radius * Mathf.Cos(currentAngle));
		currentAngle += 2f * cornerAngle;
		p2.set(start.x + radius * Mathf.Sin(currentAngle), start.y + radius * Mathf.Cos(currentAngle));
		currentAngle += 2f * otherCornerAngle;
		p3.set(start.x + radius * Mathf.Sin(currentAngle), start.y + radius * Mathf.Cos(currentAngle));
		currentAngle += 2f * cornerAngle;
		p4.set(start.x + radius * Mathf.Sin(currentAngle), start.y + radius * Mathf.Cos(currentAngle));
		DrawLineInternal(p1, p2, red, green, blue, screen);
		DrawLineInternal(p2, p3, red, green, blue, screen);
		DrawLineInternal(p3, p4, red, green, blue, screen);
		DrawLineInternal(p4, p1, red, green, blue, screen);
	}

	/// <summary>
	/// Axis-aligned rectangle from two opposite corners, joined in the order start, shared-y
	/// corner, end, shared-x corner.
	/// </summary>
	public void DrawRectInternal(Vec2 start, Vec2 endPos, float red, float green, float blue, int screen)
	{
		if (active)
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
	/// Converts the vector to a length and an angle in degrees and draws an arrow with screen flag
	/// 0.
	/// </summary>
	public void DrawScreenArrow(Vec2 start, Vec2 endPos, float red, float green, float blue)
	{
		if (active)
		{
			scrapDrawVec1.set(endPos);
			scrapDrawVec1.subtract(start);
			float length = scrapDrawVec1.length();
			float angle = MathHelp.VectorToAng(scrapDrawVec1) * 57.29578f;
			DrawArrow(start, angle, length, red, green, blue, 0);
		}
	}

	public void DrawArrow(Vec2 start, Vec2 endPos, float red, float green, float blue)
	{
		if (active)
		{
			scrapDrawVec1.set(endPos);
			scrapDrawVec1.subtract(start);
			float length = scrapDrawVec1.length();
			float angle = MathHelp.VectorToAng(scrapDrawVec1) * 57.29578f;
			DrawArrow(start, angle, length, red, green, blue);
		}
	}

	/// <summary>
	/// Draws two radial spokes and the arc between them. If startAngle exceeds endAngle, 360 is
	/// added to the end so the arc runs forward past zero, e.g. 300 to 30 becomes 300 to 390. When
	/// spinsClockwise is true, the start spoke is tinted halfway toward white and the end spoke
	/// dimmed to 70%; when it is false, the tints are swapped, so they show the direction.
	/// </summary>
	public void DrawArc(Vec2 pos, float startAngle, float endAngle, float length, float red, float green, float blue, bool spinsClockwise)
	{
		if (!active)
		{
			return;
		}
		if (startAngle > endAngle)
		{
			endAngle += 360f;
		}
		int screen = 3;
		startAngle *= (float)Math.PI / 180f;
		endAngle *= (float)Math.PI / 180f;
		float dimFactor = 0.7f;
		scrapDrawVec1.set(length, 0f);
		MathHelp.RotateVector(scrapDrawVec1, startAngle);
		scrapDrawVec1.add(pos);
		scrapDrawVec2.set(scrapDrawVec1);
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
		// The arc is stepped in 18-degree pieces from startAngle, and a piece is drawn only if it
		// ends at or before endAngle; at most 19 steps are taken. On the first step currentAngle
		// equals startAngle, so that piece has zero length and only records the first arc point in
		// scrapDrawVec1.
		int segments = 20;
		float segmentAngle = (float)Math.PI * 2f / (float)segments;
		float currentAngle = startAngle;
		p1.set(pos);
		p1.add(length * Mathf.Cos(currentAngle), length * Mathf.Sin(currentAngle));
		p2.set(p1);
		bool started = false;
		for (int i = 1; i < segments; i++)
		{
			p3.set(pos);
			p3.add(length * Mathf.Cos(currentAngle), length * Mathf.Sin(currentAngle));
			if (!(currentAngle < startAngle) && !(currentAngle + segmentAngle > endAngle))
			{
				if (!started)
				{
					scrapDrawVec1.set(p2);
					started = true;
				}
				scrapDrawVec4.set(p3);
				DrawLineInternal(p2, p3, red, green, blue, screen);
			}
			p2.set(p3);
			currentAngle += segmentAngle;
		}
		// Closing lines join the spoke tips to the first and last stepped points, covering what
		// the 18-degree steps left uncovered at the ends.
		DrawLineInternal(scrapDrawVec1, scrapDrawVec2, red, green, blue, screen);
		DrawLineInternal(scrapDrawVec4, scrapDrawVec3, red, green, blue, screen);
	}

	/// <summary>
	/// World-space arrow (flag 3); the angle-based screen variant below passes flag 2.
	/// </summary>
	public void DrawArrow(Vec2 start, float angle, float length, float red, float green, float blue)
	{
		DrawArrow(start, angle, length, red, green, blue, 3);
	}

	public void DrawScreenArrow(Vec2 start, float angle, float length, float red, float green, float blue)
	{
		DrawArrow(start, angle, length, red, green, blue, 2);
	}

	/// <summary>
	/// Draws the shaft from start along angle, given in degrees and converted with π/180 =
	/// 0.017453292. It adds two 30-unit barbs at the tip, each turned 180 ± 30 degrees from the
	/// shaft so that they point back toward start.
	/// </summary>
	public void DrawArrow(Vec2 start, float angle, float length, float red, float green, float blue, int screen)
	{
		if (active)
		{
			scrapDrawVec1.set(length, 0f);
			MathHelp.RotateVector(scrapDrawVec1, angle * 0.017453292f);
			scrapDrawVec1.add(start);
			scrapDrawVec2.set(scrapDrawVec1);
			DrawLineInternal(start, scrapDrawVec2, red, green, blue, screen);
			float headLength = 30f;
			float headAngle = 30f;
			scrapDrawVec1.set(headLength, 0f);
			MathHelp.RotateVector(scrapDrawVec1, (angle - 180f + headAngle) * 0.017453292f);
			scrapDrawVec1.add(scrapDrawVec2);
			DrawLineInternal(scrapDrawVec1, scrapDrawVec2, red, green, blue, screen);
			scrapDrawVec1.set(headLength, 0f);
			MathHelp.RotateVector(scrapDrawVec1, (angle - 180f - headAngle) * 0.017453292f);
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
	/// Needs at least four points and joins them in array order, closing from the fourth back to
	/// the first.
	/// </summary>
	public void DrawRect(Vec2[] extentPts, float red, float green, float blue)
	{
		if (active)
		{
			int screen = 3;
			int ptIndex = 0;
			p1.set(extentPts[ptIndex].x, extentPts[ptIndex].y);
			ptIndex++;
			p2.set(extentPts[ptIndex].x, extentPts[ptIndex].y);
			ptIndex++;
			p3.set(extentPts[ptIndex].x, extentPts[ptIndex].y);
			ptIndex++;
			p4.set(extentPts[ptIndex].x, extentPts[ptIndex].y);
			ptIndex++;
			DrawLineInternal(p1, p2, red, green, blue, screen);
			DrawLineInternal(p2, p3, red, green, blue, screen);
			DrawLineInternal(p3, p4, red, green, blue, screen);
			DrawLineInternal(p4, p1, red, green, blue, screen);
		}
	}

	/// <summary>
	/// Takes a corner and a size; the opposite corner is start plus widthHeight, e.g. (10,20) with
	/// (5,5) gives (15,25).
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
	/// Converts the Rectangle's position and size into two opposite corners for a screen-flagged
	/// outline.
	/// </summary>
	public void DrawScreenRect(Rectangle rect, float red, float green, float blue)
	{
		scrapDrawVec5.set(rect.x, rect.y);
		scrapDrawVec6.set(rect.x + rect.width, rect.y + rect.height);
		DrawRectInternal(scrapDrawVec5, scrapDrawVec6, red, green, blue, 0);
	}
}
