// Stands in for the input library's (Rewired) enums and small value types that the game names.
using System;
using UnityEngine;

namespace Rewired
{
	public enum ControllerType
	{
		Keyboard,
		Mouse,
		Joystick,
		Custom
	}

	public enum Pole
	{
		Positive,
		Negative
	}

	[Flags]
	public enum ModifierKeyFlags
	{
		None = 0
	}

	public enum ControllerElementType
	{
		Axis,
		Button
	}

	public enum AxisRange
	{
		Full,
		Positive,
		Negative
	}

	// result of polling a controller for the first element pressed this frame
	public struct ControllerPollingInfo
	{
		public bool success { get; internal set; }
		public ControllerType controllerType { get; internal set; }
		public int controllerId { get; internal set; }
		public int elementIdentifierId { get; internal set; }
		public string elementIdentifierName { get; internal set; }
		public int elementIndex { get; internal set; }
		public KeyCode keyboardKey { get; internal set; }
	}

	public sealed class ControllerStatusChangedEventArgs : EventArgs
	{
		public string name { get; private set; }
		public int controllerId { get; private set; }
		public ControllerType controllerType { get; private set; }

		public ControllerStatusChangedEventArgs(string name, int controllerId, ControllerType controllerType)
		{
			this.name = name;
			this.controllerId = controllerId;
			this.controllerType = controllerType;
		}
	}

	public sealed class InputAction
	{
		public int id { get; private set; }
		public string name { get; private set; }

		internal InputAction(int id, string name)
		{
			this.id = id;
			this.name = name;
		}
	}

	public interface IControllerTemplate
	{
	}

	public interface IControllerTemplateAxis
	{
	}
}

namespace Rewired.UI
{
	// the library's UI helpers; the game only names the namespace
	public interface IMouseInputSource
	{
	}
}
