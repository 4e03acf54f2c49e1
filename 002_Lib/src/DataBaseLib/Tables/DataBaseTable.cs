namespace DataBaseLib
{
	using System;
	using System.Collections.Generic;
	using GameLogic;
	using MiniJSON;

	public abstract class DataBaseTable : IDeserializable
	{
		private const string IdParam = "Id";
		private const string NameParam = "Name";

		public int Id;

		public string Name;

		public void Deserialize(Dictionary<string, object> dict)
		{
			Deserialize(dict, ref Id, IdParam, MiniJsonHelper.ConvertInt);
			Deserialize(dict, ref Name, NameParam, MiniJsonHelper.ConvertString);
			DeserializeVirt(dict);
		}

		public virtual void DeserializeVirt(Dictionary<string, object> dict)
		{
		}

		protected void ReadBase(XmlNodeResult xmlNodeResult)
		{
			Id = xmlNodeResult.Id;
			Name = xmlNodeResult.Name;
		}

		protected void WriteBase(ref XmlNodeResult xmlNodeResult)
		{
			xmlNodeResult = new XmlNodeResult();
			xmlNodeResult.SetId(Id);
			xmlNodeResult.SetName(Name);
		}

		protected static void Deserialize<T>(Dictionary<string, object> dict, ref T value, string param, Func<object, T> convert)
		{
			dict.Deserialize(ref value, param, convert);
		}
	}
}
