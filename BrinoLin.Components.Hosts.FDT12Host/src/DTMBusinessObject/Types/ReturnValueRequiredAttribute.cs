/*
 * Data-free marker attribute that can be applied only to methods.
 */
using System;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ReturnValueRequiredAttribute : Attribute
    {
        public ReturnValueRequiredAttribute() { }
    }
}
