using UnityEngine.UI;

/// <summary>
/// Base class for menus that use a Scroll View under the Canvas, with a SolnoroScrollRect that calls
/// back into this menu.
/// </summary>
public class ScrollUnityPigMenu : UnityPigMenu
{
	public ScrollUnityPigMenu()
	{
	}

	public ScrollRect GetScrollRect()
	{
		return this.scrollRect;
	}

	public override void LoadContent()
	{
		base.LoadContent();
		// This lookup throws if the prefab lacks Canvas or Scroll View, so the hierarchy names
		// must match exactly.
		this.scrollRect = this.uiObj.transform.Find("Canvas").Find("Scroll View").GetComponent<ScrollRect>();
		this.solnoroScrollRect = this.scrollRect.GetComponent<SolnoroScrollRect>();
		this.solnoroScrollRect.SetMenu(this);
	}

	public virtual void UpdateSelected(int i)
	{
	}

	public virtual void NextPage()
	{
	}

	public virtual void callFunctionCustomLevel(ButtonActioner actioner)
	{
	}

	protected ScrollRect scrollRect;

	protected SolnoroScrollRect solnoroScrollRect;
}
