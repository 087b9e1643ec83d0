using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A row of a ScrollUnityPigMenu's scroll view. When the row is selected it tells the menu its
/// index (UpdateSelected) and the menu's SolnoroScrollRect scrolls it into view, keeping
/// selectedHalfHeight above and below its position visible. A child named "Selected" is shown
/// only while SetSelected(true).
/// </summary>
public class UnityPigGameButtonScroll : MonoBehaviour, ISelectHandler
{
	protected ScrollUnityPigMenu menu;
	protected int index;
	protected int selectedHalfHeight;
	protected bool isSelected;

	public void Init(ScrollUnityPigMenu newMenu, int newIndex, int newSelectedHalfHeight)
	{
		menu = newMenu;
		index = newIndex;
		selectedHalfHeight = newSelectedHalfHeight;
	}

	public virtual void SetSelected(bool selected)
	{
		isSelected = selected;
		Transform marker = transform.Find("Selected");
		if (marker != null)
		{
			marker.gameObject.SetActive(selected);
		}
	}

	public void OnSelect(BaseEventData eventData)
	{
		if (menu == null)
		{
			return;
		}
		menu.UpdateSelected(index);
		SolnoroScrollRect scroll = menu.GetScrollRect().GetComponent<SolnoroScrollRect>();
		if (scroll != null)
		{
			scroll.ScrollIntoView(transform as RectTransform, selectedHalfHeight);
		}
	}
}
