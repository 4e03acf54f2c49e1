/*
 * Groups the dialog UI: a character panel, the text panel and a frame object named "DialogFrame"
 * that holds a cloud animator. OnUpdate forwards the frame time to the panels. ShowCloud mirrors
 * the frame for the speaker's side and fires its "show" trigger. HidePersAndCloud hides the
 * character, fires "hide" on the cloud and hands back the text panel's hide status, so callers can
 * wait on the text fade.
 */
using UnityEngine;
using Utils;
using DataBaseLib;

namespace GameLogic
{
    public class DialogueController
    {
        public readonly DialogPersPanelGui DialogPersPanelGui;
        public readonly DialogTextPanelGui DialogTextPanelGui;
        public readonly GameObject DialogFrameGameObject;

        public DialogueController(AssetBundleManager assetBundleManager, bool overCanvas)
        {
            // The character panel exists only when overCanvas is true and is null otherwise.
            // OnUpdate checks for null, but HidePersAndCloud and ShowPers call the panel directly,
            // so those two need a controller built with overCanvas true.
            DialogPersPanelGui = overCanvas ? GameLogic.DialogPersPanelGui.Find(assetBundleManager) : null;
            DialogTextPanelGui = GameLogic.DialogTextPanelGui.Find();
            DialogFrameGameObject = RenderHelper.Find("DialogFrame");
        }

        public void OnUpdate(float elapse)
        {
            if (DialogPersPanelGui != null)
                DialogPersPanelGui.OnUpdate(elapse);
            DialogTextPanelGui.OnUpdate(elapse);
        }

        public void ShowCloud(DialogDirectionType dialogDirectionType)
        {
            // The direction is applied by the sign of the frame's scale. Left keeps (1,1,1). Right
            // sets x to -1 and mirrors the cloud horizontally. LeftTop sets y to -1 and flips it
            // vertically. Any other value throws ImpossibleCaseException before the animator is
            // touched.
            switch (dialogDirectionType)
            {
                case DialogDirectionType.Left:
                    DialogFrameGameObject.transform.localScale = new Vector3(1, 1, 1);
                    break;
                case DialogDirectionType.Right:
                    DialogFrameGameObject.transform.localScale = new Vector3(-1, 1, 1);
                    break;
                case DialogDirectionType.LeftTop:
                    DialogFrameGameObject.transform.localScale = new Vector3(1, -1, 1);
                    break;
                default:
                    throw new ImpossibleCaseException();
            }
            AnimatorHelper.GetAnimator(RenderHelper.GetChild(DialogFrameGameObject, "GameObject")).SetTrigger("show");
        }

        public IProcessStatus HidePersAndCloud()
        {
            DialogPersPanelGui.Hide();
            AnimatorHelper.GetAnimator(RenderHelper.GetChild(DialogFrameGameObject, "GameObject")).SetTrigger("hide");
            // Only the text fade is tracked by the returned status; the character hide and the
            // cloud "hide" trigger are not part of it.
            return HideText();
        }

        public IProcessStatus ShowText(string text)
        {
            return DialogTextPanelGui.Show(text);
        }

        public IProcessStatus HideText()
        {
            return DialogTextPanelGui.Hide();
        }

        public void ShowPers(DialogPersType dialogPersType, DialogDirectionType dialogDirectionType)
        {
            DialogPersPanelGui.Show(dialogPersType, dialogDirectionType);
        }
    }
}
