using System;

namespace PrireLin.Infrastructure.Helper
{
    /// <summary>
    /// Attaches a free text to an enum entry (e.g. the file extensions of a file format).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class EnumEntryTagAttribute : EnumEntryAttributeBase
    {
        public EnumEntryTagAttribute(string tagString)
            => TagString = tagString;

        public readonly string TagString;
    }
}
