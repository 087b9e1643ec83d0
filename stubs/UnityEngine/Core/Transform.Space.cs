// Stands in for the engine's UnityEngine.Transform: local and world position, rotation and scale.
using System;

namespace UnityEngine
{
	public partial class Transform
	{
		public Vector3 localPosition = new Vector3(0f, 0f, 0f);
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			// Multiplies scales axis by axis and ignores rotation, unlike Unity, where rotated
			// parents also change lossyScale.
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			return position + rotation * Vector3.Scale(lossyScale, p);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);
		}

		internal void CopyFrom(Transform t)
		{
			localPosition = t.localPosition;
			localRotation = t.localRotation;
			localScale = t.localScale;
			parentTransform = t.parentTransform;
			children = t.children;
			foreach (Transform c in children)
				c.parentTransform = this;
			if (parentTransform != null)
				parentTransform.children[parentTransform.children.IndexOf(t)] = this;
		}

		// reparents, keeping the world position, rotation and scale when asked
		private void KeepWorld(bool worldPositionStays, Action reparent)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			reparent();
			if (!worldPositionStays)
				return;
			position = pos;
			rotation = rot;
			Vector3 ps = parentTransform == null ? new Vector3(1f, 1f, 1f) : parentTransform.lossyScale;
			localScale = new Vector3(ps.x == 0f ? 0f : scale.x / ps.x, ps.y == 0f ? 0f : scale.y / ps.y, ps.z == 0f ? 0f : scale.z / ps.z);
		}
	}
}
