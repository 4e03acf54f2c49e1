namespace DataBaseLib
{
	using System.Collections.Generic;
	using System.Linq;
	using MiniJSON;

	public class DialogTable : DataBaseTable, IReader
	{
		private const string DialogTypeParam = "DialogType";
		private const string PhraseParam = "Phrase";

		public DialogType DialogType;

		public List<DialogPhraseTable> DialogPhraseList = new List<DialogPhraseTable>();

		public override void DeserializeVirt(Dictionary<string, object> dict)
		{
			Deserialize(dict, ref DialogType, DialogTypeParam, MiniJsonHelper.ConvertEnum<DialogType>(i => (DialogType)i));
		}

		public void Read(XmlNodeResult xmlNodeResult)
		{
			ReadBase(xmlNodeResult);
			DialogPhraseList = xmlNodeResult.GetList(PhraseParam).Select(node =>
			{
				var phrase = new DialogPhraseTable();
				phrase.Read(node);
				return phrase;
			}).ToList();
		}
	}
}
