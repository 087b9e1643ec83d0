// Stands in for the engine's UnityEngine.Transform: parent/children hierarchy (positions in Transform.Space.cs).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Transform : Component
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value); }
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentTransform)
				return;
			bool was = gameObject.activeInHierarchy;
			KeepWorld(worldPositionStays, () =>
			{
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = p;
				if (p != null)
					p.children.Add(this);
			});
			bool now = gameObject.activeInHierarchy;
			if (was != now)
				StandIn.ActiveChanged(gameObject, now);
		}

		public Transform GetChild(int index)
		{
			// An index out of range throws the list's ArgumentOutOfRangeException here, while
			// Unity throws its own exception.
			return children[index];
		}

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children)
				{
					if (!c.destroyed && c.name == part)
					{
						next = c;
						break;
					}
				}
				if (next == null)
					return null;
				t = next;
			}
			return t;
		}
	}

	public class RectTransform : Transform
	{
		public enum Axis
		{
			Horizontal,
			Vertical
		}

		public Vector2 sizeDelta;

		// the place of the pivot from the anchor, here the parent's pivot: it places the element in its parent
		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		// pivot at the centre
		public Rect rect
		{
			get { return new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y); }
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			if (axis == Axis.Horizontal)
				sizeDelta.x = size;
			else
				sizeDelta.y = size;
		}
	}
}
