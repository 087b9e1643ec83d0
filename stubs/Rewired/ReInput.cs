// Stands in for the input library's (Rewired) ReInput entry point: four players (player 0 starts with the
// keyboard and mouse), the system keyboard and mouse, no joysticks, the action list and the controller
// connection events (which never fire, since no device comes or goes).
using System;
using System.Collections.Generic;
using Rewired.Data;

namespace Rewired
{
	public static class ReInput
	{
		public sealed class PlayerHelper
		{
			private List<Player> players = new List<Player>();

			internal PlayerHelper(int count)
			{
				for (int i = 0; i < count; i++)
					players.Add(new Player(i, "Player" + i));
			}

			public int playerCount
			{
				get { return players.Count; }
			}

			public IList<Player> Players
			{
				get { return players.AsReadOnly(); }
			}

			// null for an id that names no player
			public Player GetPlayer(int playerId)
			{
				if (playerId < 0 || playerId >= players.Count)
					return null;
				return players[playerId];
			}
		}

		public sealed class ControllerHelper
		{
			private List<Joystick> joysticks = new List<Joystick>();

			public Keyboard Keyboard { get; private set; }
			public Mouse Mouse { get; private set; }

			internal ControllerHelper()
			{
				Keyboard = new Keyboard();
				Keyboard.map = new ControllerMap(Keyboard);
				Mouse = new Mouse();
				Mouse.map = new ControllerMap(Mouse);
			}

			public int joystickCount
			{
				get { return joysticks.Count; }
			}

			public IList<Joystick> Joysticks
			{
				get { return joysticks.AsReadOnly(); }
			}

			public Joystick GetJoystick(int joystickId)
			{
				return joysticks.Find(j => j.id == joystickId);
			}

			public CustomController CreateCustomController(int sourceId)
			{
				// Every custom controller gets UserData's fixed axis list whatever sourceId is,
				// unlike Rewired, which builds it from that source's editor definition.
				return new CustomController(sourceId, UserData.customControllerAxes);
			}

			public bool GetAnyButtonDown()
			{
				if (Keyboard.GetAnyButtonDown() || Mouse.GetAnyButtonDown())
					return true;
				foreach (Joystick j in joysticks)
					if (j.GetAnyButtonDown())
						return true;
				return false;
			}
		}

		public sealed class MappingHelper
		{
			private List<InputAction> actions = new List<InputAction>();

			internal MappingHelper()
			{
				for (int i = 0; i < UserData.actions.Length; i++)
					actions.Add(new InputAction(i, UserData.actions[i]));
			}

			public InputAction GetAction(int actionId)
			{
				return actionId >= 0 && actionId < actions.Count ? actions[actionId] : null;
			}

			public InputAction GetAction(string actionName)
			{
				return GetAction(UserData.GetActionId(actionName));
			}
		}

		public static PlayerHelper players { get; private set; }
		public static ControllerHelper controllers { get; private set; }
		public static MappingHelper mapping { get; private set; }

		public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;
		public static event Action<ControllerStatusChangedEventArgs> ControllerPreDisconnectEvent;
		public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;

		/// <summary>
		/// Everything is built on the first use of ReInput with no InputManager in the scene,
		/// unlike Rewired, which is only ready once its InputManager has initialized.
		/// </summary>
		static ReInput()
		{
			controllers = new ControllerHelper();
			mapping = new MappingHelper();
			players = new PlayerHelper(4);
			players.GetPlayer(0).controllers.AddController(controllers.Keyboard, false);
			players.GetPlayer(0).controllers.AddController(controllers.Mouse, false);
		}
	}
}
