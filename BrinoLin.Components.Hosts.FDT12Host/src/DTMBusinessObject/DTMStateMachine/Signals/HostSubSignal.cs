/*
 * Defines a signal derived from a parent signal. Its name is the parent's name followed by the
 * given suffix, and its interface type, argument types and signal type all come from the parent.
 */
namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals
{
    public abstract class HostSubSignal : HostSignal
    {
        private readonly HostSignal _ParentSignal;
        protected HostSubSignal(string signalName, HostSignal parentSignal)
            : base(parentSignal.Name + signalName, parentSignal.GetInterfaceType(), parentSignal.GetMethodArgumentsTypes())
        {
            BrinoLin.Infrastructure.DesignByContract.DbC.RequireParameterNotNull(this, parentSignal);
            _ParentSignal = parentSignal;
        }
        public override HostSignalType GetSignalType()
        {
            // The type is read from the parent on each call and never stored here.
            return _ParentSignal.GetSignalType();
        }
        public HostSignal Parent
        {
            get
            {
                return _ParentSignal;
            }
        }
    }
}
