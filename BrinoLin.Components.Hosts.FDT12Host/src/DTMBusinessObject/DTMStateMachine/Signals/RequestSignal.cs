/*
 * Marks the request half of an asynchronous signal pair and gives typed access to the signal that
 * owns it.
 */
namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals
{
    using BrinoLin.Infrastructure.DesignByContract;

    public class RequestSignal : HostSubSignal
    {
        internal RequestSignal(string signalName, HostSignal parentSignal) : base(signalName, parentSignal)
        {
            // A parent that is not an AsyncHostSignal fails this contract check.
            DbC.Require(this, parentSignal is AsyncHostSignal, "Parent signal should be derived from AsyncHostSignal.");
        }

        public new AsyncHostSignal Parent
        {
            get
            {
                return (base.Parent as AsyncHostSignal);
            }
        }
    }
}
