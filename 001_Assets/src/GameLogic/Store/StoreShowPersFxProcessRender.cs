/*
 * Keeps a DialogShowPersFxProcess render alive for a fixed time. Its start and destroy hooks do
 * nothing, and each update requests destruction once the base Elapsed value exceeds 1.0.
 */
using Utils;

namespace GameLogic {
	public class StoreShowPersFxProcessRender : FxProcessRender {
		private readonly IPuzzleFxController PuzzleFxController;
		private readonly DialogShowPersFxProcess DialogShowPersFxProcess;

		public StoreShowPersFxProcessRender(IPuzzleFxController puzzleFxController, 
			DialogShowPersFxProcess fxProcess) : base(fxProcess) {
			PuzzleFxController = puzzleFxController;
			DialogShowPersFxProcess = fxProcess;
		}

		// --------- [PUBLIC INTERFACE] ----------------------------------------

		public override void OnStartProcess() {

		}

		public override void OnUpdateProcess(float elapse) {
			if (Elapsed > 1.0f) {
				SetNeedDestroy();
			}
		}

		public override void OnDestroyProcess() {

		}
	}
}
