/*
 * Instantiates a yes/no dialog prefab and wraps its caption and two tooltip buttons. Both buttons
 * are hooked to private handlers that first hide the panel and then call the callbacks stored by
 * SetListener. Callers create it with Create, then set the text and the listener. OnUpdate
 * forwards each frame's time to both buttons.
 */
using System;
using DataBaseLib;
using Utils;
using UnityEngine;
using UnityEngine.Events;

namespace GameLogic
{
	public class DialoguePanelGui : WindowPanelGui
	{
		private readonly GameObjectGui MainPanel;
		private readonly TooltipAnimButtonGui OkButton;
		private readonly TooltipAnimButtonGui CancelButton;
		private readonly TextGui Caption;

		private Action OnOk;
		private Action OnCancel;

		private DialoguePanelGui(IStateMachineShowTooltipPanel stateMachine, GameObject gameObject)
			:
			base(gameObject)
		{
			this.MainPanel = new GameObjectGui(this.GetChild(TransformName.MainPanel));
			this.OkButton = new TooltipAnimButtonGui(LocalizedTextType.TooltipDialogYes, stateMachine, this.MainPanel.GetChild(TransformName.OkButton));
			this.CancelButton = new TooltipAnimButtonGui(LocalizedTextType.TooltipDialogNo, stateMachine, this.MainPanel.GetChild(TransformName.CancelButton));
			this.Caption = new TextGui(this.MainPanel.GetChild(TransformName.Caption));

			this.OkButton.SetClickAction(new UnityAction(this.OnOkClick), SoundType.Click1);
			this.CancelButton.SetClickAction(new UnityAction(this.OnCancelClick), SoundType.Click1);

			this.SetVisible(true);
			// A zero-elapse update pushes the panel and button state once without advancing any
			// animation time.
			this.OnUpdate(0f);
		}

		public void SetText(string text)
		{
			this.Caption.SetText(text);
		}

		public void SetListener(Action onOk, Action onCancel)
		{
			this.OnOk = onOk;
			this.OnCancel = onCancel;
		}

		private void OnOkClick()
		{
			this.SetVisible(false);
			// Called without a null check, so an OK callback has to be set before the button can
			// be clicked; the cancel callback may be left null.
			this.OnOk();
		}

		private void OnCancelClick()
		{
			this.SetVisible(false);
			if (this.OnCancel != null)
			{
				this.OnCancel();
			}
		}

		public static DialoguePanelGui Create(IStateMachineShowTooltipPanel stateMachine, GameObject canvas)
		{
			var gameObject = RenderHelper.CreateGameObject(Packages.DialoguePanelPref.Path);
			var dialoguePanelGui = new DialoguePanelGui(stateMachine, gameObject);
			dialoguePanelGui.SetParent(canvas);
			return dialoguePanelGui;
		}

		public override void OnUpdate(float elapse)
		{
			base.OnUpdate(elapse);
			this.OkButton.OnUpdate(elapse);
			this.CancelButton.OnUpdate(elapse);
		}
	}
}
