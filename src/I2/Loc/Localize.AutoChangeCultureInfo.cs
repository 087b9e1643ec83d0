/*
 * On Start, turns on culture-info switching in LocalizationManager.
 */
using UnityEngine;

namespace I2.Loc
{
	public sealed class AutoChangeCultureInfo : MonoBehaviour
	{
		public void Start () { LocalizationManager.EnableChangingCultureInfo (true); }
	}
}
