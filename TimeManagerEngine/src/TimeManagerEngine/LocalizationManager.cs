using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
	/// <summary>
	/// The string table under Resources "Localization": a header row, then id TAB text rows.
	/// </summary>
	public static class LocalizationManager
	{
		private static Dictionary<string, string> strings;

		/// <summary>
		/// An id that is not in the table comes back as itself.
		/// </summary>
		public static string GetLocalizedString(string id)
		{
			if (strings == null)
			{
				strings = new Dictionary<string, string>();
				string[] lines = Resources.Load<TextAsset>("Localization").text.Split('\n');
				for (int i = 1; i < lines.Length; i++)
				{
					string[] cells = lines[i].TrimEnd('\r').Split('\t');
					if (cells.Length > 1)
					{
						strings[cells[0]] = cells[1];
					}
				}
			}

			string text;
			return strings.TryGetValue(id, out text) ? text : id;
		}
	}
}
