namespace DataBaseLib
{
	using System.Collections.Generic;
	using MiniJSON;

	public class EpisodeTable : DataBaseTable
	{
		private const string ItemGameObjectParam = "ItemGameObject";
		private const string StartDialogParam = "StartDialog";
		private const string FinishDialogParam = "FinishDialog";

		public string ItemGameObject;

		public int StartDialog;

		public int FinishDialog;

		public override void DeserializeVirt(Dictionary<string, object> dict)
		{
			Deserialize(dict, ref ItemGameObject, ItemGameObjectParam, MiniJsonHelper.ConvertString);
			Deserialize(dict, ref StartDialog, StartDialogParam, MiniJsonHelper.ConvertInt);
			Deserialize(dict, ref FinishDialog, FinishDialogParam, MiniJsonHelper.ConvertInt);
		}

		public DialogTable GetStartDialogTable()
		{
			return DataBase.GetDialog(StartDialog);
		}

		public DialogTable GetFinishDialogTable()
		{
			return DataBase.GetDialog(FinishDialog);
		}
	}
}
