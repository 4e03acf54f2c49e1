/*
 * Spins a loading icon while the platform controller waits for authentication. On success it moves
 * the state machine to the splash screen; on failure it shows a message panel whose button quits
 * the application.
 */
namespace GameLogic {
	public class AuthState : State {
		private readonly GameObjectGui Back;
		private readonly GameObjectGui LoadingIcon;
		private readonly VkPlatformController VkPlatformController;
		/// <summary>
		/// Cleared once an outcome is handled, so OnUpdate stops spinning the icon and does not
		/// open a second panel.
		/// </summary>
		private bool Wait = true;
		private float Angle;

		public AuthState(StateMachineData stateMachineData, IStateMachine stateMachine) : base(stateMachineData, stateMachine) {
			VkPlatformController = StateMachineData.PlatformController as VkPlatformController;
			Back = new GameObjectGui(RenderHelper.Find("Back"));
			LoadingIcon = new GameObjectGui(Back.GetChild("LoadingIcon"));
		}

		public override void OnUpdate(float elapse) {
			if(Wait) {
				// Adds 100 per unit of elapse, e.g. 0.5 adds 50, and passes the negative angle to
				// SetRotation.
				Angle += elapse * 100;
				LoadingIcon.SetRotation(-Angle);
				if(!VkPlatformController.WaitForAuth()) {
					if(VkPlatformController.IsAuthOk()) {
						Wait = false;
						StateMachine.SetSplashScreenState();
					}
					// The error and not-paid branches run only after the asset bundle manager is
					// inited. Until then Wait stays true and the check repeats on the next update.
					if(VkPlatformController.IsAuthError() && StateMachineData.AssetBundleManager.Inited) {
						Wait = false;
						StateMachineData.InitData();
						LoadingIcon.SetActive(false);
						StateMachine.ShowMessagePanel(
							StateMachineData.GetLocalizedText(DataBaseLib.LocalizedTextType.MessagePanelVkError),
							MessagePanelGui.PanelSize.Small,
							() => UnityEngine.Application.Quit()
						);
					}
					if(VkPlatformController.IsAuthNotPaid() && StateMachineData.AssetBundleManager.Inited) {
						Wait = false;
						StateMachineData.InitData();
						LoadingIcon.SetActive(false);
						var text = StateMachineData.GetLocalizedText(DataBaseLib.LocalizedTextType.MessagePanelVkPurchaseError);
						text = text.Replace("[br]", "\n");
						text = text.Replace("{id}", VkPlatformController.UserId.ToString());
						StateMachine.ShowMessagePanel(
							text,
							MessagePanelGui.PanelSize.Small,
							() => UnityEngine.Application.Quit()
						);
					}
				}
			}
		}

		public override MusicType GetMusicType() { return MusicType.None; }
	}
}
