/*
 * Holds one row of an achievement table: Apple and Google Play IDs, a description, and a maximum
 * value parsed from text. Any field can be read back as a string by its column name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleFu
{
	[System.Serializable]
	public class AchievementIDRow
	{
		public string _APPLEID;
		public string _GOOGLEPLAY;
		public string _DESC;
		public int _MAXVALUE;

		static private Dictionary<string, int> mo;

		public AchievementIDRow(string __APPLEID,string __GOOGLEPLAY,string __DESC,string __MAXVALUE)
		{
			_APPLEID = __APPLEID;
			_GOOGLEPLAY = __GOOGLEPLAY;
			_DESC = __DESC;
			int __MAXVALUE_out;

			// If the text is not an integer, the error is logged and _MAXVALUE keeps its default
			// of 0.
			if(Int32.TryParse(__MAXVALUE, out __MAXVALUE_out))
			{
				_MAXVALUE = __MAXVALUE_out;
			}
			else
			{
				Debug.LogError("Failed To Convert MAXVALUE string: " + __MAXVALUE + " to int");
			}
		}

		public string GetStringData(string colID)
		{
			string ret = string.Empty;
			
			// Matching ignores case, so "maxValue" becomes "MAXVALUE"; an unknown column name
			// returns the empty string.
			switch (colID.ToUpper())
			{	
			case "APPLEID":
				ret = _APPLEID.ToString();
				break;	
			case "GOOGLEPLAY":
				ret = _GOOGLEPLAY.ToString();
				break;	
			case "DESC":
				ret = _DESC.ToString();
				break;	
			case "MAXVALUE":
				ret = _MAXVALUE.ToString();
				break;	
			}
			
			return ret;
		}
		
		public override string ToString()
		{
			string str = string.Empty;

			str += "{APPLEID : " + _APPLEID.ToString() + "} ";
			str += "{GOOGLEPLAY : " + _GOOGLEPLAY.ToString() + "} ";
			str += "{DESC : " + _DESC.ToString() + "} ";
			str += "{MAXVALUE : " + _MAXVALUE.ToString() + "} ";
			
			return str;
		}
	}
}
