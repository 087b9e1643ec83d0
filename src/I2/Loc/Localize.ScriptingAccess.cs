/*
 * Static shortcuts for looking up terms; each overload forwards to
 * LocalizationManager.GetTermTranslation and fills omitted arguments with defaults.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

namespace I2.Loc
{
	public static class ScriptLocalization
	{
		/// <summary>
		/// Without FixForRTL, the fix follows LocalizationManager.IsRight2Left; the max line length
		/// defaults to 0 and ignoreNumbers to false.
		/// </summary>
		public static string Get(string Term)
		{return LocalizationManager.GetTermTranslation (Term, LocalizationManager.IsRight2Left, 0, false);}
	
		public static string Get (string Term, bool FixForRTL)
		{return LocalizationManager.GetTermTranslation (Term, FixForRTL, 0, false);}
		
		public static string Get (string Term, bool FixForRTL, int maxLineLengthForRTL)
		{return LocalizationManager.GetTermTranslation (Term, FixForRTL, maxLineLengthForRTL, false);}
		
		public static string Get (string Term, bool FixForRTL, int maxLineLengthForRTL, bool ignoreNumbers)
		{return LocalizationManager.GetTermTranslation (Term, FixForRTL, maxLineLengthForRTL, ignoreNumbers);}
	}
}
