// Stands in for the engine's UnityEngine.MonoBehaviour: script components with coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		/// <summary>
		/// Starts the routine even when the object is inactive, unlike Unity, which refuses with an
		/// error.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(this, routine);
			StandIn.StartRoutine(c);
			return c;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null)
				routine.Stop();
		}

		public void StopCoroutine(IEnumerator routine)
		{
			StandIn.StopRoutines(this, routine);
		}

		public void StopAllCoroutines()
		{
			StandIn.StopRoutines(this, null);
		}
	}
}
