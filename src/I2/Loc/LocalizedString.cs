/*
 * A serializable term that becomes its translated text whenever it is used as a string, and a
 * component that registers itself as a global parameter source while enabled.
 */
using UnityEngine;

namespace I2.Loc
{
	[System.Serializable]
	public struct LocalizedString
	{
		public string mTerm;
		public bool mRTL_IgnoreArabicFix;
		public int mRTL_MaxLineLength;
		public bool mRTL_ConvertNumbers;
		
		public static implicit operator string( LocalizedString s ){ return s.ToString(); }
		public static implicit operator LocalizedString( string term ){ return new LocalizedString{ mTerm = term }; }
		
		public override string ToString()
		{
			// The stored flags are inverted on the way in: RTL fixing is on unless
			// mRTL_IgnoreArabicFix is set, and the last argument is true unless
			// mRTL_ConvertNumbers is set.
			string s = LocalizationManager.GetTermTranslation( mTerm, !mRTL_IgnoreArabicFix, mRTL_MaxLineLength, !mRTL_ConvertNumbers);
			LocalizationManager.ApplyLocalizationParams( ref s, null);
			
			return s;
		}

	}
	
	
	public class RegisterGlobalParameters : MonoBehaviour, ILocalizationParamsManager
	{
		public virtual void OnEnable()
		{
			// The Contains check prevents a second registration, and LocalizeAll runs only when
			// the component is actually added.
			if (!LocalizationManager.ParamManagers.Contains(this))
			{
				LocalizationManager.ParamManagers.Add (this);
				LocalizationManager.LocalizeAll(true);
			}
		}
		
		public virtual void OnDisable()
		{
			LocalizationManager.ParamManagers.Remove(this);
		}

		public virtual string GetParameterValue (string ParamName) { return null; }
	}
}
