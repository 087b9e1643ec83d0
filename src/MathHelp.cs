using UnityEngine;

public sealed class MathHelp
{
	public const float DegToRad = 0.01745329252f;
	public const float degToRadVal = DegToRad;
	public const float RadToDeg = 57.29578f;
	public const float RAD_TO_DEG = RadToDeg;
	public const float RTOD = RadToDeg;
	public const float RAD_TO_DEG_RATIO = RadToDeg;
	public const float PI_OVER_2 = 1.5707963f;
	
	public MathHelp()
	{

	}
	
	/// <summary>
	/// Applies acceleration for the time step, then clamps to [-maxSpeed, maxSpeed]; maxSpeed is
	/// expected to be non-negative.
	/// </summary>
	public static float AccLimit(float maxSpeed, float speed, float eTime, float acc) 
	{
		speed += acc * eTime;
		
		if (speed < -maxSpeed)
			speed = -maxSpeed;
		else if (speed > maxSpeed)
			speed = maxSpeed;
		
		return speed;
	}
	
	public static float Decel(float speed, float eTime, float decel) 
	{
		return DecelLimit(0f, speed, eTime, decel);
	}
	
	/// <summary>
	/// Moves speed toward zero by decel*eTime without passing minSpeed, e.g. speed 5, decel 10,
	/// eTime 1 gives 0 with minSpeed 0. Zero speed counts as positive.
	/// </summary>
	public static float DecelLimit(float minSpeed, float speed, float eTime, float decel) 
	{
		float startSpeed = speed;
		float dir = 1;
		
		if (startSpeed < 0)
			dir = -1;
		
		float mod = -dir * eTime * decel;

		speed += mod;

		if((dir>0) && (speed < minSpeed))
		{
			speed = minSpeed;
		}
		else if((dir<0) && (speed > minSpeed))
		{
			speed = minSpeed;
		}

		
		return speed;
	}
	
	/// <summary>
	/// Returns the shared scratch vector, so the result is overwritten by the next call that uses
	/// scrapVec1; copy it if it must be kept.
	/// </summary>
	public static Vec2 GetPointOnLine(Vec2 startPos, Vec2 endPos, float t)
	{
		scrapVec1.@set(endPos);
		scrapVec1.subtract(startPos);
		scrapVec1.multiply(t);
		scrapVec1.@add(startPos);

		return scrapVec1;
	}
	
	/// <summary>
	/// Scales the point about the pivot in place; a scale of (-1,1) mirrors it horizontally.
	/// </summary>
	public static void Mirror(Vec2 sourcePos, Vec2 pivot, Vec2 mirrorScale)
	{
		sourcePos.x -= pivot.x;
		sourcePos.y -= pivot.y;
		
		sourcePos.x *= mirrorScale.x;
		sourcePos.y *= mirrorScale.y;
		
		sourcePos.x += pivot.x;
		sourcePos.y += pivot.y;
	}
	
	
	/// <summary>
	/// Description:	Rounds a floating point vector to integer values
	/// </summary>
	/// <param name="inVec">
	/// A transformable <see cref="Vec2"/>
	/// </param>
	public static void RoundVector2(Vec2 inVec)
	{
		// Casting truncates toward zero, so -1.7 becomes -1, not -2.
		inVec.x = ((int)inVec.x);
		inVec.y = ((int)inVec.y);
	}
	
	
	
	public static float RandFloatRange(System.Random rand, float range)
	{
		// Uniform value in [-range/2, range/2), e.g. range 4 gives -2 to 2.
		return (float)((rand.NextDouble()*range) - 0.5f*range);
	}


