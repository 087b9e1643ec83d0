/*
 * Checks the game's 2D math helpers against hand-worked numbers: vector reflection with
 * restitution and friction, conversion between angles and vectors, rotation, points on a line and
 * mirroring, rectangle overlap (including a turned rectangle), the camera's starting clamp and
 * dead zone, and the padded zone between two electricity nodes. Each test builds its own objects,
 * and the last one reads a private field through reflection.
 */
using System.Reflection;
using Xunit;

public class MathTests
{
	[Fact]
	public void ReflectVectorBouncesOffAWall()
	{
		Vec2 reflected = new Vec2();
		// (3, -4) bounces off the floor normal (0, 1): the part along the normal, -4, flips to 4,
		// and the part across it, 3, stays.
		MathHelp.ReflectVector(new Vec2(3f, -4f), new Vec2(0f, 1f), reflected);
		Assert.Equal(3f, reflected.x, 4);
		Assert.Equal(4f, reflected.y, 4);

		// restitution scales the part along the normal, friction the part across it
		MathHelp.ReflectVector(new Vec2(3f, -4f), new Vec2(0f, 1f), reflected, 0.5f, 0f);
		// With restitution 0.5 the normal part becomes 4 x 0.5 = 2, and friction 0 removes the 3
		// across it.
		Assert.Equal(0f, reflected.x, 4);
		Assert.Equal(2f, reflected.y, 4);
	}

	[Fact]
	public void AnglesAndVectorsRoundTrip()
	{
		Vec2 dir = new Vec2();
		MathHelp.AngToVector(MathHelp.toRadians(90f), dir);
		Assert.Equal(1f, dir.length(), 4);
		Assert.Equal(90f, MathHelp.toDegrees(MathHelp.VectorToAng(dir)), 2);

		Vec2 v = new Vec2(2f, 0f);
		// RotateVector changes v in place, so (2, 0) turned 90 degrees reads back as (0, 2).
		MathHelp.RotateVector(v, MathHelp.toRadians(90f));
		Assert.Equal(0f, v.x, 4);
		Assert.Equal(2f, v.y, 4);
	}

	[Fact]
	public void PointOnLineAndMirror()
	{
		// A quarter of the way from (0, 0) to (10, 20).
		Vec2 p = MathHelp.GetPointOnLine(new Vec2(0f, 0f), new Vec2(10f, 20f), 0.25f);
		Assert.Equal(2.5f, p.x, 4);
		Assert.Equal(5f, p.y, 4);

		Vec2 q = new Vec2(3f, 1f);
		MathHelp.Mirror(q, new Vec2(1f, 1f), new Vec2(-1f, 1f));
		Assert.Equal(-1f, q.x, 4);
		Assert.Equal(1f, q.y, 4);
	}

	[Fact]
	public void CollRectsOverlapOnlyWhenTheyTouch()
	{
		CollRect a = new CollRect();
		CollRect b = new CollRect();
		a.FindCollRect(0f, 0f, 10f, 10f);
		// The sizes are half widths: a reaches x 10 and b starts at 9, so they overlap; moved to
		// 30, b starts at 24 and misses.
		b.FindCollRect(15f, 5f, 6f, 6f);
		Assert.True(a.CheckHitRect(b));
		b.FindCollRect(30f, 5f, 6f, 6f);
		Assert.False(a.CheckHitRect(b));
	}

	[Fact]
	public void TheCameraStartsAtASmallLevelsCentreAndStaysStillInsideItsDeadZone()
	{
		Camera2D camera = new Camera2D();
		// a level narrower and shorter than the screen, away from the origin
		camera.InitialClamp(new Vec2(1100f, 2100f), new Vec2(1000f, 2000f), new Vec2(1800f, 2600f));
		// The level spans 1000 to 1800 and 2000 to 2600, so the target moves to its centre, (1400,
		// 2300), not the 1100, 2100 it was given.
		Assert.Equal(1400f, camera.targetPos.x, 3);
		Assert.Equal(2300f, camera.targetPos.y, 3);

		// on a large level the target moves 30 up, inside the 50 border: the camera does not move
		Vec2 min = new Vec2(0f, 0f);
		Vec2 max = new Vec2(10000f, 10000f);
		camera.InitialClamp(new Vec2(5000f, 5000f), min, max);
		camera.FollowPos(new Vec2(5000f, 4970f), min, max, true);
		Assert.Equal(5000f, camera.targetPos.x, 3);
		Assert.Equal(5000f, camera.targetPos.y, 3);
	}

	[Fact]
	public void TurnedCollRectCoversItsTurnedCorners()
	{
		// a 100 by 20 bar turned ninety degrees stands 20 wide and 100 high
		CollRect bar = new CollRect();
		CollRect box = new CollRect();
		bar.FindCollRect(0f, 0f, 50f, 10f, 90f);
		box.FindCollRect(0f, 40f, 5f, 5f);
		Assert.True(bar.CheckHitRect(box));
		// The turned bar spans x -10 to 10, so a box spanning 25 to 35 misses it.
		box.FindCollRect(30f, 0f, 5f, 5f);
		Assert.False(bar.CheckHitRect(box));
	}

	[Fact]
	public void AnElectricBarriersZoneSpansBothNodesPaddedBy32()
	{
		ElectricityNode node = new ElectricityNode();
		ElectricityNode partner = new ElectricityNode();
		node.pos.set(96f, 96f);
		partner.pos.set(352f, 160f);
		node.introducePartner(partner, true);
		// The nodes sit at (96, 96) and (352, 160), so the zone is their bounds grown by 32 on
		// each side.
		Rectangle zone = (Rectangle)typeof(ElectricityNode).GetField("targetRec", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(node);
		// x 64 to 384, y 64 to 192
		Assert.Equal(new[] { 64, 64, 320, 128 }, new[] { zone.x, zone.y, zone.width, zone.height });
	}
}
