// Stands in for the input library's (Rewired) controllers: the keyboard and mouse read the engine stand-in's
// Input; joysticks are never attached here; custom controllers hold axis values that the game writes.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
	public abstract class Controller
	{
		public int id { get; internal set; }
		public string name { get; internal set; }
		public ControllerType type { get; internal set; }

		// the bindings of this controller (one map per controller, shared by the players it is given to)
		internal ControllerMap map;

		public abstract bool GetAnyButton();

		public abstract bool GetAnyButtonDown();

		// state of the element an element map points at, this frame or (previous) the frame before
		internal virtual bool ElementHeld(ActionElementMap elementMap, bool previous)
		{
			return false;
		}

		internal virtual string ElementName(int elementIdentifierId)
		{
			return elementIdentifierId.ToString();
		}
	}

	public abstract class ControllerWithAxes : Controller
	{
		public abstract int axisCount { get; }
	}

	public sealed class Keyboard : Controller
	{
		private static KeyCode[] keys;

		internal Keyboard()
		{
			name = "Keyboard";
			type = ControllerType.Keyboard;
		}

		// keyboard keys only: the engine numbers mouse and joystick buttons from Mouse0 up
		private static KeyCode[] Keys()
		{
			if (keys == null)
			{
				List<KeyCode> list = new List<KeyCode>();
				foreach (KeyCode k in Enum.GetValues(typeof(KeyCode)))
				{
					if (k != KeyCode.None && k < KeyCode.Mouse0 && !list.Contains(k))
						list.Add(k);
				}
				keys = list.ToArray();
			}
			return keys;
		}

		internal static bool KeyHeld(KeyCode key, bool previous)
		{
			// while a UI text field takes the typed text, the keys that type are no game keys
			if (UnityEngine.UI.InputField.Types(key) && UnityEngine.UI.InputField.Focused() != null)
				return false;
			if (previous)
				return (Input.GetKey(key) && !Input.GetKeyDown(key)) || Input.GetKeyUp(key);
			return Input.GetKey(key);
		}

		public override bool GetAnyButton()
		{
			foreach (KeyCode k in Keys())
				if (Input.GetKey(k))
					return true;
			return false;
		}

		public override bool GetAnyButtonDown()
		{
			foreach (KeyCode k in Keys())
				if (Input.GetKeyDown(k))
					return true;
			return false;
		}

		public ControllerPollingInfo PollForFirstKeyDown()
		{
			KeyCode[] all = Keys();
			for (int i = 0; i < all.Length; i++)
			{
				if (Input.GetKeyDown(all[i]))
				{
					ControllerPollingInfo info = new ControllerPollingInfo();
					info.success = true;
					info.controllerType = ControllerType.Keyboard;
					info.controllerId = id;
					info.elementIdentifierId = (int)all[i];
					info.elementIdentifierName = ElementName((int)all[i]);
					info.elementIndex = i;
					info.keyboardKey = all[i];
					return info;
				}
			}
			return new ControllerPollingInfo();
		}

		internal override bool ElementHeld(ActionElementMap elementMap, bool previous)
		{
			return KeyHeld(elementMap.keyCode, previous);
		}

		internal override string ElementName(int elementIdentifierId)
		{
			return ((KeyCode)elementIdentifierId).ToString();
		}
	}

	public sealed class Mouse : ControllerWithAxes
	{
		// element identifiers: axes X, Y and Wheel are 0 to 2, buttons follow from 3
		internal const int FIRST_BUTTON_ID = 3;
		internal const int BUTTON_COUNT = 7;

		internal Mouse()
		{
			name = "Mouse";
			type = ControllerType.Mouse;
		}

		public override int axisCount
		{
			get { return 3; }
		}

		internal static bool ButtonHeld(int button, bool previous)
		{
			if (previous)
				return (Input.GetMouseButton(button) && !Input.GetMouseButtonDown(button)) || Input.GetMouseButtonUp(button);
			return Input.GetMouseButton(button);
		}

		public bool GetButton(int index)
		{
			return Input.GetMouseButton(index);
		}

		public bool GetButtonDown(int index)
		{
			return Input.GetMouseButtonDown(index);
		}

		public bool GetButtonUp(int index)
		{
			return Input.GetMouseButtonUp(index);
		}

		public override bool GetAnyButton()
		{
			for (int i = 0; i < BUTTON_COUNT; i++)
				if (Input.GetMouseButton(i))
					return true;
			return false;
		}

		public override bool GetAnyButtonDown()
		{
			for (int i = 0; i < BUTTON_COUNT; i++)
				if (Input.GetMouseButtonDown(i))
					return true;
			return false;
		}

		public ControllerPollingInfo PollForFirstButtonDown()
		{
			for (int i = 0; i < BUTTON_COUNT; i++)
			{
				if (Input.GetMouseButtonDown(i))
				{
					ControllerPollingInfo info = new ControllerPollingInfo();
					info.success = true;
					info.controllerType = ControllerType.Mouse;
					info.controllerId = id;
					info.elementIdentifierId = FIRST_BUTTON_ID + i;
					info.elementIdentifierName = ElementName(FIRST_BUTTON_ID + i);
					info.elementIndex = i;
					return info;
				}
			}
			return new ControllerPollingInfo();
		}

		internal override bool ElementHeld(ActionElementMap elementMap, bool previous)
		{
			return ButtonHeld(elementMap.elementIdentifierId - FIRST_BUTTON_ID, previous);
		}

		internal override string ElementName(int elementIdentifierId)
		{
			switch (elementIdentifierId)
			{
				case 0: return "Mouse Horizontal";
				case 1: return "Mouse Vertical";
				case 2: return "Mouse Wheel";
				case FIRST_BUTTON_ID: return "Left Mouse Button";
				case FIRST_BUTTON_ID + 1: return "Right Mouse Button";
				case FIRST_BUTTON_ID + 2: return "Mouse Button 3";
				default: return "Mouse Button " + (elementIdentifierId - FIRST_BUTTON_ID + 1);
			}
		}
	}

	// a game pad; none is ever attached in the stand-in, so the lists of them stay empty
	public sealed class Joystick : ControllerWithAxes
	{
		public sealed class Axis
		{
			public float value { get; internal set; }
			public float valuePrev { get; internal set; }
		}

		public sealed class Axis2D
		{
			public Vector2 value { get; internal set; }
		}

		/// <summary>
		/// Both button arrays start empty and nothing here fills them, so every button query on a
		/// joystick gives false, unlike Rewired, where they follow the device.
		/// </summary>
		private bool[] buttons = new bool[0];
		private bool[] buttonsPrev = new bool[0];
		private float[] motors = new float[2];

		public Guid hardwareTypeGuid { get; internal set; }
		public IList<Axis> Axes { get; private set; }
		public IList<Axis2D> Axes2D { get; private set; }

		internal Joystick()
		{
			type = ControllerType.Joystick;
			Axes = new List<Axis>();
			Axes2D = new List<Axis2D>();
		}

		public override int axisCount
		{
			get { return Axes.Count; }
		}

		public bool GetButton(int index)
		{
			return index >= 0 && index < buttons.Length && buttons[index];
		}

		public bool GetButtonPrev(int index)
		{
			return index >= 0 && index < buttonsPrev.Length && buttonsPrev[index];
		}

		public override bool GetAnyButton()
		{
			return Array.IndexOf(buttons, true) >= 0;
		}

		public override bool GetAnyButtonDown()
		{
			for (int i = 0; i < buttons.Length; i++)
				if (buttons[i] && !buttonsPrev[i])
					return true;
			return false;
		}

		public ControllerPollingInfo PollForFirstButtonDown()
		{
			for (int i = 0; i < buttons.Length; i++)
			{
				if (buttons[i] && !buttonsPrev[i])
				{
					ControllerPollingInfo info = new ControllerPollingInfo();
					info.success = true;
					info.controllerType = ControllerType.Joystick;
					info.controllerId = id;
					info.elementIdentifierId = i;
					info.elementIdentifierName = ElementName(i);
					info.elementIndex = i;
					return info;
				}
			}
			return new ControllerPollingInfo();
		}

		/// <summary>
		/// Only stores the level; no device motor is driven, unlike Rewired, which sends it to the
		/// pad.
		/// </summary>
		public void SetVibration(int motorIndex, float motorLevel)
		{
			if (motorIndex >= 0 && motorIndex < motors.Length)
				motors[motorIndex] = Math.Clamp(motorLevel, 0f, 1f);
		}

		public void StopVibration()
		{
			for (int i = 0; i < motors.Length; i++)
				motors[i] = 0f;
		}

		internal override bool ElementHeld(ActionElementMap elementMap, bool previous)
		{
			return previous ? GetButtonPrev(elementMap.elementIdentifierId) : GetButton(elementMap.elementIdentifierId);
		}

		/// <summary>
		/// Names are built from the index alone, unlike Rewired, which gives the hardware's element
		/// names.
		/// </summary>
		internal override string ElementName(int elementIdentifierId)
		{
			return "Button " + elementIdentifierId;
		}
	}

	// a controller whose axis values the game sets itself; axis i drives the action named like it
	public sealed class CustomController : ControllerWithAxes
	{
		private string[] axisNames;
		private float[] axisValues;

		internal CustomController(int sourceId, string[] axisNames)
		{
			id = sourceId;
			name = "Custom Controller " + sourceId;
			type = ControllerType.Custom;
			this.axisNames = axisNames;
			axisValues = new float[axisNames.Length];
		}

		public override int axisCount
		{
			get { return axisValues.Length; }
		}

		public void SetAxisValue(string name, float value)
		{
			int index = Array.IndexOf(axisNames, name);
			if (index >= 0)
				axisValues[index] = value;
		}

		public void ClearAxisValue(int index)
		{
			if (index >= 0 && index < axisValues.Length)
				axisValues[index] = 0f;
		}

		internal float GetAxisValue(string name)
		{
			int index = Array.IndexOf(axisNames, name);
			return index >= 0 ? axisValues[index] : 0f;
		}

		/// <summary>
		/// A custom controller has axes only here, so this and GetAnyButtonDown are always false,
		/// unlike Rewired, whose custom controllers can also have buttons.
		/// </summary>
		public override bool GetAnyButton()
		{
			return false;
		}

		public override bool GetAnyButtonDown()
		{
			return false;
		}
	}
}