	/// <summary>
	/// Picks a random value within a square that is range in size on each axis, centred on zero. 
	/// </summary>
	/// <param name="vec">
	/// A <see cref="Vec2"/> to be randomised 
	/// </param>
	/// <param name="rand">
	/// A <see cref="System.Random"/>
	/// </param>
	/// <param name="range">
	/// A <see cref="System.Single"/>
	/// </param>
	public static void RandVector2(Vec2 vec, System.Random rand, float range)
	{
		vec.x = (float)((rand.NextDouble()*range) - 0.5f*range);
		vec.y = (float)((rand.NextDouble()*range) - 0.5f*range);
	}
	
	/// <summary>
	/// Get a random direction vector that is range in size.
	/// </summary>
	/// <param name="vec">
	/// A <see cref="Vec2"/>
	/// </param>
	/// <param name="rand">
	/// A <see cref="System.Random"/>
	/// </param>
	/// <param name="range">
	/// A <see cref="System.Single"/>
	/// </param>
	public static void RandVector2Max(Vec2 vec, System.Random rand, float range)
	{
		// A random direction from a square, not a circle, so diagonals are a little more likely.
		// The zero vector is left at zero length.
		vec.@set((float)((rand.NextDouble()*1f) - 0.5f), (float)((rand.NextDouble()*1f) - 0.5f));
		if(!vec.isZero())
		{
			vec.normalize(); 
			vec.multiply(range);
		}
	}


	public static void RotateVector(Vec2 vec, float ang)
	{
		// Rotates by ang radians counterclockwise while keeping the length.
		float vecAng = Mathf.Atan2(vec.y, vec.x);
		
		
		ang += vecAng;

		float vecLen = vec.length();
		
		vec.x = vecLen * Mathf.Cos(ang);
		vec.y = vecLen * Mathf.Sin(ang);
	}

	public static void AngToVector(float ang, Vec2 retVec)
	{
		retVec.x = Mathf.Cos(ang);
		retVec.y = Mathf.Sin(ang);
	}

	public static float VectorToAng(Vec2 dir)
	{
		double ang = Mathf.Atan2(dir.y, dir.x);
		// Maps atan2's (-pi, pi] onto [0, 2pi).
		ang = ang<0 ? (2*3.14159265f) + ang : ang;
		return (float)ang;
	}

	/// <summary>
	/// Description:	Takes an current angle and moves it toward a target angle taking the shortest route
	/// </summary>
	/// <param name="checkAng">
	/// A <see cref="System.Single"/>
	/// </param>
	/// <param name="targetAng">
	/// A <see cref="System.Single"/>
	/// </param>
	/// <param name="orientSpeed">
	/// A <see cref="System.Single"/>
	/// </param>
	/// <param name="deadZone">
	/// A <see cref="System.Single"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.Single"/>
	/// </returns>
	public static float RotateTowardsAngle(float checkAng, float targetAng, float orientSpeed, float deadZone, float timeStep)
	{
		// Expects angles in [0, 2pi]; a gap over pi means the short way crosses zero, so the turn
		// direction is flipped.
		float rotDir = 0.0f;
		
		float dirDiff = Mathf.Abs(checkAng - targetAng);
	
		// left

		if ((dirDiff<=3.1415927f) && (targetAng + deadZone > checkAng)) {
			rotDir = orientSpeed;
		}
		
		if ((dirDiff<3.1415927f) && (targetAng - deadZone < checkAng)) {
			rotDir = -orientSpeed;
		}
		
		
		if ((dirDiff>3.1415927f) && (targetAng + deadZone > checkAng)) {
			rotDir = -orientSpeed;
		}
		
		if ((dirDiff>=3.1415927f) && (targetAng - deadZone < checkAng))
		{
			rotDir = orientSpeed;
		}


		float diff = MathHelp.AngleDifferenceRad(checkAng, targetAng);
		float mod = rotDir * timeStep;
		float damping = 5.0f;
		
		// Near the target the step is scaled down so the angle eases in instead of overshooting.
		if(diff < Mathf.Abs(mod*damping))
		{
			float nMod = Mathf.Abs(diff/(mod*damping));
			mod *= nMod;

		}

		
		checkAng += mod;
		
		// Wraps once only, so a step larger than 2pi can leave the result out of range.
		if (checkAng < 0.0f) 
		{
			checkAng += 2.0f * 3.1415927f;
		}
		else if(checkAng > 2.0f * 3.1415927f)
		{
			checkAng -= 2.0f * 3.1415927f;
		}

		return checkAng;
	}
	
	
	public static float VectorAngDiff_untested(Vec2 dir1, Vec2 dir2)
	{
		float ang1 = VectorToAng(dir1);
		ang1 = ang1 < 3.1415927f ? (ang1+(2.0f * 3.1415927f)) : ang1;
		float ang2 = VectorToAng(dir2);
		ang2 = ang2 < 3.1415927f ? (ang2+(2.0f * 3.1415927f)) : ang2;
		
		return Mathf.Abs(ang1-ang2);
	}
	
