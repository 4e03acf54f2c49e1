/*
 * Switches the active language, chosen by its id string.
 */
using DataBaseLib;

namespace GameLogic
{
    public interface IStateMachineLocalization
    {
        void SwitchLanguage(string languageId);
    }
}
