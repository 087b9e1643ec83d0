/*
 * Serializable UnityEvent carrying BaseEventData, so listeners can be assigned in the Unity
 * Inspector.
 */
using System;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UIWidgets
{

	[System.Serializable]
	public class SelectEvent : UnityEvent<BaseEventData>
	{
	}
}
