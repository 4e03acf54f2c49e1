/*
 * Wraps a Unity InputField. It reads text with trailing whitespace removed, tracks whether the
 * text changed since a saved snapshot, and supports a delayed text assignment after focusing.
 * SetFocus(string) clears the field and arms a countdown. The owner's per-frame OnUpdate calls
 * then apply the pending text once the countdown runs out. Changed compares the trimmed text
 * against the value saved by ResetChanged.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace GameLogic
{

    public class InputFieldGui : GameObjectGui
    {
        private readonly InputField InputField;

        /// <summary>
        /// Pending text for SetFocus(string); null means nothing is pending.
        /// </summary>
        private string SetText;
        private int SetTextCountdown;

        private string CurrentText;

        public InputFieldGui(GameObject gameObject) : base(gameObject)
        {
            InputField = gameObject.GetComponent<InputField>();
        }

        /// <summary>
        /// Compares against the trimmed text, so typing only trailing spaces does not count as a
        /// change. It is true before the first ResetChanged unless the text is null.
        /// </summary>
        public bool Changed => CurrentText != Text;

        public string Text
        {
            get => GetText();
            set
            {
                InputField.text = value;
                InputField.caretPosition = 100;
            }
        }

        public void SetDefaultText(string text)
        {
            GetChild("Placeholder").GetComponent<Text>().text = text;
        }

        /// <summary>
        /// Applies pending text on the update where the countdown reaches 0. After SetFocus("x")
        /// the countdown goes 3 to 2 to 1 to 0, so "x" appears on the third OnUpdate call.
        /// </summary>
        public void OnUpdate()
        {
            if (SetText != null)
            {
                SetTextCountdown--;
                if (SetTextCountdown == 0)
                {
                    Text = SetText;
                    SetText = null;
                }
            }
        }

        /// <summary>
        /// Scans from the end backward while characters are whitespace. For "ab  " it sets the
        /// start to 3 and then 2, stops at 'b', and removes 2 characters, giving "ab". An
        /// all-whitespace string becomes empty.
        /// </summary>
        private string GetText()
        {
            var value = InputField.text;
            var trailingSpaceStart = -1;

            foreach (var i in Enumerable.Range(0, value.Length))
            {
                var index = value.Length - i - 1;
                if (char.IsWhiteSpace(value[index]))
                {
                    trailingSpaceStart = index;
                }
                else
                {
                    break;
                }
            }
            if (trailingSpaceStart >= 0)
            {
                value = value.Remove(trailingSpaceStart, value.Length - trailingSpaceStart);
            }
            return value;
        }

        public bool IsEmpty()
        {
            return Text.Length == 0 || Text.All(char.IsWhiteSpace);
        }

        public void SetSubmitAction(System.Action onEnterAction)
        {
            // onEndEdit also fires when focus is lost. The Return-key check limits the action to
            // edits ended by pressing Enter in that frame.
            InputField.onEndEdit.AddListener(text =>
            {
                if (Input.GetKeyDown(KeyCode.Return))
                {
                    onEnterAction();
                }
            });
        }

        public void SetFocus()
        {
            InputField.Select();
        }

        /// <summary>
        /// Clears the field now and leaves the requested text for OnUpdate to apply three updates
        /// later, after selection has taken effect.
        /// </summary>
        public void SetFocus(string text)
        {
            SetText = text;

            Text = string.Empty;

            SetTextCountdown = 3;

            InputField.Select();
        }

        public void ResetChanged()
        {
            CurrentText = Text;
        }
    }
}
