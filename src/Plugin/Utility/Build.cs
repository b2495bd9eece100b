using UnityEngine;
using System.Text.RegularExpressions;

namespace Plugin.Utility {
	public class Build {

		public class VERSION {

			/// <summary>
			/// Android API level from the system name ("Android OS 6.0 / API-23 (...)"), 0 where it names none.
			/// </summary>
			public static int SDK_INT {
				get {
					Match match = Regex.Match (SystemInfo.operatingSystem, @"API-(\d+)");
					return match.Success ? int.Parse (match.Groups[1].Value) : 0;
				}
			}

		}

	}

}
