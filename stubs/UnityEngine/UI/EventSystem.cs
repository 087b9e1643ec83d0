// Stands in for the engine's UnityEngine.EventSystems: the event system that keeps the selected object and tells it of selection changes.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
	}

	public interface IEventSystemHandler
	{
	}

	public interface ISelectHandler : IEventSystemHandler
	{
		void OnSelect(BaseEventData eventData);
	}

	public interface IDeselectHandler : IEventSystemHandler
	{
		void OnDeselect(BaseEventData eventData);
	}

	public interface IPointerExitHandler : IEventSystemHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}

	public class BaseEventData
	{
		/// <summary>
		/// Drops the event system in this stub; Unity keeps it for the data's selected object and
		/// input module.
		/// </summary>
		public BaseEventData(EventSystem eventSystem)
		{
		}
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}
	}

	public class BaseInputModule : UIBehaviour
	{
	}

	public class EventSystem : UIBehaviour
	{
		private static List<EventSystem> systems = new List<EventSystem>();
		private GameObject selected;
		private bool selecting;

		// the first enabled event system
		public static EventSystem current
		{
			get { return systems.Find(s => s != null); }
		}

		public GameObject currentSelectedGameObject
		{
			get { return selected; }
		}

		public bool alreadySelecting
		{
			get { return selecting; }
		}

		protected virtual void OnEnable()
		{
			systems.Add(this);
		}

		protected virtual void OnDisable()
		{
			systems.Remove(this);
		}

		// tells the old selection it is deselected and the new one it is selected
		public void SetSelectedGameObject(GameObject selectedObject)
		{
			if (selecting)
			{
				Debug.LogError("Attempting to select " + selectedObject + " while already selecting an object.");
				return;
			}
			selecting = true;
			if (selectedObject != selected)
			{
				BaseEventData data = new BaseEventData(this);
				GameObject old = selected;
				if (old != null)
				{
					foreach (IDeselectHandler h in old.GetComponents<IDeselectHandler>())
					{
						if (ShouldSend(h))
							h.OnDeselect(data);
					}
				}
				selected = selectedObject;
				if (selectedObject != null)
				{
					foreach (ISelectHandler h in selectedObject.GetComponents<ISelectHandler>())
					{
						if (ShouldSend(h))
							h.OnSelect(data);
					}
				}
			}
			selecting = false;
		}

		private static bool ShouldSend(object handler)
		{
			return !(handler is Behaviour b) || b.isActiveAndEnabled;
		}
	}
}
