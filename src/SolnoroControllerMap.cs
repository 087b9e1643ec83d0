using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Rewired;

/// <summary>
/// The saved control maps of one player, written into and read from the options save. Pad maps
/// are kept per pad hardware type (a list of action to button bindings that the pad remap menu
/// edits alongside the live map) and put onto the player's pads by MapJoystick. The keyboard map is
/// the input library's keyboard binding table itself, which the keyboard remap menu edits.
/// </summary>
public sealed class SolnoroControllerMap
{
	private sealed class Binding
	{
		public int actionId;
		public int elementIdentifierId;
		public string elementIdentifierName;
	}

	private int playerIndex;
	private Dictionary<Guid, List<Binding>> joystickMaps = new Dictionary<Guid, List<Binding>>();

	public SolnoroControllerMap(int newPlayerIndex)
	{
		playerIndex = newPlayerIndex;
	}

	private Rewired.Player GetPlayer()
	{
		return ReInput.players.GetPlayer(playerIndex);
	}

	private static List<ActionElementMap> ButtonMaps(ControllerMap map)
	{
		List<ActionElementMap> found = new List<ActionElementMap>();
		map.GetButtonMapMatches(x => true, found);
		return found;
	}

	/// <summary>
	/// Starts the saved map of a pad type from the live map of the player's pad of that type, the
	/// first time that type is remapped.
	/// </summary>
	public void InitJoystickMap(Guid hardwareTypeGuid)
	{
		if (joystickMaps.ContainsKey(hardwareTypeGuid))
		{
			return;
		}
		List<Binding> bindings = new List<Binding>();
		foreach (Joystick joystick in GetPlayer().controllers.Joysticks)
		{
			if (joystick.hardwareTypeGuid != hardwareTypeGuid)
			{
				continue;
			}
			foreach (ControllerMap map in GetPlayer().controllers.maps.GetMaps(joystick))
			{
				foreach (ActionElementMap m in ButtonMaps(map))
				{
					bindings.Add(new Binding { actionId = m.actionId, elementIdentifierId = m.elementIdentifierId, elementIdentifierName = m.elementIdentifierName });
				}
			}
			break;
		}
		joystickMaps[hardwareTypeGuid] = bindings;
	}

	private List<Binding> GetJoystickMap(Guid hardwareTypeGuid)
	{
		InitJoystickMap(hardwareTypeGuid);
		return joystickMaps[hardwareTypeGuid];
	}

	/// <summary>
	/// Drops every saved binding on that button.
	/// </summary>
	public void RemoveJoystickMap(Guid hardwareTypeGuid, int elementIdentifierId)
	{
		GetJoystickMap(hardwareTypeGuid).RemoveAll(b => b.elementIdentifierId == elementIdentifierId);
	}

	/// <summary>
	/// Moves the action's first saved binding to that button (adds one when it has none).
	/// </summary>
	public void SetJoystickMap(Guid hardwareTypeGuid, int actionId, int elementIdentifierId, string elementIdentifierName)
	{
		Binding binding = GetJoystickMap(hardwareTypeGuid).Find(b => b.actionId == actionId);
		if (binding == null)
		{
			AddJoystickMap(hardwareTypeGuid, actionId, elementIdentifierId, elementIdentifierName);
			return;
		}
		binding.elementIdentifierId = elementIdentifierId;
		binding.elementIdentifierName = elementIdentifierName;
	}

	public void AddJoystickMap(Guid hardwareTypeGuid, int actionId, int elementIdentifierId, string elementIdentifierName)
	{
		GetJoystickMap(hardwareTypeGuid).Add(new Binding { actionId = actionId, elementIdentifierId = elementIdentifierId, elementIdentifierName = elementIdentifierName });
	}

	/// <summary>
	/// After the live pad maps went back to their defaults: the saved map of that type is dropped,
	/// so the pad keeps the defaults.
	/// </summary>
	public void LoadJoysickDefaults(Guid hardwareTypeGuid)
	{
		joystickMaps.Remove(hardwareTypeGuid);
	}

