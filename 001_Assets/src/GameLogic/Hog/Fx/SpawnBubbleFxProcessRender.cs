namespace GameLogic
{
	public class SpawnBubbleFxProcessRender : HogFxProcessRender<SpawnBubbleFxProcess>
	{
		public SpawnBubbleFxProcessRender(HogFxManager hogFxManager, SpawnBubbleFxProcess fxProcess) : base(hogFxManager, fxProcess)
		{
		}

		public override void OnStartProcess()
		{
			// The bubble speed is derived from the item's position through
			// HogHelper.GetBubbleSpeed.
			GridManager.GetItem(HogFxProcess.ItemProgress).SpawnBubble(HogHelper.GetBubbleSpeed(HogFxProcess.ItemProgress.Position));
			SetNeedDestroy();
		}

		public override void OnDestroyProcess()
		{
		}
	}
}
