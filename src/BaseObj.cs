/*
 * Base for game objects. Each instance takes the next value of a shared static counter as its id.
 * All instances share one static game reference. Subclasses override the virtual state, load, draw
 * and update hooks.
 */
using UnityEngine;

public class BaseObj
{
	public static int idStaticIndex = 0;
	public int id;
	
	protected static CalnoLioBase GameAccess;
	
	public bool collOn;
	
	public int currentState;
	public float currentStateTime;
	bool alive;

	public BaseObj(){
		// Ids follow creation order: the first object gets 0, the second 1, and so on.
		id = idStaticIndex;
		idStaticIndex ++;
	}
	
	protected bool deleted = true ;
	
	public static void setGame(CalnoLioBase _gameAccess)
	{
		GameAccess = _gameAccess;
	}

	public static CalnoLioBase getGame(){
		return GameAccess;
	}

	public static T GetCastGame<T>() where T : CalnoLioBase{
		// A plain cast, so asking for a type the stored game is not throws InvalidCastException.
		return (T)GameAccess;
	}
	
	public virtual void SetState(int newState)
	{
		currentStateTime = 0f;
		currentState = newState;
	}
	
	public bool isAlive()
	{
		return alive;
	}
	
	public virtual void LoadContent()
	{
	}

	public virtual void Destroy(){}
	
	public virtual int GetResource(){
		return 0;
	}

	public virtual bool Deleted(){
		return deleted;
	}

	public virtual void Deleted(bool value){
		deleted = value;
	}
	
	public virtual void Draw()
	{
	}

	public virtual void Update(FrameTime frameTime)
	{
	}
}
