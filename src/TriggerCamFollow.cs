/// <summary>
/// Keeps two fixed pools of 30 triggers that turn on the camera's follow of player 1, one pool for
/// gameplay and one for the editor. Both pools are filled on the first StaticLoad, and every call
/// marks all entries deleted. LaunchObj picks the pool from the editor flag and reuses the first
/// deleted entry that the current level agrees to register. The inherited Update does the player
/// overlap test, and OnTrigger then sets the camera flag.
/// </summary>
public sealed class TriggerCamFollow : TriggerObj
{
public const int objMax = 30;
/// <summary>
/// Repointed at whichever pool is in use, so StaticLoad and LaunchObj share it as a cursor.
/// </summary>
private static TriggerCamFollow[] objList = null;  // list pointer
private static TriggerCamFollow[] objListGame = null;
private static TriggerCamFollow[] objListEditor = null;

 
public static void StaticLoad()
{
// The pools are built only once; later calls only reset them.
if (TriggerCamFollow.objListGame == null)
{
   TriggerCamFollow.objListGame = new TriggerCamFollow[TriggerCamFollow.objMax];

   for (int i = 0; i < TriggerCamFollow.objListGame.Length; ++i)
   {
   TriggerCamFollow.objListGame[i] = new TriggerCamFollow();
   TriggerCamFollow.objListGame[i].LoadContent();
   }
 
   TriggerCamFollow.objListEditor = new TriggerCamFollow[TriggerCamFollow.objMax];

   for (int i = 0; i < TriggerCamFollow.objListEditor.Length; ++i)
   {
   TriggerCamFollow.objListEditor[i] = new TriggerCamFollow();
   TriggerCamFollow.objListEditor[i].LoadContent();
   }
}
 
// Delete all objects here
TriggerCamFollow.objList = TriggerCamFollow.objListGame;
// Freeing every slot in both pools gives each new level a fully empty set.
for (int i = 0; i < TriggerCamFollow.objList.Length; ++i)
   TriggerCamFollow.objList[i].SetDeleted();

TriggerCamFollow.objList = TriggerCamFollow.objListEditor;
for (int i = 0; i < TriggerCamFollow.objList.Length; ++i)
   TriggerCamFollow.objList[i].SetDeleted();
}
 
 
public static TriggerCamFollow LaunchObj(float spawnPosX, float spawnPosY)
{
   // Look for an inactive spot in the list
   if (PigGameBase.editorActive)
   TriggerCamFollow.objList = TriggerCamFollow.objListEditor;
else
   TriggerCamFollow.objList = TriggerCamFollow.objListGame;

   for (int i = 0; i < TriggerCamFollow.objList.Length; ++i)
   {
   // A slot is taken only if it is free and the level returns a non-negative registration result;
   // otherwise the search moves to the next slot.
   if (TriggerCamFollow.objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj(TriggerCamFollow.objList[i]) >= 0)
   {
       TriggerCamFollow.objList[i].Launch(spawnPosX, spawnPosY);
 
     return TriggerCamFollow.objList[i];
   }
   }
   // Reached when all 30 slots are busy or refused by the level.
   return null;  // Not found
}

private void Launch(float spawnPosX, float spawnPosY)
{
// Spawn clears the inherited beenTriggered, so a reused slot can fire again.
Spawn();

pos.set(spawnPosX, spawnPosY);
}

 

public TriggerCamFollow()
{
}


override public void OnTrigger()
{
	PigGameBase.camera2D.followPlayer1 = true;
}

} // end class
