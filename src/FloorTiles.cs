/*
 * Floor tile object with up to 13 animation slots that draws its current animation, and CycleAnim
 * steps through those animations.
 */
using UnityEngine;

public class FloorTiles : PigGameObj
{
	protected int shapeType;
	
	public const int ANIMS_IDLE1 = 0;
	public const int ANIMS_IDLE2 = 1;
	public const int ANIMS_IDLE3 = 2;
	public const int ANIMS_IDLE4 = 3;
	public const int ANIMS_IDLE5 = 4;
	public const int ANIMS_IDLE6 = 5;
	public const int ANIMS_IDLE7 = 6;
	public const int ANIMS_IDLE8 = 7;
	public const int ANIMS_IDLE9 = ANIMS_IDLE8+1;
	public const int ANIMS_IDLE10 = 9;
	public const int ANIMS_IDLE11 = ANIMS_IDLE10+1;
	public const int ANIMS_IDLE12 = ANIMS_IDLE10+2;
	public const int ANIMS_IDLE13 = ANIMS_IDLE10+3;
	public const int ANIMS_MAX = 13;
	
	/// <summary>
	/// Read once at class initialisation from LevelObj.FloorObjLimit().
	/// </summary>
	public static int bigMax = LevelObj.FloorObjLimit();
	
	public FloorTiles()
	{
	}
	public override int CycleAnim(int dir)
	{
		int animStart = currentAnimation.AnimIndex();
		int i;
		int animCount = currentAnimation.AnimationCount();
		bool done = false;
		
		// done is set inside the loop, so the index moves exactly one dir step with wrap-around.
		// With 13 anims, 12 + 1 gives 0 and 0 - 1 gives 12; the new anim keeps the current play
		// speed.
		for(i=0;!done && (i<animCount);i++)
		{
			animStart += dir;
			if(animStart >= currentAnimation.AnimationCount())
			{
				animStart = 0;
			}
			else if(animStart < 0)
			{
				animStart = currentAnimation.AnimationCount()-1;
			}
			done = true;
			PlayAnim(animStart,currentAnimation.GetPlaySpeed());
		}
		
		return animStart;
	}
	public override void Draw()
	{
		currentAnimation.Draw(0,pos,angle,origin,scale,color);
	}
}
