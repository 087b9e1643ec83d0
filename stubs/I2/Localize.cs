// Stands in for the localization library's Localize component: puts the translation of its term (with
// parameters filled in) into the UI Text on the same object.
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
	public class Localize : MonoBehaviour
	{
		public string mTerm;

		private string lastTerm;
		private string lastLanguage;

		public void OnEnable()
		{
			OnLocalize(false);
		}

		public void OnLocalize(bool Force)
		{
			if (!enabled || !gameObject || !gameObject.activeInHierarchy)
				return;
			string language = LocalizationManager.CurrentLanguage;
			if (!Force && lastTerm == mTerm && lastLanguage == language)
				return;
			lastTerm = mTerm;
			lastLanguage = language;
			string translation = LocalizationManager.GetTermTranslation(mTerm);
			if (translation == null)
				return;
			LocalizationManager.ApplyLocalizationParams(ref translation, GetComponent<ILocalizationParamsManager>());
			Text text = GetComponent<Text>();
			if (text != null)
				text.text = translation;
		}
	}
}
