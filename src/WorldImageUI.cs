using System;
using UnityEngine;

/// <summary>
/// The picture of the multiplayer world in focus: child i is world i's picture, and only that one
/// is shown.
/// </summary>
public class WorldImageUI : MonoBehaviour
{
	public void SetWorld(int world)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActive(i == world);
		}
	}
}
