/*
 * Shows a tooltip at a real-screen-space position, from a localized text type or a plain string,
 * and hides it.
 */
using DataBaseLib;
using UnityEngine;

namespace GameLogic
{
    public interface IStateMachineShowTooltipPanel
    {
        void ShowTooltipPanel(LocalizedTextType text, XVector2<RealScreenSpace> position);

        void ShowTooltipPanel(string text, XVector2<RealScreenSpace> position);

        void HideTooltipPanel();
    }
}
