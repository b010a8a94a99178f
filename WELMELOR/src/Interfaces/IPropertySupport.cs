namespace WELMELOR.Interfaces
{
    /// <summary>
    /// Marks a PWDO node that offers the properties window (ctrlWPFProperties).
    /// </summary>
    public interface IPropertySupport
    {
    }
}
