/*
 * Defines the abstract base for signals. Each instance takes a numeric id from a shared static
 * factory when it is built, and it also stores an interface type, a name and the types of its
 * arguments. Subclasses report their kind through GetSignalType, and ToString joins that kind with
 * the interface name and the signal name. Implicit conversions let a signal stand in for its id or
 * its text. CallRuntimeInformation uses the int conversion to reject a signal that is not valid,
 * by checking that it is greater than zero.
 */
using System;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals
{
    public abstract class HostSignal
    {
        #region Static variables

        /// <summary>
        /// One factory serves every HostSignal subclass, so all signals draw their ids from this
        /// single source.
        /// </summary>
        private static readonly RequestIdentifierFactory _IdentifierFactory = new RequestIdentifierFactory();

        #endregion Static variables

        #region Variables

        private readonly int _SignalId;
        private readonly Type _SignalInterface;
        private readonly string _SignalName;
        private readonly Type[] _MethodArgumentsTypes;

        #endregion Variables

        #region Initialization and Termination

        /// <summary>
        /// The name must be non-null and non-empty, and the interface type must be non-null. The
        /// argument types are not checked, so GetMethodArgumentsTypes can later return null.
        /// </summary>
        protected HostSignal(string signalName, Type signalInterface, Type[] methodArgumentsTypes)
        {
            DbC.RequireParameterNotNull(this, signalName);
            DbC.Require(this, signalName != string.Empty, "Value cannot be empty.");
            DbC.RequireParameterNotNull(this, signalInterface);

            // The id is assigned once, here. It is readonly, and the implicit int conversion
            // returns it.
            _SignalId = _IdentifierFactory.Create();
            _SignalInterface = signalInterface;
            _SignalName = signalName;
            _MethodArgumentsTypes = methodArgumentsTypes;
        }

        public abstract HostSignalType GetSignalType();

        #endregion Initialization and Termination

        #region Methods

        /// <summary>
        /// This conversion lets code compare a signal with an int directly, as in the check
        /// dtmStateMachineSignal &gt; 0 in CallRuntimeInformation. A null signal fails the DbC
        /// check instead of yielding a number.
        /// </summary>
        public static implicit operator int(HostSignal signal)
        {
            DbC.RequireParameterNotNull(typeof(HostSignal), signal);

            return signal.SignalId;
        }

        public static implicit operator string(HostSignal signal)
        {
            DbC.RequireParameterNotNull(typeof(HostSignal), signal);

            return signal.ToString();
        }

        /// <summary>
        /// The result depends on the subclass because it calls the abstract GetSignalType. For
        /// example, a signal of kind K on interface IDtm named SetCommunication gives
        /// "K.IDtm.SetCommunication".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}.{1}.{2}", GetSignalType(), _SignalInterface.Name, _SignalName);
        }

        #endregion Methods

        #region Properties

        internal int SignalId
        {
            get
            {
                return _SignalId;
            }
        }

        #endregion Properties

        #region Interface

        public Type GetInterfaceType()
        {
            return _SignalInterface;
        }

        /// <summary>
        /// This returns the stored array itself, not a copy, so a caller that changes its elements
        /// changes them for the signal as well.
        /// </summary>
        public Type[] GetMethodArgumentsTypes()
        {
            return _MethodArgumentsTypes;
        }

        public string Name
        {
            get
            {
                return _SignalName;
            }
        }

        #endregion Interface
    }
}
