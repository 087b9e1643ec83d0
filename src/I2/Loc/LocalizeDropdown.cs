/*
 * Keeps a Dropdown's options matching a list of terms. It subscribes to the global localize event
 * on Start and rebuilds the options from current translations on start, on enable and on each
 * event.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


namespace I2.Loc
{
	/// <summary>
	/// Localizes the options of a Dropdown (UGUI)
	/// </summary>
	[AddComponentMenu("I2/Localization/Localize Dropdown")]	
	public sealed class LocalizeDropdown : MonoBehaviour
	{
		public List<string> _Terms = new List<string>();
		public void Start()
		{
			LocalizationManager.OnLocalizeEvent += OnLocalize;
			OnLocalize ();
		} 
		
		public void OnDestroy()
		{
			LocalizationManager.OnLocalizeEvent -= OnLocalize;
		} 

		#region Standard Localization
		void OnEnable()
		{
			OnLocalize ();
		}
		
		public void OnLocalize ()
		{ 
			// Does nothing while inactive or while no language is set.
			if (!enabled || !gameObject || !gameObject.activeInHierarchy) return;
			if (string.IsNullOrEmpty(LocalizationManager.CurrentLanguage)) return;
			UpdateLocalization();
		}
		
		public void UpdateLocalization()
		{
			var TextComp = GetComponent<Dropdown>();
			if (TextComp==null) return;
			
			// Options are replaced in term order, so option N is the translation of _Terms[N];
			// RefreshShownValue then updates the caption.
			TextComp.options.Clear();
			foreach (var Term in _Terms)
			{
				string Translation = LocalizationManager.GetTermTranslation(Term);
				TextComp.options.Add( new Dropdown.OptionData(Translation) );
			}

			TextComp.RefreshShownValue();
		}
		#endregion
	}
}
