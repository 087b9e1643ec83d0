using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scrolls the content of the ScrollRect beside it for a ScrollUnityPigMenu: by an amount
/// (scrollButton, for sticks), to keep a selected row in view, and back to the top when the
/// menu's content changes. The offset is the content's anchoredPosition.y, from 0 (top) to the
/// content height less the view height; the view is this object's RectTransform. Reaching the
/// bottom asks the menu for its next page.
/// </summary>
public class SolnoroScrollRect : MonoBehaviour
{
	/// <summary>
	/// Scrolls the view by a signed amount, positive downwards.
	/// </summary>
	public sealed class ScrollButton
	{
		private SolnoroScrollRect owner;

		public ScrollButton(SolnoroScrollRect newOwner)
		{
			owner = newOwner;
		}

		public void Scroll(float amount)
		{
			owner.SetOffset(owner.GetOffset() + amount);
		}
	}

	private ScrollUnityPigMenu menu;
	private ScrollRect scrollRect;
	private ScrollButton scroller;

	public ScrollButton scrollButton
	{
		get
		{
			if (scroller == null)
			{
				scroller = new ScrollButton(this);
			}
			return scroller;
		}
	}

	public void SetMenu(ScrollUnityPigMenu newMenu)
	{
		menu = newMenu;
	}

	private RectTransform Content()
	{
		if (scrollRect == null)
		{
			scrollRect = GetComponent<ScrollRect>();
		}
		return scrollRect.content;
	}

	private float MaxOffset()
	{
		RectTransform view = transform as RectTransform;
		float viewHeight = view != null ? view.sizeDelta.y : 0f;
		return Math.Max(0f, Content().sizeDelta.y - viewHeight);
	}

	private float GetOffset()
	{
		return Content().anchoredPosition.y;
	}

	private void SetOffset(float offset)
	{
		RectTransform content = Content();
		float max = MaxOffset();
		float old = content.anchoredPosition.y;
		offset = Math.Clamp(offset, 0f, max);
		content.anchoredPosition = new Vector2(content.anchoredPosition.x, offset);
		if (offset != old && offset >= max && max > 0f && menu != null)
		{
			menu.NextPage();
		}
	}

	/// <summary>
	/// Called after the content was rebuilt: back to the top, or (paging) the same place as far as
	/// the new height allows.
	/// </summary>
	public void UpdateContent(bool resetPosition)
	{
		SetOffset(resetPosition ? 0f : GetOffset());
	}

	/// <summary>
	/// Rows sit at anchoredPosition.y = -(distance of their centre from the content top).
	/// </summary>
	public void ScrollIntoView(RectTransform row, float halfHeight)
	{
		if (row == null)
		{
			return;
		}
		RectTransform view = transform as RectTransform;
		float viewHeight = view != null ? view.sizeDelta.y : 0f;
		float top = -row.anchoredPosition.y - halfHeight;
		float bottom = -row.anchoredPosition.y + halfHeight;
		float offset = GetOffset();
		if (top < offset)
		{
			offset = top;
		}
		else if (bottom > offset + viewHeight)
		{
			offset = bottom - viewHeight;
		}
		SetOffset(offset);
	}
}
