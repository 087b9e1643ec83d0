// Stands in for the input library's editor-made input data (Rewired.Data): the game's actions and the
// one keyboard/mouse binding table that Player.GetButton*/GetAxis read and the remap menus change.
using System;
using UnityEngine;

namespace Rewired.Data
{
	public static class UserData
	{
		// action ids are the positions in this list
		public static readonly string[] actions = {
			"MoveX", "MoveY", "AimX", "AimY",
			"DpadUp", "DpadDown", "DpadLeft", "DpadRight",
			"Confirm", "Backup", "Back", "Pause", "Start",
			"Boost", "Slow", "Barf", "Zoom",
			"Pearls", "DisguiseLeft", "DisguiseRight", "Remove",
			"DebugLeft", "DebugRight"
		};

		// default keyboard bindings: action, axis side, key
		public static readonly (string action, Pole pole, KeyCode key)[] keyboardDefaults = {
			("MoveX", Pole.Positive, KeyCode.RightArrow), ("MoveX", Pole.Positive, KeyCode.D),
			("MoveX", Pole.Negative, KeyCode.LeftArrow), ("MoveX", Pole.Negative, KeyCode.A),
			("MoveY", Pole.Positive, KeyCode.UpArrow), ("MoveY", Pole.Positive, KeyCode.W),
			("MoveY", Pole.Negative, KeyCode.DownArrow), ("MoveY", Pole.Negative, KeyCode.S),
			("AimX", Pole.Positive, KeyCode.RightArrow), ("AimX", Pole.Positive, KeyCode.D),
			("AimX", Pole.Negative, KeyCode.LeftArrow), ("AimX", Pole.Negative, KeyCode.A),
			("AimY", Pole.Positive, KeyCode.UpArrow), ("AimY", Pole.Positive, KeyCode.W),
			("AimY", Pole.Negative, KeyCode.DownArrow), ("AimY", Pole.Negative, KeyCode.S),
			("DpadUp", Pole.Positive, KeyCode.UpArrow), ("DpadUp", Pole.Positive, KeyCode.W),
			("DpadDown", Pole.Positive, KeyCode.DownArrow), ("DpadDown", Pole.Positive, KeyCode.S),
			("DpadLeft", Pole.Positive, KeyCode.LeftArrow), ("DpadLeft", Pole.Positive, KeyCode.A),
			("DpadRight", Pole.Positive, KeyCode.RightArrow), ("DpadRight", Pole.Positive, KeyCode.D),
			("Confirm", Pole.Positive, KeyCode.Return), ("Confirm", Pole.Positive, KeyCode.KeypadEnter),
			("Backup", Pole.Positive, KeyCode.Escape), ("Backup", Pole.Positive, KeyCode.Backspace),
			("Back", Pole.Positive, KeyCode.Escape), ("Back", Pole.Positive, KeyCode.Backspace),
			("Pause", Pole.Positive, KeyCode.Escape), ("Pause", Pole.Positive, KeyCode.P),
			("Start", Pole.Positive, KeyCode.Return),
			("Boost", Pole.Positive, KeyCode.Space),
			("Slow", Pole.Positive, KeyCode.LeftShift),
			("Barf", Pole.Positive, KeyCode.X),
			("Zoom", Pole.Positive, KeyCode.Z),
			("Pearls", Pole.Positive, KeyCode.M),
			("DisguiseLeft", Pole.Positive, KeyCode.Q),
			("DisguiseRight", Pole.Positive, KeyCode.E),
			("Remove", Pole.Positive, KeyCode.Delete),
			("DebugLeft", Pole.Positive, KeyCode.F9),
			("DebugRight", Pole.Positive, KeyCode.F10)
		};

		// default mouse bindings: action, button index (0 left, 1 right, 2 middle)
		public static readonly (string action, int button)[] mouseDefaults = {
			("Boost", 0),
			("Slow", 1),
			("Barf", 2)
		};

		// axes of custom controller 0, which the game fills from the pointer; each drives the action of the same name
		public static readonly string[] customControllerAxes = { "MoveX", "MoveY", "AimX", "AimY" };

		public static int GetActionId(string name)
		{
			return Array.IndexOf(actions, name);
		}
	}
}
