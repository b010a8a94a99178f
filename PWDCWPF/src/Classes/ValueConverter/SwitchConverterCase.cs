using System.Windows.Markup;

namespace PWDCWPF.Classes.ValueConverter
{
    /// <summary>
    /// One case of SwitchConverter/SwitchToEnumConverter: a value equal to When (compared as text,
    /// case-insensitive) converts to Then.
    /// </summary>
    [ContentProperty("Then")]
    public class SwitchConverterCase
    {
        public string When { get; set; } = "";

        public object Then { get; set; }
    }
}
