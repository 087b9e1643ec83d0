// Stands in for the input library's (Rewired) controller maps: the live binding table of one controller
// (element -> action), built from Rewired.Data.UserData and edited by the game's remap menus.
using System;
using System.Collections.Generic;
using UnityEngine;
using Rewired.Data;

namespace Rewired
{
	public sealed class ActionElementMap
	{
		private static int nextId;

		public int id { get; private set; }
		public int actionId { get; internal set; }
		public Pole axisContribution { get; internal set; }
		public ControllerElementType elementType { get; internal set; }
		public int elementIdentifierId { get; internal set; }
		public string elementIdentifierName { get; internal set; }
		public KeyCode keyCode { get; internal set; }
		public ControllerMap controllerMap { get; internal set; }

		internal ActionElementMap()
		{
			id = nextId++;
		}
	}

	public sealed class ControllerMap
	{
		private List<ActionElementMap> elementMaps = new List<ActionElementMap>();

		public Controller controller { get; private set; }
		public ControllerType controllerType { get; private set; }

		internal ControllerMap(Controller controller)
		{
			this.controller = controller;
			controllerType = controller.type;
			LoadDefaults();
		}

		internal List<ActionElementMap> ElementMaps
		{
			get { return elementMaps; }
		}

		internal void LoadDefaults()
		{
			elementMaps.Clear();
			if (controllerType == ControllerType.Keyboard)
			{
				foreach (var b in UserData.keyboardDefaults)
					CreateElementMap(UserData.GetActionId(b.action), b.pole, b.key, ModifierKeyFlags.None);
			}
			else if (controllerType == ControllerType.Mouse)
			{
				foreach (var b in UserData.mouseDefaults)
					CreateElementMap(UserData.GetActionId(b.action), Pole.Positive, Mouse.FIRST_BUTTON_ID + b.button, ControllerElementType.Button, AxisRange.Positive, false);
			}
		}

		private ActionElementMap Find(int elementMapId)
		{
			return elementMaps.Find(m => m.id == elementMapId);
		}

		private void Set(ActionElementMap m, int actionId, Pole pole, int elementIdentifierId, ControllerElementType elementType)
		{
			m.actionId = actionId;
			m.axisContribution = pole;
			m.elementType = elementType;
			m.elementIdentifierId = elementIdentifierId;
			m.elementIdentifierName = controller.ElementName(elementIdentifierId);
			m.keyCode = controllerType == ControllerType.Keyboard ? (KeyCode)elementIdentifierId : KeyCode.None;
			m.controllerMap = this;
		}

		// the button maps that match, put into results (which is cleared first); returns how many
		public int GetButtonMapMatches(Predicate<ActionElementMap> predicate, List<ActionElementMap> results)
		{
			results.Clear();
			foreach (ActionElementMap m in elementMaps)
			{
				if (m.elementType == ControllerElementType.Button && predicate(m))
					results.Add(m);
			}
			return results.Count;
		}

		public bool DeleteElementMap(int elementMapId)
		{
			ActionElementMap m = Find(elementMapId);
			if (m == null)
				return false;
			elementMaps.Remove(m);
			m.controllerMap = null;
			return true;
		}

		/// <summary>
		/// The modifier flags go unused, so the element map keeps only action, pole and key, unlike
		/// Rewired, which stores the modifier flags on the element map.
		/// </summary>
		public bool ReplaceElementMap(int elementMapId, int actionId, Pole axisContribution, KeyCode keyboardKey, ModifierKeyFlags modifierKeyFlags)
		{
			ActionElementMap m = Find(elementMapId);
			if (m == null || actionId < 0)
				return false;
			Set(m, actionId, axisContribution, (int)keyboardKey, ControllerElementType.Button);
			return true;
		}

		/// <summary>
		/// The axis range and invert flag go unused here, unlike Rewired, which keeps both on the
		/// element map.
		/// </summary>
		public bool ReplaceElementMap(int elementMapId, int actionId, Pole axisContribution, int elementIdentifierId, ControllerElementType elementType, AxisRange axisRange, bool invert)
		{
			ActionElementMap m = Find(elementMapId);
			if (m == null || actionId < 0)
				return false;
			Set(m, actionId, axisContribution, elementIdentifierId, elementType);
			return true;
		}

		/// <summary>
		/// As in ReplaceElementMap, the modifier flags are dropped.
		/// </summary>
		public bool CreateElementMap(int actionId, Pole axisContribution, KeyCode keyboardKey, ModifierKeyFlags modifierKeyFlags)
		{
			if (actionId < 0)
				return false;
			ActionElementMap m = new ActionElementMap();
			Set(m, actionId, axisContribution, (int)keyboardKey, ControllerElementType.Button);
			elementMaps.Add(m);
			return true;
		}

		public bool CreateElementMap(int actionId, Pole axisContribution, int elementIdentifierId, ControllerElementType elementType, AxisRange axisRange, bool invert)
		{
			if (actionId < 0)
				return false;
			ActionElementMap m = new ActionElementMap();
			Set(m, actionId, axisContribution, elementIdentifierId, elementType);
			elementMaps.Add(m);
			return true;
		}
	}
}
