/*
 * Mutable struct holding a term, its text, language codes and result strings.
 */
namespace I2.Loc
{
	public struct TranslationRequest
	{
		public string Term, Text;
		public string LanguageCode;
		public string[]	TargetLanguagesCode;
		public string[] Results;
	}
}
