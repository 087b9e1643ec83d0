using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Routes input to a stack of processors from top (last added) down; the first that reports
/// handling stops the walk.
/// </summary>
public sealed class InputHandler : JamInputProcessor
{

    // The stack that holds all our processors
    private JamInputProcessor defaultObj;
    private List<JamInputProcessor> stack = new List<JamInputProcessor>();


    /// <summary>
    /// The default processor sits at the bottom and is never given focus through giveFocus.
    /// </summary>
    public InputHandler(JamInputProcessor defaultProcessor)
    {
		defaultObj = defaultProcessor;
        stack.Add(defaultProcessor);
    }

    // giveFocus method to give processors input focus
    public void giveFocus(JamInputProcessor processor)
    {
        // Duplicates are ignored so one processor cannot appear twice in the stack.
        if (stack.Contains(processor)) { return; }
        stack.Add(processor);
        processor.setFocus(true);
    }

    // removeFocus method to take input focus away from a processor in the stack
    public void removeFocus(JamInputProcessor processor)
    {
        if (stack.Contains(processor))
        {
            stack.Remove(processor);
            processor.setFocus(false);
        }
    }

    // Method to allow InputProcessors to yield input focus
    public void setFocus(bool hasFocus)
    {
    }

    /// <summary>
    /// Returns true once any processor handles the key; the loop stops at the first true.
    /// </summary>
    public bool keyDown(KeyCode keycode)
    {
        bool wasKeyDown = false;
        // Iterate from top to bottom and return a boolean value if something returns true
        for (int i=stack.Count-1; i>-1 && wasKeyDown==false; i--) {
            JamInputProcessor iP = stack[i];
            wasKeyDown |= iP.getProcessor().keyDown(keycode);
        }
        if(wasKeyDown)
        {
            return true;
        }
        return false;
    }

    public bool keyUp(KeyCode keycode)
    {
        int i = stack.Count-1;
        // Walks down until a processor returns true; the result is true only when one did (i
        // stays above -1), as in keyDown.
        for (; i>-1 && stack[i].getProcessor().keyUp(keycode) == false; i--) {} 
        if(i != -1) { return true; }
        return false;
    }

    public bool keyTyped(char character)
    {
        int i = stack.Count-1;
        for (; i>-1 && stack[i].getProcessor().keyTyped(character) == false; i--) {}
        if(i != -1) { return true; }
        return false;
    }

    public bool touchDown(int screenX, int screenY, int pointer, int button)
    {
        // Flips Y from top-left screen space to bottom-up game space, e.g. screenY 100 becomes 980
        // with height 1080.
        screenY = CalnoLioBase.GameHeight - screenY;

        bool hasFocus = false;
        for (int i = stack.Count - 1; i > -1 && hasFocus == false; i--)
        {
            JamInputProcessor iP = stack[i];
            hasFocus |= iP.getProcessor().touchDown(screenX, screenY, pointer, button);
        }
        return hasFocus;
    }

    public bool touchUp(int screenX, int screenY, int pointer, int button)
    {
        screenY = CalnoLioBase.GameHeight - screenY;

        bool hasFocus = false;
        for (int i = stack.Count - 1; i > -1 && hasFocus == false; i--)
        {
            JamInputProcessor iP = stack[i];
            hasFocus |= iP.getProcessor().touchUp(screenX, screenY, pointer, button);
        }
        return hasFocus;
    }

    public bool touchDragged(int screenX, int screenY, int pointer)
    {
        screenY = CalnoLioBase.GameHeight - screenY;

        bool hasFocus = false;
        for (int i = stack.Count - 1; i > -1 && hasFocus == false; i--)
        {
            JamInputProcessor iP = stack[i];
            hasFocus |= iP.getProcessor().touchDragged(screenX, screenY, pointer);
        }
        return hasFocus;
    }

    public bool mouseMoved(int screenX, int screenY)
    {
        screenY = CalnoLioBase.GameHeight - screenY;

        bool retVal = false;
        int i = stack.Count-1;
        for (; i>-1 && retVal == false; i--) {
            JamInputProcessor iP = stack[i];
            retVal |= iP.getProcessor().mouseMoved(screenX, screenY);
        }
        // Like keyUp, reports true only when a processor handled the move.
        if(retVal) { return true; }
        return false;
    }

    public bool scrolled(int amount, bool keyboardUsed)
    {
        bool hasFocus = false;
        for (int i = stack.Count - 1; i > -1 && hasFocus == false; i--)
        {
            JamInputProcessor iP = stack[i];
            hasFocus |= iP.getProcessor().scrolled(amount, keyboardUsed);
        }
        return hasFocus;
    }

    public JamInputProcessor getProcessor() { return this; }

}
