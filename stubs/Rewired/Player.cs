// Stands in for the input library's (Rewired) Player: reads each action from the controllers given to
// the player, through their binding tables (keyboard keys and mouse buttons from the engine stand-in's
// Input, axis values written into custom controllers by the game).
using System;
using System.Collections.Generic;
using UnityEngine;
using Rewired.Data;

namespace Rewired
{
	public sealed class Player
	{
		public sealed class ControllerHelper
		{
			public sealed class MapHelper
			{
				private ControllerHelper owner;

				internal MapHelper(ControllerHelper owner)
				{
					this.owner = owner;
				}

				private IEnumerable<ControllerMap> MapsOfType(ControllerType controllerType)
				{
					if (controllerType == ControllerType.Keyboard)
						yield return ReInput.controllers.Keyboard.map;
					else if (controllerType == ControllerType.Mouse)
						yield return ReInput.controllers.Mouse.map;
					else if (controllerType == ControllerType.Joystick)
						foreach (Joystick j in owner.joysticks)
							if (j.map != null)
								yield return j.map;
				}

				/// <summary>
				/// Returns at most the controller's single map, while Rewired can hold several maps
				/// per controller and returns all of them.
				/// </summary>
				public IList<ControllerMap> GetMaps(Controller controller)
				{
					List<ControllerMap> list = new List<ControllerMap>();
					if (controller != null && controller.map != null)
						list.Add(controller.map);
					return list;
				}

				/// <summary>
				/// skipDisabledMaps is ignored here, whereas Rewired leaves out disabled maps when
				/// it is true.
				/// </summary>
				public IEnumerable<ActionElementMap> ButtonMapsWithAction(ControllerType controllerType, string actionName, bool skipDisabledMaps)
				{
					int actionId = UserData.GetActionId(actionName);
					List<ActionElementMap> list = new List<ActionElementMap>();
					foreach (ControllerMap map in MapsOfType(controllerType))
						foreach (ActionElementMap m in map.ElementMaps)
							if (m.actionId == actionId && m.elementType == ControllerElementType.Button)
								list.Add(m);
					return list;
				}

				public ActionElementMap GetFirstButtonMapWithAction(ControllerType controllerType, string actionName, bool skipDisabledMaps)
				{
					foreach (ActionElementMap m in ButtonMapsWithAction(controllerType, actionName, skipDisabledMaps))
						return m;
					return null;
				}

				public void LoadDefaultMaps(ControllerType controllerType)
				{
					foreach (ControllerMap map in MapsOfType(controllerType))
						map.LoadDefaults();
				}
			}

			private bool keyboard;
			private bool mouse;
			private List<Joystick> joysticks = new List<Joystick>();
			private List<CustomController> customControllers = new List<CustomController>();

			public MapHelper maps { get; private set; }

			internal ControllerHelper()
			{
				maps = new MapHelper(this);
			}

			public bool hasKeyboard
			{
				get { return keyboard; }
			}

			public bool hasMouse
			{
				get { return mouse; }
			}

			public Keyboard Keyboard
			{
				get { return ReInput.controllers.Keyboard; }
			}

			public Mouse Mouse
			{
				get { return ReInput.controllers.Mouse; }
			}

			public int joystickCount
			{
				get { return joysticks.Count; }
			}

			public IList<Joystick> Joysticks
			{
				get { return joysticks.AsReadOnly(); }
			}

			public int customControllerCount
			{
				get { return customControllers.Count; }
			}

			public IList<CustomController> CustomControllers
			{
				get { return customControllers.AsReadOnly(); }
			}

			public void ClearAllControllers()
			{
				keyboard = false;
				mouse = false;
				joysticks.Clear();
				customControllers.Clear();
			}

			public void AddController(Controller controller, bool removeFromOtherPlayers)
			{
				if (controller == null)
					return;
				if (removeFromOtherPlayers)
				{
					foreach (Player p in ReInput.players.Players)
						if (p.controllers != this)
							p.controllers.RemoveController(controller);
				}
				if (controller is Keyboard)
					keyboard = true;
				else if (controller is Mouse)
					mouse = true;
				else if (controller is Joystick && !joysticks.Contains((Joystick)controller))
					joysticks.Add((Joystick)controller);
				else if (controller is CustomController && !customControllers.Contains((CustomController)controller))
					customControllers.Add((CustomController)controller);
			}

			public bool RemoveController(Controller controller)
			{
				if (controller is Keyboard && keyboard)
				{
					keyboard = false;
					return true;
				}
				if (controller is Mouse && mouse)
				{
					mouse = false;
					return true;
				}
				if (controller is Joystick)
					return joysticks.Remove((Joystick)controller);
				if (controller is CustomController)
					return customControllers.Remove((CustomController)controller);
				return false;
			}

			public bool ContainsController(ControllerType controllerType, int controllerId)
			{
				switch (controllerType)
				{
					case ControllerType.Keyboard: return keyboard;
					case ControllerType.Mouse: return mouse;
					case ControllerType.Joystick: return joysticks.Exists(j => j.id == controllerId);
					default: return customControllers.Exists(c => c.id == controllerId);
				}
			}

			// the controllers with binding tables that this player reads
			internal IEnumerable<Controller> Mapped()
			{
				if (keyboard)
					yield return ReInput.controllers.Keyboard;
				if (mouse)
					yield return ReInput.controllers.Mouse;
				foreach (Joystick j in joysticks)
					if (j.map != null)
						yield return j;
			}
		}

		public int id { get; private set; }
		public string name { get; private set; }
		public ControllerHelper controllers { get; private set; }

		internal Player(int id, string name)
		{
			this.id = id;
			this.name = name;
			controllers = new ControllerHelper();
		}

		private bool ButtonValue(string actionName, bool previous)
		{
			int actionId = UserData.GetActionId(actionName);
			if (actionId < 0)
				return false;
			foreach (Controller c in controllers.Mapped())
				foreach (ActionElementMap m in c.map.ElementMaps)
					if (m.actionId == actionId && c.ElementHeld(m, previous))
						return true;
			return false;
		}

		public bool GetButton(string actionName)
		{
			return ButtonValue(actionName, false);
		}

		public bool GetButtonDown(string actionName)
		{
			return ButtonValue(actionName, false) && !ButtonValue(actionName, true);
		}

		public bool GetButtonUp(string actionName)
		{
			return !ButtonValue(actionName, false) && ButtonValue(actionName, true);
		}

		public bool GetAnyButton()
		{
			foreach (Controller c in controllers.Mapped())
				foreach (ActionElementMap m in c.map.ElementMaps)
					if (c.ElementHeld(m, false))
						return true;
			return false;
		}

		// the strongest contribution of any controller; keys on both sides of an axis cancel out
		public float GetAxis(string actionName)
		{
			int actionId = UserData.GetActionId(actionName);
			if (actionId < 0)
				return 0f;
			float result = 0f;
			foreach (Controller c in controllers.Mapped())
			{
				float value = 0f;
				foreach (ActionElementMap m in c.map.ElementMaps)
				{
					// Each held element counts as a whole step of 1 or -1, so this stub never
					// gives the analog values Rewired reads from joystick axes.
					if (m.actionId == actionId && c.ElementHeld(m, false))
						value += m.axisContribution == Pole.Positive ? 1f : -1f;
				}
				value = Math.Clamp(value, -1f, 1f);
				if (Math.Abs(value) > Math.Abs(result))
					result = value;
			}
			foreach (CustomController c in controllers.CustomControllers)
			{
				float value = c.GetAxisValue(actionName);
				if (Math.Abs(value) > Math.Abs(result))
					result = value;
			}
			return result;
		}
	}
}
