using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// Base game entity with collision switch, delete flag, state time and empty save and load hooks.
/// </summary>
public class GameObj : BaseObj
{
	//call to start the EntObj
	public override void LoadContent()
	{
	}    

	//calls the destructor appropriate stuff
	public override void Destroy()
	{
	}
	public virtual void FinalLevelPrep()
	{
	}

	//used by fast access ent lists to speed up render and whatever it needs to    
	public override int GetResource()
	{
		return 0;
	}

	public virtual void CollOn(bool _collOn)
	{
		collOn = _collOn;
	}

	//get this guys coll            
	public bool CollOn()
	{
		return collOn;
	}

	//return if we should be deleted
	public override bool Deleted()
	{
		return deleted;
	}
	public override void Deleted(bool value)
	{
		deleted = value;
	}

	public virtual void Unload() {}

	public void onCollHit(CollHit collHit)
	{
	}

	//choose to let the player go through us, we have to let the player stop going through us
	public virtual bool PlayerStuckInMe()
	{
		return false;
	}

	public void setIntelligence(Intelligence newIntel)
	{
		intelligence = newIntel;
	}

	public Intelligence getIntelligence()
	{
		return intelligence;
	}

	//update and draw methods
	public override void Draw() {}

	public override void Update(FrameTime frameTime)
	{
		// State time builds up from the scaled step, so it stops while paused.
		currentStateTime += frameTime.GetStep();
	}

	//to read/write files
	public static void ReadFileOpen(BinaryReader file)
	{
		// Reads and discards the header string.
		file.ReadString(); // header wasn't used before, in the old days
	}

	public static float ReadFloat(BinaryReader file)
	{
		return file.ReadSingle();
	}

	public static int ReadInt(BinaryReader file)
	{
		return file.ReadInt32();
	}

	public static bool ReadBoolean(BinaryReader file)
	{
		return file.ReadBoolean();
	}

	public static void WriteFileOpen(StreamWriter file)
	{
		// Text format: the binary readers cannot read what these writers write.
		file.Write("open");
		file.Write("\r\n");
	}

	public static void WriteFloat(StreamWriter file, float newValue)
	{
		file.Write(newValue);
	}

	public static void WriteInt(StreamWriter file, int newValue)
	{
		file.Write(newValue);
	}

	public static void WriteBoolean(StreamWriter file, bool newValue)
	{
		file.Write(newValue);
	}

	public virtual void SaveGameData(StreamWriter file)
	{
	}

	public virtual void LoadGameData(BinaryReader file)
	{
	}

	public virtual void SaveGameData(XmlWriter writer)
	{
	}

	public virtual void LoadGameData(XmlNode gameData)
	{
	}

	//properties     
	public Vec2 pos = new Vec2();
	/// <summary>
	/// These fields are separate from the BaseObj drawing fields with the same names.
	/// </summary>
	public Vec2 scale = new Vec2(1);
	public Vec2 origin = new Vec2();
	public UnityEngine.Color color = UnityEngine.Color.white;
	public float angle;    
	public CollRect collRect;      
	public Intelligence intelligence;
}
