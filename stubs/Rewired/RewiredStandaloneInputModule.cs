// Stands in for the input library's (Rewired) UI input module, the event-system component that lets the
// mouse drive the engine's UI; the game only switches its mouse input on and off. Each frame the selected
// InputField takes the typed text, player 0's move actions step the event system's selection along the
// selected Selectable's navigation (or through an open Dropdown's options) and its submit action clicks
// the selected Button, flips the selected Toggle or opens the selected Dropdown and chooses its option.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Rewired.Integration.UnityUI
{
	public class RewiredStandaloneInputModule : BaseInputModule
	{
		public bool allowMouseInput = true;
		public string horizontalAxis = "MoveX";
		public string verticalAxis = "MoveY";
		public string submitButton = "Confirm";
		private float lastX;
		private float lastY;

		private void Update()
		{
			EventSystem system = EventSystem.current;
			Player player = ReInput.players.GetPlayer(0);
			float x = player.GetAxis(horizontalAxis);
			float y = player.GetAxis(verticalAxis);
			// a move is an axis pushed past half way (a pointer that the game feeds to the axes can hold them below it)
			bool moveX = Math.Abs(x) >= 0.5f && (Math.Abs(lastX) < 0.5f || Math.Sign(x) != Math.Sign(lastX));
			bool moveY = Math.Abs(y) >= 0.5f && (Math.Abs(lastY) < 0.5f || Math.Sign(y) != Math.Sign(lastY));
			lastX = x;
			lastY = y;
			if (system == null || system.GetComponent<RewiredStandaloneInputModule>() != this)
				return;
			Selectable current = Selected(system);
			if (current == null)
				return;
			// the selected field takes what was typed, as the engine's field does on its update event
			InputField field = current as InputField;
			if (field != null && field.isFocused)
				field.TakeTyped(Input.inputString);
			Dropdown drop = current as Dropdown;
			if (moveX || moveY)
			{
				// the stronger axis wins, as one move event has one direction
				bool horizontal = moveX && (!moveY || Math.Abs(x) >= Math.Abs(y));
				if (drop != null && drop.expanded)
				{
					// an open list: up and down step through its options
					if (!horizontal)
						drop.Step(y > 0f ? -1 : 1);
					return;
				}
				Selectable next = horizontal ? Navigate(current, x > 0f ? 1f : -1f, 0f) : Navigate(current, 0f, y > 0f ? 1f : -1f);
				if (next != null)
					next.Select();
			}
			else if (player.GetButtonDown(submitButton) && current.interactable)
			{
				if (current is Button)
					((Button)current).onClick.Invoke();
				else if (current is Toggle)
					((Toggle)current).isOn = !((Toggle)current).isOn;
				else if (drop != null)
					drop.Submit();
			}
		}

		private static Selectable Selected(EventSystem system)
		{
			GameObject selected = system.currentSelectedGameObject;
			if (selected == null || !selected.activeInHierarchy)
				return null;
			foreach (Selectable s in selected.GetComponents<Selectable>())
				if (s.isActiveAndEnabled)
					return s;
			return null;
		}

		// the navigation's target in direction (dx, dy): the explicit link, or the nearest usable Selectable that way
		private static Selectable Navigate(Selectable from, float dx, float dy)
		{
			Navigation nav = from.navigation;
			if (nav.mode == Navigation.Mode.Explicit)
				return dx > 0f ? nav.selectOnRight : dx < 0f ? nav.selectOnLeft : dy > 0f ? nav.selectOnUp : nav.selectOnDown;
			if (nav.mode == Navigation.Mode.None || (nav.mode == Navigation.Mode.Horizontal && dx == 0f) || (nav.mode == Navigation.Mode.Vertical && dy == 0f))
				return null;
			Vector3 origin = from.transform.position;
			Selectable best = null;
			float bestScore = 0f;
			foreach (Selectable s in UnityEngine.Object.FindObjectsOfType<Selectable>())
			{
				if (s == from || !s.isActiveAndEnabled || !s.interactable || s.navigation.mode == Navigation.Mode.None)
					continue;
				Vector3 d = s.transform.position - origin;
				float dot = d.x * dx + d.y * dy;
				if (dot <= 0f)
					continue;
				// favours targets straight ahead and close by
				float score = dot / (d.x * d.x + d.y * d.y);
				if (score > bestScore)
				{
					bestScore = score;
					best = s;
				}
			}
			return best;
		}
	}
}
