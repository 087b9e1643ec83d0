using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Polls the engine's mouse and keys once a frame and hands them to the game's input handler.
/// Positions are in game pixels with y growing upwards from the bottom, as the engine's mouse (the
/// handler and MidGame.GetInputY flip y to the top-down menu and screen y); deltas are in the
/// top-down screen y, as the game cursor and the MoveY axis move.
/// </summary>
public sealed class InputUpdater
{
	private static InputHandler processor;

	private static float x;
	private static float y;
	private static float deltaX;
	private static float deltaY;

	private static readonly KeyCode[] keys = (KeyCode[])Enum.GetValues(typeof(KeyCode));

	public static void setInputProcessor(InputHandler inputProcessor)
	{
		processor = inputProcessor;
		ReadMouse(out x, out y);
	}

	private static float ScaleX
	{
		get { return (float)CalnoLioBase.GameWidth / Screen.width; }
	}

	private static float ScaleY
	{
		get { return (float)CalnoLioBase.GameHeight / Screen.height; }
	}

	private static void ReadMouse(out float mouseX, out float mouseY)
	{
		Vector3 mouse = Input.mousePosition;
		mouseX = mouse.x * ScaleX;
		mouseY = mouse.y * ScaleY;
	}

	public static float getX()
	{
		return x;
	}

	public static float getY()
	{
		return y;
	}

	public static float getDeltaX()
	{
		return deltaX;
	}

	public static float getDeltaY()
	{
		return deltaY;
	}

	public static bool MouseMoved()
	{
		return deltaX != 0f || deltaY != 0f;
	}

	/// <summary>
	/// Moves the pointer to (newX, newY), game pixels as getX/getY; this is no movement of the player's,
	/// so the deltas are left alone.
	/// </summary>
	public static void setCursorPosition(int newX, int newY)
	{
		x = newX;
		y = newY;
		Input.mousePosition = new Vector3(newX / ScaleX, newY / ScaleY, 0f);
	}

	public void Update()
	{
		float newX, newY;
		ReadMouse(out newX, out newY);
		deltaX = newX - x;
		deltaY = y - newY;
		x = newX;
		y = newY;

		if (processor == null)
		{
			return;
		}

		int ix = (int)x;
		int iy = (int)y;
		bool anyHeld = false;
		for (int button = 0; button < 3; button++)
		{
			if (Input.GetMouseButtonDown(button))
			{
				processor.touchDown(ix, iy, 0, button);
			}
			if (Input.GetMouseButtonUp(button))
			{
				processor.touchUp(ix, iy, 0, button);
			}
			anyHeld |= Input.GetMouseButton(button);
		}
		if (MouseMoved())
		{
			if (anyHeld)
			{
				processor.touchDragged(ix, iy, 0);
			}
			else
			{
				processor.mouseMoved(ix, iy);
			}
		}

		// the handler's lists scroll down for a positive amount, the engine's wheel for a negative one
		if (Input.mouseScrollDelta.y != 0f)
		{
			processor.scrolled(-(int)Input.mouseScrollDelta.y, false);
		}

		// a selected engine UI text field takes the typed text itself: its keys are not the game's then
		GameObject selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
		InputField field = selected != null ? selected.GetComponent<InputField>() : null;
		bool typing = field != null && field.isFocused;

		for (int i = 0; i < keys.Length; i++)
		{
			if (keys[i] >= KeyCode.Mouse0 && keys[i] <= KeyCode.Mouse6)
			{
				continue;
			}
			if (typing && (keys[i] == KeyCode.Backspace || (keys[i] >= KeyCode.Space && keys[i] <= KeyCode.Z)))
			{
				continue;
			}
			if (Input.GetKeyDown(keys[i]))
			{
				processor.keyDown(keys[i]);
			}
			if (Input.GetKeyUp(keys[i]))
			{
				processor.keyUp(keys[i]);
			}
		}
		// the text fields take Enter as '\r' (KeyCode.Return), the engine types it as '\n'
		foreach (char c in typing ? string.Empty : Input.inputString)
		{
			processor.keyTyped(c == '\n' ? '\r' : c);
		}
	}
}
