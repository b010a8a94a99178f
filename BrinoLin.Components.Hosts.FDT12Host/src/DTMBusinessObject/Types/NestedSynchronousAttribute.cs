/*
 * Attribute for methods that stores a non-empty array of HostSignal values as the allowed nested
 * calls; the constructor checks the array with DbC before keeping it.
 */
#region Using directives

using System;

using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;

#endregion

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types
{
  [AttributeUsage( AttributeTargets.Method )]
  public sealed class NestedSynchronousAttribute : Attribute
  {
    #region Fields

    private readonly HostSignal[] _AllowedNestedCalls;

    #endregion

    #region Constructor

    public NestedSynchronousAttribute( params HostSignal[] allowedNestedCalls )
    {
      DbC.RequireParameterNotNull( this, allowedNestedCalls );
      DbC.Require( this, allowedNestedCalls.Length > 0, "It should be at least one allowed nested call defined" );
      _AllowedNestedCalls = allowedNestedCalls;
    }

    #endregion

    #region Properties

    public HostSignal[] AllowedNestedCalls
    {
      get
      {
        // The stored array itself is returned, not a copy, so changing an element here changes the
        // attribute's list.
        return _AllowedNestedCalls;
      }
    }

    #endregion
  }
}
