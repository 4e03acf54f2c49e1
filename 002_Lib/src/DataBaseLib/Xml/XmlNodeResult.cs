namespace DataBaseLib
{
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;

	public class XmlNodeResult
	{
		private Dictionary<string, List<XmlNodeResult>> ValueListDict;

		public int Id { get; private set; }

		public string Name { get; private set; }

		public string ValueString { get; private set; }

		public Dictionary<string, XmlNodeResult> ValueDict { get; private set; }

		public XmlNodeResult()
		{
		}

		public XmlNodeResult(string value)
		{
			ValueString = value;
		}

		public void SetId(int id)
		{
			Id = id;
		}

		public void SetName(string name)
		{
			Name = name;
		}

		public void SetValue(string value)
		{
			ValueString = value;
		}

		public void Add(string name, int value)
		{
			Add(name, new XmlNodeResult(value.ToString(CultureInfo.InvariantCulture)));
		}

		public void Add(string name, float value)
		{
			Add(name, new XmlNodeResult(value.ToString(CultureInfo.InvariantCulture)));
		}

		public void Add(string name, string value)
		{
			Add(name, new XmlNodeResult(value));
		}

		/// <summary>
		/// The first value under a name is the one Get returns. Every value, the first included,
		/// also goes to that name's list. Adding "a" twice keeps Get("a") on the first value and
		/// gives GetList("a") two items.
		/// </summary>
		public void Add(string name, XmlNodeResult value)
		{
			// Both dictionaries are created together, so ValueListDict is set whenever ValueDict
			// is.
			if (ValueDict == null)
			{
				ValueDict = new Dictionary<string, XmlNodeResult>();
				ValueListDict = new Dictionary<string, List<XmlNodeResult>>();
			}
			if (!ValueDict.ContainsKey(name))
			{
				ValueDict.Add(name, value);
				ValueListDict.Add(name, new List<XmlNodeResult>());
			}
			ValueListDict[name].Add(value);
		}

		public bool Has(string name)
		{
			return ValueDict != null && ValueDict.ContainsKey(name);
		}

		/// <summary>
		/// Throws when the name was never added, or when nothing was added at all; check Has first.
		/// </summary>
		public XmlNodeResult Get(string name)
		{
			return ValueDict[name];
		}

		public IEnumerable<XmlNodeResult> GetList(string name)
		{
			return Has(name) ? ValueListDict[name] : Enumerable.Empty<XmlNodeResult>();
		}

		/// <summary>
		/// Parses with the invariant culture, matching how Add formats numbers.
		/// </summary>
		public int GetValueInt()
		{
			return int.Parse(ValueString, CultureInfo.InvariantCulture);
		}

		public float GetValueFloat()
		{
			return float.Parse(ValueString, CultureInfo.InvariantCulture);
		}
	}
}
