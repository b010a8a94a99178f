using System;

namespace PrireLin.Infrastructure.Helper
{
    /// <summary>
    /// Base class for enum list attributes that are applied on a specific enum value.
    /// </summary>
    public abstract class EnumEntryAttributeBase : Attribute
    {
    }
}
