namespace IxmeLix5
{
    /// <summary>
    /// The language forms; WELMELOR names the type (as modlang) but uses none of its values.
    /// </summary>
    public enum enumLanguageForms
    {
    }
}
