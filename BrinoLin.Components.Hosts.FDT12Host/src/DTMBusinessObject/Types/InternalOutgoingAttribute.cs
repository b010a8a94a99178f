#region Usings
using System;
#endregion

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types
{
    #region Attributes
    #region InternalOutgoingAttribute

    /// <summary>
    /// Marks a method as an internal outgoing method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class InternalOutgoingAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new InternalOutgoingAttribute instance.
        /// </summary>
        public InternalOutgoingAttribute()
        {
        }
    }
    #endregion InternalOutgoingAttribute
    #endregion Attributes
}
