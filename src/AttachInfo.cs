/*
 * Keeps an owner positioned relative to another PigGameObj. NewAttach records the target and, in
 * offset mode (joint id -1), the owner's offset from it, optionally in the target's unrotated
 * frame. Update then rebuilds attachPosUse and attachAngleUse from the target's current pose, and
 * drops the attachment once the target is deleted.
 */
using UnityEngine;

public sealed class AttachInfo
{
	public bool attachValid = false;
	public PigGameObj attachObj = null;
	private bool matchRotation = false;
	private float attachAngle = 0;
	public float attachAngleUse = 0;
	
	//physics
	private int attachJointId = -1;
	private Vec2 oldAttachPos = new Vec2(0);
	public Vec2 attachOffset = new Vec2(0);
	public Vec2 attachOffsetWork = new Vec2(0);
	public Vec2 attachPosUse = new Vec2(0);
	private float oldAttachAngle = 0;

	public bool UseAttachPos()
	{
		if(attachObj != null && !attachObj.Deleted())
		{
			return true;
		}
		return false;
	}

	public void Clear()
	{
		attachJointId = -1;
		attachObj = null;
		attachValid = false;
	}

	public void NewAttach(int newJointId, PigGameObj newAttachObj, Vec2 attachOwnerPos, bool newMatchRotation, float myAngle)
	{
		bool differentObj = false;
		if(newAttachObj!= attachObj)
		{
			attachObj = newAttachObj;
			if(attachObj == null || !attachObj.Deleted())
			{
				differentObj = true;
			}
		}
		// The stored pose is reset only when the joint id or the target changes.
		if(newJointId != attachJointId || differentObj)
		{
			attachValid = true;
			attachJointId = newJointId;
			
			if(attachJointId == -1)
			{
				oldAttachPos.set(newAttachObj.pos);

				oldAttachAngle = newAttachObj.angle;
			}
			else if(attachObj != null)
			{
				oldAttachPos.set(newAttachObj.pos);
				oldAttachAngle = newAttachObj.angle;
			}
		}
		matchRotation = newMatchRotation;
		if(attachJointId != -1)
		{
			//Use physWorld
		}
		else
		{
			oldAttachPos.set(newAttachObj.pos);
			attachOffset.set(attachOwnerPos);
			attachOffset.subtract(newAttachObj.pos);
			attachOffsetWork.set(attachOffset);
			// With matchRotation the offset is stored with the target's angle removed, and the
			// owner's angle is kept relative to the target's, so Update can re-apply the target's
			// current rotation.
			if(matchRotation)
			{
				MathHelp.RotateVector(attachOffset,-MathHelp.toRadians(newAttachObj.angle));
				attachAngle = myAngle - newAttachObj.angle;
			}
		}
		//updates prew attach info
		Update(MidGame.staticMidGame.frameTime);
	}

	
	public bool Update(FrameTime frameTime)
	{
		if(attachObj != null)
		{
			// A deleted target clears all attachment fields and makes Update return false.
			if(attachObj.Deleted())
			{
				//don't set it as deleted here, we don't want to mess with phantom objects
				attachJointId = -1;
				attachObj = null;
				attachValid = false;
				return false;
			}

				attachPosUse.set(attachObj.pos);
				attachAngleUse = attachObj.angle;
				
				float correctionFactor = 1;
				
				// Example: with a stored offset of (10,0), a target at (100,50) and no
				// matchRotation, attachPosUse becomes (110,50).
				scrapVec1.set(attachOffset);
				if(matchRotation)
				{
					MathHelp.RotateVector(scrapVec1,correctionFactor*MathHelp.toRadians(attachObj.angle));
					attachAngleUse = attachAngle + attachObj.angle;
				}
				oldAttachPos.set(attachObj.pos);
				oldAttachAngle = attachObj.angle;
				attachPosUse.add(scrapVec1);
			return true;
		}
		return false;
	}
	/// <summary>
	/// Scratch vector shared by every instance.
	/// </summary>
	private static Vec2 scrapVec1 = new Vec2(0);
	private static Vec2 scrapVec2 = new Vec2(0);
}
