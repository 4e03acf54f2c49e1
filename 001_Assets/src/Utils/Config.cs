using System.Collections.Generic;
using System.Linq;

namespace Utils
{
	public class Config
	{
		protected readonly Dictionary<string, List<string>> Dictionary = new Dictionary<string, List<string>>();

		public Config()
		{
		}

		public Config(string fileText)
		{
			foreach (var line in fileText.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0))
			{
				var pair = line.Split(new[] { '=' }, 2);
				Dictionary[pair[0].Trim()] = pair[1].Split(',').Select(value => value.Trim()).ToList();
			}
		}
	}
}
