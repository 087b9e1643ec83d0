/*
 * Two UI components that set LocalizationManager.CurrentLanguage. A button applies a fixed
 * language name, and a dropdown is filled with all languages and applies the text of the chosen
 * option.
 */
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
	[AddComponentMenu("I2/Localization/SetLanguage Button")]	
	public sealed class SetLanguage : MonoBehaviour
	{
		public string _Language;
		
		void OnClick()	{ ApplyLanguage(); }
		
		public void ApplyLanguage()
		{
			if (LocalizationManager.HasLanguage (_Language, true, true, true))
				LocalizationManager.CurrentLanguage = _Language;
		}
	}


	[AddComponentMenu("I2/Localization/SetLanguage Dropdown")]	
	public sealed class SetLanguageDropdown : MonoBehaviour
	{
		void OnEnable()
		{
			var drop = GetComponent<Dropdown>();
			if (drop==null) return;
			
			var currLang = LocalizationManager.CurrentLanguage;
			if(LocalizationManager.Sources.Count == 0){
				LocalizationManager.UpdateSources();
			}
			var langs = LocalizationManager.GetAllLanguages(true);
			
			drop.ClearOptions();
			drop.AddOptions( langs );
			drop.value = langs.IndexOf( currLang );
			
			// Removing the listener before adding it keeps a single registration when OnEnable
			// runs more than once.
			drop.onValueChanged.RemoveListener (OnValueChanged);
			drop.onValueChanged.AddListener (	OnValueChanged);
		}

		void OnValueChanged(int index)
		{
			var drop = GetComponent<Dropdown>();

			// A negative index is treated as the first option and written back to the dropdown.
			if (index<0) { index=0; drop.value=index;}
			LocalizationManager.CurrentLanguage = drop.options[index].text;
		}
	}
}
