using UnityEngine;
using UnityEngine.EventSystems;

namespace UIWidgets
{
	/// <summary>
	/// Global Select Listener.
	/// </summary>
	public class SelectListener : MonoBehaviour, ISelectHandler, IDeselectHandler
	{
		/// <summary>
		/// Will be called when object selected.
		/// </summary>
		[SerializeField]
		public SelectEvent onSelect = new SelectEvent();

		/// <summary>
		/// Will be called when object deselected.
		/// </summary>
		[SerializeField]
		public SelectEvent onDeselect = new SelectEvent();

		#region ISelectHandler implementation

		/// <summary>
		/// On select event handler.
		/// </summary>
		/// <param name="eventData">Event data.</param>
		public void OnSelect(BaseEventData eventData)
		{
			// Listeners run synchronously and receive the same event data the EventSystem passed
			// in.
			onSelect.Invoke(eventData);
		}

		#endregion

		#region IDeselectHandler implementation

		/// <summary>
		/// On deselect event handler.
		/// </summary>
		/// <param name="eventData">Event data.</param>
		public void OnDeselect(BaseEventData eventData)
		{
			// Runs when selection moves elsewhere; listeners get the event data unchanged.
			onDeselect.Invoke(eventData);
		}

		#endregion
	}
}
