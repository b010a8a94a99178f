using System;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Types;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Interfaces.Entry;
using BrinoLin.Components.Hosts.FDT12Host.BaseFilter;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types
{
    #region Declarations
    #region Attributes
    /// <summary>
    /// Defines that a method is an incoming call from the FDT interfaces
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class FDTIncomingAttribute : Attribute
    {
    #region Other Methods
        /// <summary>
        /// Constructor
        /// </summary>
        public FDTIncomingAttribute()
        {
        }
        #endregion
    }

    /// <summary>
    /// Defines that a method is an internal incoming call
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class InternalIncomingAttribute : Attribute
    {
    #region Other Methods
        /// <summary>
        /// Constructor
        /// </summary>
        public InternalIncomingAttribute()
        {
        }
        #endregion
    }
    #endregion
#endregion
}
