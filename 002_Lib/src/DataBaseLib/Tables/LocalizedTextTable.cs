/*
 * Holds one localized text record. JSON fills the text type, a per-language text dictionary and
 * two strings, while an XML node sets only RuText and TranslateText after the base fields.
 */
namespace DataBaseLib
{
    using System.Collections.Generic;
    using MiniJSON;

    public class LocalizedTextTable : DataBaseTable, IReader
    {
        private const string RuTextParam = "RuText";
        private const string TranslateTextParam = "TranslateText";

        public LocalizedTextType LocalizedTextType;

        public Dictionary<Language, string> Text;

		public string RuText;

		public string TranslateText;

		public override void DeserializeVirt (Dictionary<string, object> dict)
		{
			Deserialize(dict, ref LocalizedTextType, "LocalizedTextType", MiniJsonHelper.ConvertEnum<LocalizedTextType>(i => (LocalizedTextType)i));
			Deserialize(dict, ref Text, "Text", MiniJsonHelper.ConvertDictionary(MiniJsonHelper.ConvertEnum<Language>(i => (Language)i), MiniJsonHelper.ConvertString));
			Deserialize(dict, ref RuText, RuTextParam, MiniJsonHelper.ConvertString);
			Deserialize(dict, ref TranslateText, TranslateTextParam, MiniJsonHelper.ConvertString);
		}

		/// <summary>
		/// Returns TranslateText as stored and never consults the per-language Text dictionary.
		/// After an XML Read, the result is whatever the TranslateText node held.
		/// </summary>
		public string GetText()
		{
			return TranslateText;
		}

		public void Read(XmlNodeResult xmlNodeResult)
		{
			ReadBase(xmlNodeResult);
			RuText = xmlNodeResult.Get(RuTextParam).ValueString;
            TranslateText = xmlNodeResult.Get(TranslateTextParam).ValueString;
		}
	}
}
