// Stand-in for the I2 Localization plug-in (I2.Loc): a Localize component naming a term, and the
// terms' texts per language, filled by the host.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
	public class Localize : MonoBehaviour
	{
		public string Term = string.Empty;
	}

	public static class ScriptLocalization
	{
		/// <summary>(host)</summary>
		public static string CurrentLanguage = "English";

		/// <summary>(host) Each language's table of term to text.</summary>
		public static Dictionary<string, Dictionary<string, string>> Languages = new Dictionary<string, Dictionary<string, string>>();

		public static string Get(string term)
		{
			Dictionary<string, string> table;
			string text;
			if (Languages.TryGetValue(CurrentLanguage, out table) && table.TryGetValue(term, out text)) return text;
			return term;
		}
	}
}
