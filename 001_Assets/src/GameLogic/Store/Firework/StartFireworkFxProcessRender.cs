namespace GameLogic
{
	public class StartFireworkFxProcessRender : FxProcessRender
	{
		private readonly IFireworkFxController FireworkFxController;

		public StartFireworkFxProcessRender(IFireworkFxController fireworkFxController, StartFireworkFxProcess fxProcess) : base(fxProcess)
		{
			FireworkFxController = fireworkFxController;
		}

		/// <summary>
		/// Marks itself for destruction at once, so later processes don't wait for the 3-second
		/// show.
		/// </summary>
		public override void OnStartProcess()
		{
			FireworkFxController.StartFirework();
			SetNeedDestroy();
		}

		public override void OnUpdateProcess(float elapse)
		{
		}

		public override void OnDestroyProcess()
		{
		}
	}
}
