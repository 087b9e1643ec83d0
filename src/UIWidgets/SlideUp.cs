using System.Collections;
using UnityEngine;

namespace UIWidgets
{
	/// <summary>
	/// Slide up.
	/// </summary>
	[RequireComponent (typeof(RectTransform))]
	public class SlideUp : MonoBehaviour {
		/// <summary>
		/// Use UnscaledTime or not.
		/// </summary>
		public bool UnscaledTime;

		/// <summary>
		/// Animation RectTransform.
		/// </summary>
		RectTransform rect;

		/// <summary>
		/// Awake this instance.
		/// </summary>
		protected virtual void Awake()
		{
			rect = transform as RectTransform;
		}

		/// <summary>
		/// Run this instance.
		/// </summary>
		public void Run()
		{
			StartCoroutine(StartAnimation());
		}

		/// <summary>
		/// Starts the animation.
		/// </summary>
		protected virtual IEnumerator StartAnimation()
		{
			yield return StartCoroutine(AnimationCollapse());
			// Deactivate only after the collapse ends; this also triggers OnDisable.
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Releases references.
		/// </summary>
		protected virtual void OnDisable()
		{
			Notify.FreeSlide(rect);
		}

		/// <summary>
		/// Animation of the collapse.
		/// </summary>
		/// <returns>The collapse.</returns>
		protected virtual IEnumerator AnimationCollapse()
		{
			var max_height = rect.rect.height;
			var speed = 200f;
			// Fixed speed of 200 units per second: a 400-high rect collapses in 2 seconds.
			var time = max_height / speed;
			var end_time = GetTime() + time;
			
			while (GetTime() <= end_time)
			{
				// Progress runs from 0 to 1 as time passes; halfway through, height is max_height
				// / 2.
				var height = Mathf.Lerp(max_height, 0, 1f - (end_time - GetTime()) / time);
				rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
				yield return null;
			}
			
			// Restores the full height, so the object reappears at full size when activated again.
			rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, max_height);
		}

		/// <summary>
		/// Gets current time.
		/// </summary>
		/// <returns>The time.</returns>
		protected virtual float GetTime()
		{
			// Unscaled time keeps the animation moving while Time.timeScale is 0.
			return UnscaledTime ? Time.unscaledTime : Time.time;
		}
	}
}
