namespace GameLogic
{
	public class AssetBundleLoadingState : State
	{
		private readonly TextGui LoadingText;

		public AssetBundleLoadingState(StateMachineData stateMachineData, StateMachine stateMachine)
			: base(stateMachineData, stateMachine)
		{
			LoadingText = new TextGui(RenderHelper.Find("LoadingText"));
		}

		/// <summary>
		/// Shows progress text until the bundles finish loading, then initializes data and switches
		/// to the main menu.
		/// </summary>
		public override void OnUpdate(float elapse)
		{
			var assetBundleManager = StateMachineData.AssetBundleManager;
			if (assetBundleManager.InProcess)
			{
				LoadingText.SetText(assetBundleManager.GetProcessText());
				return;
			}
			// InitData needs the loaded bundles, so it runs only once InProcess has cleared.
			StateMachineData.InitData();
			GameplayHelper.SetMainMenuState(StateMachine);
		}

		public override MusicType GetMusicType()
		{
			return MusicType.None;
		}
	}
}
