/*
 * Render for DummyFxProcess. It asks to be destroyed as soon as it starts and does nothing else.
 */
namespace GameLogic
{
	public class DummyFxProcessRender : FxProcessRender
	{
		private readonly DummyFxProcess DummyFxProcess;

		public DummyFxProcessRender(DummyFxProcess fxProcess)
			: base(fxProcess)
		{
			DummyFxProcess = fxProcess;
		}

		public override void OnStartProcess()
		{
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
