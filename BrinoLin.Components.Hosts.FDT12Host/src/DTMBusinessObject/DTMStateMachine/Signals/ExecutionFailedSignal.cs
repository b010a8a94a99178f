namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals
{
    /// <summary>
    /// Secondary signal of a manager signal: its sequence has failed.
    /// The name is the parent's name followed by "Failed"; the signal type is the parent's.
    /// </summary>
    public sealed class ExecutionFailedSignal : HostSubSignal
    {
        internal ExecutionFailedSignal(string signalName, HostSignal parentSignal)
            : base(signalName, parentSignal)
        {
        }
    }
}