	/// <summary>
	/// Degrees; wraps once and only past +-360, so results stay in (-360, 360] for small steps.
	/// </summary>
	public static float AddAngle(float newAng, float Add)
	{
		newAng += Add;
		
		if ((double)newAng > 360.0)
			newAng -= 360.0f;
		else if ((double)newAng < -360.0)
			newAng += 360.0f;
		
		return newAng;
	}
	
	/// <summary>
	/// Degrees in [0, 180], assuming both inputs are within one turn, e.g. 350 and 10 give 20.
	/// </summary>
	public static float AngleDifference(float angle1, float angle2)
	{
		float diffAng = Mathf.Abs(angle1 - angle2);

		if ((double)diffAng > 180.0)
		{
			diffAng = 360.0f - diffAng;
		}

		return diffAng;
	} // End AngleDifference

	public static float AngleDifferenceRad(float angle1, float angle2)
	{
		float diffAng = Mathf.Abs(angle1 - angle2);
		
		if ((double)diffAng > 3.1415927f)
		{
			diffAng = (2.0f * 3.1415927f) - diffAng;
		}
		
		return diffAng;
	} // End AngleDifferenceRad

	/// <summary>
	/// Description:	Make sure an angle is 'in bounds' of 0 to 2*PI
	/// </summary>
	/// <param name="checkAng">
	/// A <see cref="System.Double"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.Double"/>
	/// </returns>
	public static double WrapAngle(double checkAng)
	{
		double ang = checkAng;
		// The remainder keeps the sign of the input, so negatives are shifted up by 2pi; -1
		// becomes about 5.28.
		ang %= 2*3.14159265f;
		
		if(checkAng < 0)
		{
			ang = (2*3.14159265f) + ang;
		}
		return ang;
	}

	/// <summary>
	/// Shared scratch vectors; these helpers are not reentrant.
	/// </summary>
	private static Vec2 incidentLocal = new Vec2(0f);
	private static Vec2 tangentLocal = new Vec2(0f);

	public static void ReflectVector(Vec2 incident, Vec2 normal, Vec2 reflected)
	{
		ReflectVector(incident, normal, reflected, 1, 1);
	}
	/// <summary>
	/// Splits the incident into parts along and across the normal; the across part is scaled by
	/// friction and the along part by restitution and reversed. The normal should be unit length.
	/// </summary>
	public static void ReflectVector(Vec2 incident, Vec2 normal, Vec2 reflected, float restitution, float friction)
	{
		incidentLocal.@set(incident);
		float dot = Vec2.dot(incidentLocal, normal);
		incidentLocal.@set(normal);
		incidentLocal.multiply(dot);

		tangentLocal.@set(incident);
		tangentLocal.subtract(incidentLocal);
		tangentLocal.multiply(friction);
		reflected.@set(tangentLocal);

		incidentLocal.multiply(restitution);

		reflected.subtract(incidentLocal);
	}

