/*
 * Gives managers whose state machines keep no named state a common base: CurrentState reports an
 * empty string unless overridden, and argument unpacking defers to ManagerStateMachineBase so both
 * kinds of manager read call identifiers and runtime information from args the same way.
 */
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers
{
  internal abstract class SimpleManagerStateMachineBase : IManagerStateMachine
  {
    public virtual string CurrentState
    {
      get { return string.Empty; }
    }

    public abstract bool SendAndExecute(int signal, params object[] args);

    protected static CallRuntimeInformation GetCallRuntimeInformation(object[] args)
    {
      return ManagerStateMachineBase.GetCallRuntimeInformation(args);
    }

    protected static int GetCallIdentifier(object[] args)
    {
      return ManagerStateMachineBase.GetCallIdentifier(args);
    }
  }
}
