using BrinoLin.Infrastructure.Localization;

namespace BrinoLin.BasicDataTypes
{
    public partial class LocalizedStringValue
    {
        /// <summary>
        /// A text that carries no meta information and no arguments.
        /// </summary>
        public LocalizedStringValue(string ns, string id, string uuid, string defaultText)
            : this(ns, id, uuid, defaultText, null) { }
    }
}