	private static Vec2 scrapVec1 = new Vec2(0f);
	private static Vec2 scrapVec2 = new Vec2(0f);

	
	/// <summary>
	/// Description:	Clamps an int to a range
	/// </summary>
	/// <param name="sourceInt">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="max">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="min">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.Int32"/>
	/// </returns>
	public static int Clamp(int sourceInt, int max, int min)
	{
		// Note the argument order is (value, max, min); when min exceeds max, max wins.
		if(sourceInt < min)
		{
			sourceInt = min;
		}
		if(sourceInt > max)
		{
			sourceInt = max;
		}
		return sourceInt;
	}
	
	public static float Lerp(float start, float end, float lerpVal)
	{
		return ((end-start)*lerpVal)+start;
	}
	
	public static float toRadians(float angle)
	{
		return angle * 0.01745329252f;
	}
	
	public static float toDegrees(float angle)
	{
		return angle * 57.29578f;
	}


	/// <summary>
	/// Converts a Vec2 to one of 4 or 8 cardinal directions. 
	/// </summary>
	/// <param name="convVec">
	/// A <see cref="Vec2"/>
	/// </param>
	/// <param name="doDiag">
	/// A <see cref="System.Boolean"/>
	/// </param>
	public static void VecToCardinal(Vec2 convVec, bool doDiag)
	{
		// Diagonal is chosen when the normalised axes differ by at most 0.3, e.g. (1, 0.8) snaps
		// to (1, 1).
		float diag = 0.3f;
		scrapVec1.@set(convVec);
		if(!scrapVec1.isZero())
		{
			scrapVec1.normalize();
			if(doDiag && Mathf.Abs(Mathf.Abs(scrapVec1.x) - Mathf.Abs(scrapVec1.y)) <= diag)
			{
				// Abs(x)/x gives the sign, but yields NaN when that axis is exactly zero.
				scrapVec1.x = Mathf.Abs(scrapVec1.x)/scrapVec1.x;
				scrapVec1.y = Mathf.Abs(scrapVec1.y)/scrapVec1.y;
			}
			else if(Mathf.Abs(scrapVec1.x) > Mathf.Abs(scrapVec1.y))
			{
				scrapVec1.x = Mathf.Abs(scrapVec1.x)/scrapVec1.x;
				scrapVec1.y = 0;
			}
			else
			{
				scrapVec1.y = Mathf.Abs(scrapVec1.y)/scrapVec1.y;
				scrapVec1.x = 0;
			}
		}
		convVec.@set(scrapVec1);
	}

	/// <summary>
	/// Converts a Vec2 to one of 4 cardinal directions. 
	/// </summary>
	/// <param name="convVec">
	/// A <see cref="Vec2"/>
	/// </param>
	public static Vec2 VecToCardinal(Vec2 convVec)
	{
		scrapVec1.@set(convVec);
		if(!scrapVec1.isZero())
		{
			if(Mathf.Abs(scrapVec1.x) > Mathf.Abs(scrapVec1.y))
			{
				scrapVec1.x = Mathf.Abs(scrapVec1.x)/scrapVec1.x;
				scrapVec1.y = 0;
			}
			else
			{
				scrapVec1.y = Mathf.Abs(scrapVec1.y)/scrapVec1.y;
				scrapVec1.x = 0;
			}
		}
		convVec.@set(scrapVec1);
		return convVec;
	}

	/// <summary>
	/// Snaps degrees within fudge of 0, 90, 180 or 270 to that value; other angles pass unchanged.
	/// </summary>
	public static float AngleToCardinal(float ang, float fudge)
	{
		if(ang < fudge)
		{
			ang = 0;
		}
		else if(ang > 360-fudge)
		{
			ang = 0;
		}
		else if(ang <= 90+fudge && ang >= 90-fudge)
		{
			ang = 90;
		}
		else if(ang <= 180+fudge && ang >= 180-fudge)
		{
			ang = 180;
		}
		else if(ang <= 270+fudge && ang >= 270-fudge)
		{
			ang = 270;
		}
		return ang;
	}


}
