namespace DataBaseLib
{
	public class DialogPhraseTable : IReader
	{
		private const string PersParam = "Pers";
		private const string DirectionParam = "Direction";
		private const string TranslateTextParam = "TranslateText";

		public DialogPersType Pers;

		public DialogDirectionType Direction;

		public string TranslateText;

		public void Read(XmlNodeResult xmlNodeResult)
		{
			Pers = (DialogPersType)xmlNodeResult.Get(PersParam).GetValueInt();
			Direction = (DialogDirectionType)xmlNodeResult.Get(DirectionParam).GetValueInt();
			TranslateText = xmlNodeResult.Get(TranslateTextParam).ValueString;
		}
	}
}
