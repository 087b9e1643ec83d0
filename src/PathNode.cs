/*
 * Keeps invisible, non-colliding path markers in two pools of 100, one for play and one for the
 * editor; each node holds a position and a node type value. StaticLoad builds the pools once and
 * marks every node deleted on each call. LaunchObj picks the pool from PigGameBase.editorActive
 * and launches the first deleted node, returning null when the pool is full.
 */
using UnityEngine;

public sealed class PathNode : PigGameObj
{
	public const int NODE_TYPE_BASIC = 0;

	public const int NODE_TYPE_SAFE = 1;

	private int nodeType;

	public const int objMax = 100;

	public static PathNode[] objList;

	private static PathNode[] objListGame;

	private static PathNode[] objListEditor;

	private PathNode()
	{
		this.nodeType = 0;
		this.drawOn = false;
		this.CollOn(false);
	}

	public static void StaticLoad()
	{
		if (PathNode.objListGame == null)
		{
			// The literal 100 equals objMax.
			PathNode.objListGame = new PathNode[100];
			for (int i = 0; i < PathNode.objListGame.Length; i++)
			{
				PathNode.objListGame[i] = new PathNode();
				PathNode.objListGame[i].LoadContent();
			}
			PathNode.objListEditor = new PathNode[100];
			for (int i = 0; i < PathNode.objListEditor.Length; i++)
			{
				PathNode.objListEditor[i] = new PathNode();
				PathNode.objListEditor[i].LoadContent();
			}
		}
		PathNode.objList = PathNode.objListGame;
		for (int i = 0; i < PathNode.objList.Length; i++)
		{
			PathNode.objList[i].SetDeleted();
		}
		PathNode.objList = PathNode.objListEditor;
		for (int i = 0; i < PathNode.objList.Length; i++)
		{
			PathNode.objList[i].SetDeleted();
		}
	}

	/// <summary>
	/// Deletes every node in whichever pool objList last pointed to; does nothing before StaticLoad
	/// has run.
	/// </summary>
	public static void LevelResetStatic()
	{
		if (PathNode.objList != null)
		{
			for (int i = 0; i < PathNode.objList.Length; i++)
			{
				PathNode.objList[i].Deleted(true);
			}
		}
	}

	public static PathNode LaunchObj(Vec2 spawnPos, int newNodeType)
	{
		if (PigGameBase.editorActive)
		{
			PathNode.objList = PathNode.objListEditor;
		}
		else
		{
			PathNode.objList = PathNode.objListGame;
		}
		for (int i = 0; i < PathNode.objList.Length; i++)
		{
			if (PathNode.objList[i].Deleted())
			{
				PathNode.objList[i].Launch(spawnPos, newNodeType);
				return PathNode.objList[i];
			}
		}
		return null;
	}

	public void Launch(Vec2 spawnPos, int newNodeType)
	{
		this.Spawn();
		this.pos.set(spawnPos);
		this.nodeType = newNodeType;
	}
}
