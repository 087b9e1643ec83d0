// Stands in for the engine's UnityEngine.Camera: an orthographic camera that maps screen points to the world and renders nothing.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Color backgroundColor = new Color(0.192156866f, 0.3019608f, 0.474509805f, 0f);
		public float orthographicSize = 5f;
		// viewport part of the screen, 0..1
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		// the stand-in has no tags: the first enabled camera on an active object
		public static Camera main
		{
			get
			{
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
				{
					if (((Camera)o).enabled)
						return (Camera)o;
				}
				return null;
			}
		}

		// screen pixels (origin bottom left) to world; z is the distance in front of the camera
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float pw = rect.width * Screen.width;
			float ph = rect.height * Screen.height;
			float vx = (position.x - rect.x * Screen.width) / pw * 2f - 1f;
			float vy = (position.y - rect.y * Screen.height) / ph * 2f - 1f;
			Vector3 local = new Vector3(vx * orthographicSize * pw / ph, vy * orthographicSize, position.z);
			return transform.position + transform.rotation * local;
		}
	}
}
