/*
 * Per-object list of named string parameters. Lookups and updates match names exactly, setting an
 * unknown name appends it, and a set can re-run the Localize component on the same GameObject.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace I2.Loc
{
	public sealed class LocalizationParamsManager : MonoBehaviour, ILocalizationParamsManager
	{
		[Serializable]
		public struct ParamValue
		{
			public string Name;
			public string Value;
		}

		[SerializeField]
		public List<ParamValue> _Params = new List<ParamValue> ();


		public string GetParameterValue (string ParamName)
		{
			if (_Params!=null)
				for (int i=0, imax = _Params.Count; i<imax; ++i)
					if (_Params[i].Name==ParamName) return _Params[i].Value;
			return null;
		}

		public void SetParameterValue (string ParamName, string ParamValue, bool localize=true)
		{
			bool found = false;
			for (int i=0, imax = _Params.Count; i<imax; ++i) 
				if (_Params[i].Name==ParamName) 
				{ 
					// ParamValue is a struct, so the element is copied, changed and written back;
					// changing only the copy would leave the list as it was.
					var p = _Params[i];
					p.Value = ParamValue;
					_Params[i] = p;
					found=true;
					break;
				}

			if (!found)
				_Params.Add( new ParamValue{ Name=ParamName, Value=ParamValue} );

			if (localize)
				OnLocalize ();
		}

		public void OnLocalize ()
		{
			var l = GetComponent<Localize>();
			if (l) l.OnLocalize(true);
		}
	}
}
