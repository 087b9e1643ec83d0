// Stands in for the input library's (Rewired) UI input module, the event-system component that lets the
// mouse drive the engine's UI; the game only switches its mouse input on and off.
using UnityEngine.EventSystems;

namespace Rewired.Integration.UnityUI
{
	public class RewiredStandaloneInputModule : BaseInputModule
	{
		public bool allowMouseInput = true;
	}
}
