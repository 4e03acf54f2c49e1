/*
 * Turns a radio button into a toggle that flips its selection on each click and reports the new
 * value.
 */
using System;
using DataBaseLib;
using Utils;
using UnityEngine;
using UnityEngine.Events;

namespace GameLogic
{
	public class CheckboxGui : RadioButtonGui
	{
		private readonly ILocalizer Localizer;

		private Action<bool> OnChangeValue;

		public CheckboxGui(GameObject gameObject, ILocalizer localizer, LocalizedTextType localizedTextType)
			:
			base(gameObject, localizer, localizedTextType)
		{
			this.SetClickAction(new UnityAction(this.OnClick), SoundType.Click1);
		}

		public void SetListener(Action<bool> onChangeValue)
		{
			this.OnChangeValue = onChangeValue;
		}

		private void OnClick()
		{
			var selected = !this.Selected;
			this.SetSelected(selected);
			// Invoked without a null check, so SetListener must be called before the first click.
			OnChangeValue(selected);
		}
	}
}
