/*
 * Drives the visuals of a dialog: a character and speech cloud placed by direction, then the text.
 * Showing or hiding text and the final hide return an IProcessStatus; the other calls return
 * nothing.
 */
using DataBaseLib;
using Utils;

namespace GameLogic
{
    public interface IDialogFxController
    {
        void ShowPers(DialogPersType dialogPersType, DialogDirectionType dialogDirectionType);

        void StartDialog();

        void ShowDialogCloud(DialogDirectionType dialogDirectionType);

        IProcessStatus ShowDialogText(string text);

        IProcessStatus HideDialogText();

        IProcessStatus HideDialogCloudAndPers();
    }
}
