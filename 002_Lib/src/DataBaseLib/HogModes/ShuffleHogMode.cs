namespace DataBaseLib
{
    /// <summary>
    /// Перемешивать предметы, если выбранный набор не удовлетворяет условию по размеру, или удалять их
    /// </summary>
    public enum ShuffleHogMode
    {
        /// <summary>
        /// No is 1 and Shuffle 2, so a zero value matches neither member.
        /// </summary>
        No = 1, 
        Shuffle
    }
}
