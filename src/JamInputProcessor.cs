using System;
using UnityEngine;

/// <summary>
/// Callers must null-check the result of getProcessor before sending input to it.
/// </summary>
public interface JamInputProcessor
{
    //
    // Summary:
    //     attempt to convert this to a workable processor by returning the input if it
    //     is workable, or the rawInput if the rawInput is workable. If this is incapable
    //     of being converted, return null.
    JamInputProcessor getProcessor();
    bool keyDown(KeyCode keycode);
    bool keyTyped(Char character);
    bool keyUp(KeyCode keycode);
    bool mouseMoved(int screenX, int screenY);
    bool scrolled(int amount, bool keyboardUsed);
    bool touchDown(int screenX, int screenY, int pointer, int button);
    bool touchDragged(int screenX, int screenY, int pointer);
    bool touchUp(int screenX, int screenY, int pointer, int button);
    /// <summary>
    /// Returns nothing, unlike the input handlers, which each return a bool.
    /// </summary>
    void setFocus(bool hasFocus);
  
}
