/// <summary>
/// Pool of up to 60 anchors that each follow an owner object. LaunchObj takes the first deleted
/// anchor, and Launch stores the owner and the offset. After the base update, Update places the
/// anchor at the owner's position plus the offset multiplied by the owner's scale. SetDeleted
/// clears the owner, so a freed anchor stops following.
/// </summary>
public sealed class AnchorObj: PigGameObj
{
	public const int objMax = 60;
	
	private static AnchorObj[] objList;
	private static AnchorObj[] objListGame;
	
	private PigGameObj attachOwnerObj;
	private Vec2 attachPos = new Vec2(0f);
	
	public AnchorObj()
	{
		
	}
	
	public override void SetDeleted()
	{
		base.SetDeleted();
		attachOwnerObj = null;
	}
	
	public override void LoadContent()
	{
		pos.x = 600f;
		pos.y = 600f;
		scale.set(2f);
		origin.set(0.5f);
	}
	
	public void Launch(Vec2 newAttachOfs, PigGameObj newAttachObj)
	{
		 Spawn();
		 
		 UpdateCollExtents();
		 
		 attachOwnerObj = newAttachObj;
		 attachPos.set(newAttachOfs);
	}
	
	public static AnchorObj LaunchObj(Vec2 spawnPos, PigGameObj newAttachObj)
	{
		// Searches the game pool and returns null when every anchor is in use.
		objList = objListGame;
		
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted() == true)
			{
				objList[i].Launch(spawnPos, newAttachObj);
				return objList[i];
			}
		}
		
		return null;
	}
	
	public static void LevelResetStatic()
	{
		// Does nothing before StaticLoad has created the pool.
		if (objList != null)
		{
			for (int i = 0; i < objList.Length; i++)
			{
				objList[i].Deleted(true);
			}
		}
	}
	
	public static void StaticLoad()
	{
		if (objListGame == null)
		{
			objListGame = new AnchorObj[AnchorObj.objMax];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new AnchorObj();
				objListGame[i].LoadContent();
			}
			
			objList = objListGame;
			for (int j = 0; j < objList.Length; j++)
			{
				objList[j].SetDeleted();
			}
		}
	}
	
	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		
		float f1 = frameTime.GetStep() * lm;
		
		if (attachOwnerObj != null)
		{
			// E.g. offset (10, 0), owner scale (2, 2) and owner at (100, 50) give the position
			// (120, 50).
			scrapVec1.set(attachPos);
			scrapVec1.multiply(attachOwnerObj.scale);
			scrapVec1.add(attachOwnerObj.pos);
			pos.set(scrapVec1);
		}
		
	}
}
