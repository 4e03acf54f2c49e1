namespace DataBaseLib
{
    /// <summary>
    /// Numbered implicitly from 1, so reordering members changes every later numeric value.
    /// </summary>
    public enum Language
    {
        RuBigfish = 1, //Default russian language for bigfish
        EnBigfish, //Default english language for bigfish
        RuIos, //Russian language
        EnIos //English language
    }
}
