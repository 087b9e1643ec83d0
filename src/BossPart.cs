/// <summary>
/// A segment attached to an owner object; posOffset is in the owner's local space and is scaled,
/// rotated and translated by the owner each time it is placed.
/// </summary>
public sealed class BossPart
{
	public bool usesOrigin;
	public Vec2 posOffset = new Vec2( 0f, 0f );

	public float angle;
	public int animIndex;
	public Vec2 lastDrawPos = new Vec2( 0f, 0f );
	public Vec2 origin = new Vec2( 0f, 0f );
	public float aimAngleTimer;

	/*Upper bound for the staggered initial aim angle timer.
	 *Only used when the aim angle timer is first set up.
	 */
	private float aimAngleTimeMax = 500f;
	public Vec2 aimAnglePos = new Vec2( 0f, 0f );
	public float aimAngleDist = 96f;

	public float animTimeX;
	public float animSpeedX;
	public float animTimeY;
	public float animSpeedY;
	public float animScaleX;
	public float animScaleY;
	public float animFlipX = 1f;
	public float animFlipY = 1f;

	public bool leftSide;

	private static Vec2 scrapVec1 = new Vec2( 0f, 0f );
	private static Vec2 scrapVec2 = new Vec2( 0f, 0f );

	public BossPart(
			Vec2 newPosOffset,
			float attachAngle,
			float newAnimSpeedX,
			float newAnimSpeedY,
			float newAnimScaleX,
			float newAnimScaleY,
			float newAnimFlipX,
			float newAnimFlipY )
	{
		posOffset.set( newPosOffset );
		angle = attachAngle;
		animSpeedX = newAnimSpeedX;
		animSpeedY = newAnimSpeedY;
		animScaleX = newAnimScaleX;
		animScaleY = newAnimScaleY;
		animFlipX = newAnimFlipX;
		animFlipY = newAnimFlipY;
	}

	public BossPart(
			Vec2 newPosOffset,
			float attachAngle,
			float newAnimSpeedX,
			float newAnimSpeedY,
			float newAnimScaleX,
			float newAnimScaleY,
			float newAnimFlipX,
			float newAnimFlipY,
			int newAnimIndex )
	{
		posOffset.set( newPosOffset );
		angle = attachAngle;
		animSpeedX = newAnimSpeedX;
		animSpeedY = newAnimSpeedY;
		animScaleX = newAnimScaleX;
		animScaleY = newAnimScaleY;
		animFlipX = newAnimFlipX;
		animFlipY = newAnimFlipY;
		animIndex = newAnimIndex;
	}

	public BossPart( BossPart sourceObj )
	{
		posOffset.set( sourceObj.posOffset );
		angle = sourceObj.angle;
		animSpeedX = sourceObj.animSpeedX;
		animSpeedY = sourceObj.animSpeedY;
		animScaleX = sourceObj.animScaleX;
		animScaleY = sourceObj.animScaleY;
		animFlipX = sourceObj.animFlipX;
		animFlipY = sourceObj.animFlipY;
		animIndex = sourceObj.animIndex;
	}

	public void Reset()
	{
		animTimeX = 0;
		animTimeY = 0;
	}

	public void Update( float timestep )
	{
		animTimeX += timestep;
		animTimeY += timestep;
	}

	public void InitAimAngleTimer( int newSegmentIndex )
	{
		//Set the initial aim angle timer to stagger the parts.
		aimAngleTimer = newSegmentIndex * 300;
		// Wraps the stagger into (0, aimAngleTimeMax]; e.g. index 3 gives 900, minus 500 leaves
		// 400.
		while( aimAngleTimer > aimAngleTimeMax )
		{
			aimAngleTimer -= aimAngleTimeMax;
		}
	}

	/*This will force the creation of the first target vector,
	 *without having to wait for its aiming timer to run down.
	 *It will still move toward this vector at the same speed
	 *as its future versions.
	 */
	public void PickFirstAimAngle( int newSegmentIndex, PigGameObj ownerObj, Vec2 nextSegmentPos )
	{
		// Cycles offsets -40, -15, 10, 35 degrees across every four segments so neighbours do not
		// aim alike.
		int i = newSegmentIndex % 4;
		float newAngOffset = (i * 25) - 40;
		PickNewAimAngle( ownerObj, nextSegmentPos, newAngOffset );
	}

	public void PickNewAimAngle( PigGameObj ownerObj, Vec2 nextSegmentPos, float angAhead )
	{
		aimAngleTimer = 0;
		// Places the part in world space: scale, then rotate by the owner's angle, then translate
		// to the owner's position.
		scrapVec1.set( posOffset );
		//First, scale it.
		scrapVec1.multiply( ownerObj.scale );
		//Now rotate it.
		MathHelp.RotateVector( scrapVec1, MathHelp.toRadians( ownerObj.angle ) );
		//Now translate it.
		scrapVec1.add( ownerObj.pos );

		// Mirrors the offset so parts on the left sweep the opposite way from those on the right.
		if( leftSide )
			angAhead *= -1f;

		// The aim point lies aimAngleDist beyond the part's world position, along the offset
		// direction turned by the owner angle plus angAhead.
		scrapVec2.set( posOffset );
		scrapVec2.normalize();
		MathHelp.RotateVector( scrapVec2, MathHelp.toRadians( ownerObj.angle + angAhead ) );
		scrapVec2.multiply( aimAngleDist );
		aimAnglePos.set( scrapVec1 );
		aimAnglePos.add( scrapVec2 );
	}

	public bool UpdateAimAngle( float timestep, PigGameObj ownerObj, Vec2 nextSegmentPos )
	{
		bool wasMaxedOut = false;

		aimAngleTimer += timestep;

		//Only force a new vector when the part would tilt too high.
		float angDif = angle - ownerObj.angle;
		if( angDif > 360 )
			angDif -= 360;
		else if( angDif < 0 )
			angDif += 360;
		float maxTiltAng = 30;
		float newAngOffset = -40;
		if( !leftSide )
		{
			// Right-side parts re-aim once they tilt more than 30 degrees past 90 relative to the
			// owner.
			if( angDif > maxTiltAng + 90 )
			{
				PickNewAimAngle( ownerObj, nextSegmentPos, newAngOffset );
				wasMaxedOut = true;
			}
		}
		else if( leftSide && angDif < -maxTiltAng + 270 )
		{
			PickNewAimAngle( ownerObj, nextSegmentPos, newAngOffset );
			wasMaxedOut = true;
		}

		scrapVec1.set( posOffset );
		//First, scale it.
		scrapVec1.multiply( ownerObj.scale );
		//Now rotate it.
		MathHelp.RotateVector( scrapVec1, MathHelp.toRadians( ownerObj.angle ) );
		//Now translate it.
		scrapVec1.add( ownerObj.pos );

		scrapVec2.set( aimAnglePos );
		scrapVec2.subtract( scrapVec1 );

		// Converts radians to degrees; the part faces from its world position toward the aim
		// point.
		angle = 57.29578f * MathHelp.VectorToAng( scrapVec2 );

		return wasMaxedOut;
	}
}
