namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals
{
    /// <summary>
    /// Secondary signal of a manager signal: its sequence has finished successfully.
    /// The name is the parent's name followed by "Succeeded"; the signal type is the parent's.
    /// </summary>
    public sealed class ExecutionSucceededSignal : HostSubSignal
    {
        internal ExecutionSucceededSignal(string signalName, HostSignal parentSignal)
            : base(signalName, parentSignal)
        {
        }
    }
}
