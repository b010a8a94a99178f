/*
 * Attribute carrying one default return value object, set at construction in a public readonly
 * field.
 */
using System;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types
{
    public sealed class DefaultReturnValueAttribute : Attribute
    {
        public readonly object Value;
        public DefaultReturnValueAttribute(object defaultReturnValue) { this.Value = defaultReturnValue; }
    }
}
