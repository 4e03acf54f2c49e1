/*
 * Shows dialogue panels with an OK callback and an optional cancel callback. Also shows message
 * panels of a given size with an optional close callback, and reports whether the state has focus.
 */
using System;

namespace GameLogic
{
    public interface IStateMachineShowDialoguePanel
    {
        void ShowDialoguePanel(string text, Action onOk, Action onCancel);

        void ShowDialoguePanel(string text, Action onOk);

        void ShowMessagePanel(string text, MessagePanelGui.PanelSize size, Action onClose);

        void ShowMessagePanel(string text, MessagePanelGui.PanelSize size);

        bool IsStateFocused();
    }
}
