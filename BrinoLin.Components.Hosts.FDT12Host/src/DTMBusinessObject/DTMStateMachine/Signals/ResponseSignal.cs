/*
 * Marks a sub-signal as the response half of an asynchronous host call. The constructor requires
 * its parent to be an AsyncHostSignal, which is why Parent can be exposed as that type.
 */
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals
{
    public class ResponseSignal : HostSubSignal
    {
        #region internal constructors

        internal ResponseSignal(string signalName, HostSignal parentSignal)
            : base(signalName, parentSignal)
        {
            DbC.Require(this, parentSignal is AsyncHostSignal, "Parent signal should be derived from AsyncHostSignal.");
        }

        #endregion        

        public AsyncHostSignal Parent { get { return base.Parent as AsyncHostSignal; } }
    }
}
