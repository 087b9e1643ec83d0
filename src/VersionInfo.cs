using UnityEngine;

namespace BrimeVo.Version
{
	/// <summary>
	/// Version asset loaded from the main bundle; fullVersion is shown on the start and front menus.
	/// </summary>
	public sealed class VersionInfo : ScriptableObject
	{
		public string fullVersion = "0.0.0";
	}
}