	/// <summary>
	/// Puts the saved maps onto the live button maps of the player's pads whose type has one.
	/// </summary>
	public void MapJoystick()
	{
		foreach (Joystick joystick in GetPlayer().controllers.Joysticks)
		{
			List<Binding> bindings;
			if (!joystickMaps.TryGetValue(joystick.hardwareTypeGuid, out bindings))
			{
				continue;
			}
			foreach (ControllerMap map in GetPlayer().controllers.maps.GetMaps(joystick))
			{
				foreach (ActionElementMap m in ButtonMaps(map))
				{
					map.DeleteElementMap(m.id);
				}
				foreach (Binding b in bindings)
				{
					map.CreateElementMap(b.actionId, Pole.Positive, b.elementIdentifierId, ControllerElementType.Button, AxisRange.Positive, false);
				}
			}
		}
	}

	/// <summary>
	/// One "joystick" element per pad type with one "button" element per binding; actions are
	/// saved by name.
	/// </summary>
	public void SaveJoystickMap(XmlWriter writer)
	{
		foreach (KeyValuePair<Guid, List<Binding>> pair in joystickMaps)
		{
			writer.WriteStartElement("joystick");
			writer.WriteAttributeString("type", pair.Key.ToString());
			foreach (Binding b in pair.Value)
			{
				writer.WriteStartElement("button");
				writer.WriteAttributeString("action", ReInput.mapping.GetAction(b.actionId).name);
				writer.WriteAttributeString("element", b.elementIdentifierId.ToString(CultureInfo.InvariantCulture));
				writer.WriteAttributeString("name", b.elementIdentifierName ?? string.Empty);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}
	}

	/// <summary>
	/// Replaces the saved pad maps with those of the node (none when it is missing) and puts them
	/// onto the player's pads. Bindings of actions the game no longer has are skipped.
	/// </summary>
	public void LoadJoystickMap(XmlNode node)
	{
		joystickMaps.Clear();
		if (node == null)
		{
			return;
		}
		foreach (XmlNode joystickNode in node.SelectNodes("joystick"))
		{
			List<Binding> bindings = new List<Binding>();
			foreach (XmlNode buttonNode in joystickNode.SelectNodes("button"))
			{
				InputAction action = ReInput.mapping.GetAction(buttonNode.Attributes["action"].Value);
				if (action == null)
				{
					continue;
				}
				bindings.Add(new Binding {
					actionId = action.id,
					elementIdentifierId = int.Parse(buttonNode.Attributes["element"].Value, CultureInfo.InvariantCulture),
					elementIdentifierName = buttonNode.Attributes["name"].Value });
			}
			joystickMaps[new Guid(joystickNode.Attributes["type"].Value)] = bindings;
		}
		MapJoystick();
	}

	/// <summary>
	/// One "key" element per binding of the keyboard table: action name, side of the axis and key.
	/// </summary>
	public void SaveKeyboardMap(XmlWriter writer)
	{
		Rewired.Player player = GetPlayer();
		foreach (ControllerMap map in player.controllers.maps.GetMaps(player.controllers.Keyboard))
		{
			foreach (ActionElementMap m in ButtonMaps(map))
			{
				writer.WriteStartElement("key");
				writer.WriteAttributeString("action", ReInput.mapping.GetAction(m.actionId).name);
				writer.WriteAttributeString("pole", m.axisContribution.ToString());
				writer.WriteAttributeString("key", m.keyCode.ToString());
				writer.WriteEndElement();
			}
		}
	}

	/// <summary>
	/// Rebuilds the keyboard table from the node; a missing or empty node leaves the table as it
	/// is, so a save without a keyboard map keeps the defaults.
	/// </summary>
	public void LoadKeyboardMap(XmlNode node)
	{
		if (node == null || node.SelectNodes("key").Count == 0)
		{
			return;
		}
		Rewired.Player player = GetPlayer();
		foreach (ControllerMap map in player.controllers.maps.GetMaps(player.controllers.Keyboard))
		{
			foreach (ActionElementMap m in ButtonMaps(map))
			{
				map.DeleteElementMap(m.id);
			}
			foreach (XmlNode keyNode in node.SelectNodes("key"))
			{
				InputAction action = ReInput.mapping.GetAction(keyNode.Attributes["action"].Value);
				if (action == null)
				{
					continue;
				}
				Pole pole = (Pole)Enum.Parse(typeof(Pole), keyNode.Attributes["pole"].Value);
				UnityEngine.KeyCode key = (UnityEngine.KeyCode)Enum.Parse(typeof(UnityEngine.KeyCode), keyNode.Attributes["key"].Value);
				map.CreateElementMap(action.id, pole, key, ModifierKeyFlags.None);
			}
		}
	}
}
