/*
 * Turns tab-separated text into two parallel lists of per-action resource records. One list holds
 * what each action costs and the other what it gives. Each data row yields one entry in each list,
 * paired by the name in the first column.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace TimeManagerEngine
{
	public class ConfigData
	{
		public ODActionResourcesData costs;
		public ODActionResourcesData gives;
	}

	public class ConfigParser : MonoBehaviour
	{

		public static ConfigData GetConfigData(string input)
		{
			List<string> lines = input.Split('\n').ToList();
			ConfigData config = new ConfigData();
			config.costs = new ODActionResourcesData();
			config.costs.actions_resources = new List<ODActionResources>();
			config.gives = new ODActionResourcesData();
			config.gives.actions_resources = new List<ODActionResources>();

			// Starts at 1, so the first line is always skipped as a header row.
			for (int i = 1; i < lines.Count; i++)
			{
				string line = lines[i];
				List<string> cells = line.Split('\t').ToList();
				// A row with an empty first cell is skipped, such as the empty line left by a
				// trailing newline. Any other row needs at least 14 cells, or indexing throws.
				if (string.IsNullOrEmpty(cells[0]))
				{
					continue;
				}
				// Columns 1–9 are the cost. For example, a row "Chop", then 0 2 0 0 0 3 ... gives
				// worker 2 and wood 3.
				ODActionResources cost = new ODActionResources();
				cost.name = cells[0];
				cost.humorist = getInt(cells[1]);
				cost.worker = getInt(cells[2]);
				cost.wizard = getInt(cells[3]);
				cost.fireman = getInt(cells[4]);
				cost.food = getInt(cells[5]);
				cost.wood = getInt(cells[6]);
				cost.stone = getInt(cells[7]);
				cost.gem = getInt(cells[8]);
				cost.time = getInt(cells[9]);
				config.costs.actions_resources.Add(cost);

				// Columns 10–13 are the yield, reusing the same name. For example, cells[11] = "5"
				// makes gives.wood 5.
				ODActionResources gives = new ODActionResources();
				gives.name = cells[0];
				gives.food = getInt(cells[10]);
				gives.wood = getInt(cells[11]);
				gives.stone = getInt(cells[12]);
				gives.gem = getInt(cells[13]);
				config.gives.actions_resources.Add(gives);
			}
			return config;
		}

		/// <summary>
		/// Empty or null text returns defaultVal. Text that int.TryParse cannot read returns 0
		/// whatever defaultVal is, since TryParse writes 0 on failure.
		/// </summary>
		static int getInt(string str, int defaultVal = 0)
		{
			int intVal = defaultVal;
			if (!string.IsNullOrEmpty(str))
			{
				int.TryParse(str, out intVal);
			}
			return intVal;
		}
	}
}
