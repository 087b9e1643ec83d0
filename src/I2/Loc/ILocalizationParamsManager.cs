/*
 * Contract for returning a string value for a given parameter name.
 */
using UnityEngine;

namespace I2.Loc
{
	public interface ILocalizationParamsManager
	{
		string GetParameterValue( string Param );
	}
}
