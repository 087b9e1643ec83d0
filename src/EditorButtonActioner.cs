/// <summary>
/// Button action whose activate toggles the button it is attached to and reports true. setButton
/// also keeps an EditorButtonBase-typed reference when the button is one, and the constructor
/// stores two given indexes.
/// </summary>
public sealed class EditorButtonActioner : ButtonActioner
{
    public int functionIndex;

    public int passThroughIndex;

    public EditorButtonBase editButton;

    public EditorButtonActioner(int _function, int _passThrough)
    {
        this.functionIndex = _function;
        this.passThroughIndex = _passThrough;
    }
    
    public override void setButton(ButtonBase newButton)
    {
        this.parentButton = newButton;
        if (this.parentButton is EditorButtonBase)
        {
            this.editButton = (EditorButtonBase)this.parentButton;
        }
    }

    public override bool activate()
    {
        this.parentButton.ToggleThis();
        return true;
    }
}
