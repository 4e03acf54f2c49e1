namespace DataBaseLib
{
    /// <summary>
    /// Типы диалога
    /// </summary>
    public enum DialogType
    {
        /// <summary>
        /// None is 0, so an unset or default value means no dialog.
        /// </summary>
        None,
        Intro, //the first dialog is shown before the first level 
        Episode, //the episode dialog is shown after each i-th level
        Final, //the final dialog is shown when the last level is complete
        PlaygroundGreeting //показывать при входе на Игровую площадку
    }
}
