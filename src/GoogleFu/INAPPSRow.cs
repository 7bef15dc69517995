/*
 * Holds one row of in-app purchase data that is built from text values. The constructor stores the
 * identifier and type strings as given and parses the flag and number columns. When one of those
 * doesn't parse, it logs an error and the field keeps its default. GetStringData reads one field
 * back as text by column name, and ToString joins every field into one line.
 */
namespace GoogleFu {
	using System.Collections.Generic;
	using UnityEngine;
	[System.SerializableAttribute()]
	public class INAPPSRow {
		public string _APPLEID;
		public string _BBID;
		public string _WP8ID;
		public string _GOOGLEPLAYID;
		public bool _ACTIVE;
		public bool _CONSUMAMBLE;
		public int _VALUE;
		public string _INAPPTYPE;
		private static System.Collections.Generic.Dictionary<string, int> mu;
		/// <summary>
		/// Every argument arrives as a string. For example, __ACTIVE "true" or "TRUE" sets _ACTIVE
		/// to true, but "yes" logs an error and leaves it false, and __VALUE "abc" leaves _VALUE at
		/// 0.
		/// </summary>
		public INAPPSRow(string __APPLEID, string __BBID, string __WP8ID, string __GOOGLEPLAYID, string __ACTIVE, string __CONSUMAMBLE, string __VALUE, string __INAPPTYPE) {
			this._APPLEID = __APPLEID;
			this._BBID = __BBID;
			this._WP8ID = __WP8ID;
			this._GOOGLEPLAYID = __GOOGLEPLAYID;
			bool __ACTIVEValue;
			if (bool.TryParse(__ACTIVE, out __ACTIVEValue)) {
				this._ACTIVE = __ACTIVEValue;
			}
			else {
				UnityEngine.Debug.LogError(("Failed To Convert ACTIVE string: " 
								+ (__ACTIVE + " to bool")));
			}
			bool __CONSUMAMBLEValue;
			if (bool.TryParse(__CONSUMAMBLE, out __CONSUMAMBLEValue)) {
				this._CONSUMAMBLE = __CONSUMAMBLEValue;
			}
			else {
				UnityEngine.Debug.LogError(("Failed To Convert CONSUMAMBLE string: " 
								+ (__CONSUMAMBLE + " to bool")));
			}
			int __VALUEValue;
			if (int.TryParse(__VALUE, out __VALUEValue)) {
				this._VALUE = __VALUEValue;
			}
			else {
				UnityEngine.Debug.LogError(("Failed To Convert VALUE string: " 
								+ (__VALUE + " to int")));
			}
			this._INAPPTYPE = __INAPPTYPE;
		}
		public string GetStringData(string colID) {
			string value = string.Empty;
			// Upper-casing makes the lookup case-insensitive, so "appleid" matches APPLEID. A name
			// that matches no case returns the empty string, and a null colID throws here.
			string toCapsID = colID.ToUpper();
			switch (toCapsID) {
				case "APPLEID":
					value = _APPLEID.ToString();
				break;
				case "BBID":
					value = _BBID.ToString();
				break;
				case "WP8ID":
					value = _WP8ID.ToString();
				break;
				case "GOOGLEPLAYID":
					value = _GOOGLEPLAYID.ToString();
				break;
				case "ACTIVE":
					value = _ACTIVE.ToString();
				break;
				case "CONSUMAMBLE":
					value = _CONSUMAMBLE.ToString();
				break;
				case "VALUE":
					value = _VALUE.ToString();
				break;
				case "INAPPTYPE":
					value = _INAPPTYPE.ToString();
				break;
			}
			return value;
		}
		/// <summary>
		/// Builds text such as "{APPLEID : x} {BBID : y} ... {INAPPTYPE : z} " with a trailing
		/// space. Booleans print as True or False.
		/// </summary>
		public override string ToString() {
			string value = string.Empty;
			value = (value + ("{APPLEID : " 
						+ (_APPLEID.ToString() + "} ")));
			value = (value + ("{BBID : " 
						+ (_BBID.ToString() + "} ")));
			value = (value + ("{WP8ID : " 
						+ (_WP8ID.ToString() + "} ")));
			value = (value + ("{GOOGLEPLAYID : " 
						+ (_GOOGLEPLAYID.ToString() + "} ")));
			value = (value + ("{ACTIVE : " 
						+ (_ACTIVE.ToString() + "} ")));
			value = (value + ("{CONSUMAMBLE : " 
						+ (_CONSUMAMBLE.ToString() + "} ")));
			value = (value + ("{VALUE : " 
						+ (_VALUE.ToString() + "} ")));
			value = (value + ("{INAPPTYPE : " 
						+ (_INAPPTYPE.ToString() + "} ")));
			return value;
		}
	}
}
