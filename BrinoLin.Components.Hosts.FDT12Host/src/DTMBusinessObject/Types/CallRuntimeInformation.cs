/*
 * Carries one call through the host: its signal, its argument array, the sender and receiver
 * connectors, call-kind flags read from attributes, a default result, the calls allowed to nest
 * inside it, and any exception. Constructors that take attributes go through initialize, which
 * rejects signals whose id is not positive, turns the attributes into CallAttributes and CallModes
 * flags, and then asserts that the flag combination is consistent. The copy constructors instead
 * copy every field from a source call and run no checks. The static factories build FDT incoming
 * calls and set the execution mode afterwards, because no constructor accepts it. CreateResponse
 * copies a request call, puts in the response signal of the request's parent, and addresses the
 * copy back to the request's sender.
 */
using System;
using BrinoLin.Infrastructure.DesignByContract;
using System.ComponentModel;
using BrinoLin.Infrastructure.AsynchronousExecution;
using System.Runtime.CompilerServices;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Configuration;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Interfaces;
using BrinoLin.Infrastructure.Logging;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types
{
    [Serializable]
    public class CallRuntimeInformation :
        ISyncCallContainer,
        IAsyncCallContainer
    {
        #region Enums

        /// <summary>
        /// Each value is a single bit, so ParseAttributes can OR several together.
        /// CheckCallDeclaration then limits which combinations it accepts.
        /// </summary>
        [FlagsAttribute]
        private enum CallAttributes
        {
            None = 0,
            Asynchronous = 1 << 0,
            Synchronous = 1 << 1,
            NestedSynchronous = 1 << 2,
            FDTIncoming = 1 << 3,
            FDTOutgoing = 1 << 4,
            ReturnValueRequired = 1 << 6,
            InternalIncoming = 1 << 7,
            InternalOutgoing = 1 << 8
        }

        #endregion Enums

        #region Static Methods

        /// <summary>
        /// The default value is always wrapped in an attribute, even when it is null.
        /// ParseAttributes then copies the attribute's Value into _DefaultResult, so a null default
        /// still leaves IsDefaultExecutionResultExists false.
        /// </summary>
        public static CallRuntimeInformation CreateSynchronousIncoming(ExecutionModes executionMode, object defaultReturnValue, RequestSignal dtmStateMachineSignal, params object[] arguments)
        {
            DbC.RequireParameterNotNull(typeof(CallRuntimeInformation), dtmStateMachineSignal);

            return CreateSynchronousIncoming(executionMode, dtmStateMachineSignal, new DefaultReturnValueAttribute(defaultReturnValue), arguments);
        }

        /// <summary>
        /// Passes null in place of a default-value attribute. ParseAttributes skips null entries,
        /// because every "is" test is false for null, so _DefaultResult stays null.
        /// </summary>
        public static CallRuntimeInformation CreateSynchronousIncoming(ExecutionModes executionMode, RequestSignal dtmStateMachineSignal, params object[] arguments)
        {
            DbC.RequireParameterNotNull(typeof(CallRuntimeInformation), dtmStateMachineSignal);
            return CreateSynchronousIncoming(executionMode, dtmStateMachineSignal, null, arguments);
        }

        private static CallRuntimeInformation CreateSynchronousIncoming(ExecutionModes executionMode, RequestSignal dtmStateMachineSignal, DefaultReturnValueAttribute defaultReturnValue, params object[] arguments)
        {
            // FDTIncoming together with Synchronous passes CheckCallDeclaration, because a
            // synchronous call needs at least one incoming or outgoing flag.
            Attribute[] attributes = { new FDTIncomingAttribute(), new SynchronousAttribute(), defaultReturnValue };

            CallRuntimeInformation callRuntimeInformation = new CallRuntimeInformation(null, attributes, dtmStateMachineSignal, arguments);
            // The execution mode is set after construction because no constructor takes it.
            // Without this line it would keep the enum's default value.
            callRuntimeInformation._ExecutionMode = executionMode;

            return callRuntimeInformation;
        }

        public static CallRuntimeInformation CreateAsynchronousIncoming(ExecutionModes executionMode, RequestSignal dtmStateMachineSignal, object defaultReturnValue, AsynchronousCallType callType, bool isReturnValueRequired,
                                                                        params object[] arguments)
        {
            DbC.RequireParameterNotNull(typeof(CallRuntimeInformation), dtmStateMachineSignal);

            // When no return value is required, the array holds a null entry that ParseAttributes
            // ignores. When one is required, ReturnValueRequired is set both in _CallAttributes
            // and in _CallMode.
            Attribute[] attributes = { new FDTIncomingAttribute(), new AsynchronousAttribute(callType), new DefaultReturnValueAttribute(defaultReturnValue), isReturnValueRequired ? new ReturnValueRequiredAttribute() : null };
            CallRuntimeInformation callRuntimeInformation = new CallRuntimeInformation(null, attributes, dtmStateMachineSignal, arguments);
            callRuntimeInformation._ExecutionMode = executionMode;

            return callRuntimeInformation;
        }

        /// <summary>
        /// The nested attribute supplies the list of allowed nested calls that
        /// IsNestedExecutionAllowed later checks against. FDTIncoming satisfies the rule that a
        /// nested call must be incoming.
        /// </summary>
        public static CallRuntimeInformation CreateNestedSynchronousIncoming(ExecutionModes executionMode, RequestSignal dtmStateMachineSignal, object defaultReturnValue, NestedSynchronousAttribute nestedAttribute, params object[] arguments)
        {
            DbC.RequireParameterNotNull(typeof(CallRuntimeInformation), dtmStateMachineSignal);
            DbC.RequireParameterNotNull(typeof(CallRuntimeInformation), nestedAttribute);

            Attribute[] attributes = { new FDTIncomingAttribute(), nestedAttribute, new DefaultReturnValueAttribute(defaultReturnValue) };

            CallRuntimeInformation callRuntimeInformation = new CallRuntimeInformation(null, attributes, dtmStateMachineSignal, arguments);
            callRuntimeInformation._ExecutionMode = executionMode;

            return callRuntimeInformation;
        }

        #endregion Static Methods

        #region Variables

        private CallAttributes _CallAttributes;
        private AsynchronousCallType _AsynchronousCallType;
        private ThreadModes _ThreadMode;
        private object _DefaultResult;
        /// <summary>
        /// initialize sets this to an empty array. Only a NestedSynchronousAttribute replaces it,
        /// and the copy constructors share the source call's array.
        /// </summary>
        private HostSignal[] _AllowedNestedCalls;
        private HostSignal _DTMStateMachineSignal;
        private NestedHandleObject _NestedHandleObject;
        private object[] _DestinationMethodParameters;
        private BrinoLinException _Exception;
        private ISignalConnector _Sender;
        private ISignalConnector _Receiver;
        /// <summary>
        /// Only the static factories assign this, and the copy constructors copy it. Calls built
        /// directly through a constructor keep the default value.
        /// </summary>
        private ExecutionModes _ExecutionMode;
        /// <summary>
        /// Built alongside _CallAttributes, but only for the asynchronous, synchronous,
        /// nested-synchronous and return-value-required cases. The incoming and outgoing flags have
        /// no CallModes counterpart.
        /// </summary>
        private CallModes _CallMode;

        #endregion Variables

        #region Properties

        public NestedHandleObject NestedHandle
        {
            get
            {
                return _NestedHandleObject;
            }
            set
            {
                _NestedHandleObject = value;
            }
        }

        public ISignalConnector Sender
        {
            get
            {
                return _Sender;
            }
        }

        public ISignalConnector Receiver
        {
            get
            {
                return _Receiver;
            }
        }

        public object[] DestinationMethodParameters
        {
            get
            {
                return _DestinationMethodParameters;
            }
        }

        public object DefaultExecutionResult
        {
            get
            {
                return _DefaultResult;
            }
        }

        public HostSignal[] AllowedNestedCalls
        {
            get
            {
                return _AllowedNestedCalls;
            }
        }

        /// <summary>
        /// Taken from GetHashCode, so it identifies the instance only as well as a hash code does
        /// and is not guaranteed to be unique.
        /// </summary>
        public Int32 CallIdentifier
        {
            get { return this.GetHashCode(); }
        }

        /// <summary>
        /// For example, a hash code of 12345 gives "12345: ".
        /// </summary>
        public string FormattedCallIdentifier
        {
            get { return this.GetHashCode() + ": "; }
        }

        public HostSignal DTMStateMachineSignal
        {
            get
            {
                return _DTMStateMachineSignal;
            }
        }

        #endregion Properties

        #region Initialization and Termination

        /// <summary>
        /// Initializes a new instance of the <see cref="CallRuntimeInformation"/> class.
        /// </summary>
        /// <param name="nestedHandleObject">The nested handle object.</param>
        /// <param name="attributes">The attributes.</param>
        /// <param name="dtmStateMachineSignal">The DTM state machine signal.</param>
        /// <param name="destinationMethodParameters">The destination method parameters.</param>
        private void initialize(ISignalConnector sender, ISignalConnector receiver, NestedHandleObject nestedHandleObject, Attribute[] attributes, HostSignal dtmStateMachineSignal, object[] destinationMethodParameters)
        {
            // Uses HostSignal's implicit int conversion, so a null signal fails inside the
            // conversion, and a signal whose id is zero or negative fails this check.
            DbC.Require(this, (dtmStateMachineSignal > 0), "Invalid state machine signal.");

            _Sender = sender;
            _Receiver = receiver;
            _NestedHandleObject = nestedHandleObject;
            _DTMStateMachineSignal = dtmStateMachineSignal;

            // A null argument list becomes an empty array, so DestinationMethodParameters is never
            // null right after initialize.
            if( destinationMethodParameters == null )
                _DestinationMethodParameters = new object[0];
            else
                _DestinationMethodParameters = destinationMethodParameters;

            // The defaults are set before ParseAttributes runs so that the attributes can override
            // them. For example, an AsynchronousAttribute replaces both the thread mode and the
            // asynchronous call type.
            this._ThreadMode = ThreadModes.Default;

            this._CallAttributes = CallAttributes.None;
            this._AsynchronousCallType = AsynchronousCallType.AsynchronousRequest;
            this._AllowedNestedCalls = new HostSignal[0];

            // The check must come after parsing because it reads the flags that parsing sets. If
            // these two lines were swapped, every call would pass with no flags.
            ParseAttributes(attributes);
            CheckCallDeclaration();
            _Exception = null;
        }

        public CallRuntimeInformation(NestedHandleObject nestedHandleObject, Attribute[] attributes, HostSignal dtmStateMachineSignal, object[] destinationMethodParameters)
        {
            initialize( null, null, nestedHandleObject, attributes, dtmStateMachineSignal, destinationMethodParameters );
        }

        public CallRuntimeInformation(ISignalConnector sender, NestedHandleObject nestedHandleObject, Attribute[] attributes, HostSignal dtmStateMachineSignal, object[] destinationMethodParameters)
        {
            initialize(sender, null, nestedHandleObject, attributes, dtmStateMachineSignal, destinationMethodParameters);
        }

        /// <summary>
        /// Because of params, a call given no extra arguments gets an empty array rather than null.
        /// </summary>
        public CallRuntimeInformation(Attribute[] attributes, HostSignal dtmStateMachineSignal, params object[] destinationMethodParameters)
        {
            initialize(null, null, null, attributes, dtmStateMachineSignal, destinationMethodParameters);
        }

        public CallRuntimeInformation(HostSignal dtmStateMachineSignal, params object[] destinationMethodParameters)
        {
            initialize(null, null, null, null, dtmStateMachineSignal, destinationMethodParameters);
        }
        
        internal CallRuntimeInformation(ISignalConnector sender, HostSignal dtmStateMachineSignal, params object[] destinationMethodParameters)
        {
            initialize(sender, null, null, null, dtmStateMachineSignal, destinationMethodParameters);
        }

        public CallRuntimeInformation(HostSignal dtmStateMachineSignal)
        {
            initialize(null, null, null, null, dtmStateMachineSignal, null);
        }



        /// <summary>
        /// Copies the whole state of sourceCall but uses the given signal instead. initialize is
        /// not called, so the new signal is neither checked for a positive id nor checked against
        /// the attributes. The parameter array and the allowed-nested array are shared with the
        /// source, not duplicated.
        /// </summary>
        public CallRuntimeInformation(HostSignal dtmStateMachineSignal, CallRuntimeInformation sourceCall)
        {
            _Sender = sourceCall._Sender;
            _Receiver = sourceCall._Receiver;
            _DTMStateMachineSignal = dtmStateMachineSignal;
            _DestinationMethodParameters = sourceCall.DestinationMethodParameters;

            _AllowedNestedCalls = sourceCall._AllowedNestedCalls;
            _AsynchronousCallType = sourceCall._AsynchronousCallType;
            _ThreadMode = sourceCall._ThreadMode;
            _CallAttributes = sourceCall._CallAttributes;
            _DefaultResult = sourceCall._DefaultResult;
            _NestedHandleObject = sourceCall.NestedHandle;
            _ExecutionMode = sourceCall._ExecutionMode;
            _CallMode = sourceCall._CallMode;

            _Exception = sourceCall._Exception;
        }

        /// <summary>
        /// Same copy as the signal-replacing constructor, but here the sender is replaced and the
        /// signal is kept.
        /// </summary>
        public CallRuntimeInformation(ISignalConnector sender, CallRuntimeInformation sourceCall)
        {
            _Sender = sender;
            _Receiver = sourceCall._Receiver;
            _DTMStateMachineSignal = sourceCall.DTMStateMachineSignal;
            _DestinationMethodParameters = sourceCall.DestinationMethodParameters;

            _AllowedNestedCalls = sourceCall._AllowedNestedCalls;
            _AsynchronousCallType = sourceCall._AsynchronousCallType;
            _ThreadMode = sourceCall._ThreadMode;
            _CallAttributes = sourceCall._CallAttributes;
            _DefaultResult = sourceCall._DefaultResult;
            _NestedHandleObject = sourceCall.NestedHandle;
            _ExecutionMode = sourceCall._ExecutionMode;
            _CallMode = sourceCall._CallMode;

            _Exception = sourceCall._Exception;
        }

        /// <summary>
        /// Full field copy. PrivateCreateResponse uses it and then overwrites the signal,
        /// parameters, exception, receiver and sender.
        /// </summary>
        protected CallRuntimeInformation(CallRuntimeInformation sourceCall)
        {
            _Sender = sourceCall._Sender;
            _Receiver = sourceCall._Receiver;
            _DTMStateMachineSignal = sourceCall.DTMStateMachineSignal;
            _DestinationMethodParameters = sourceCall.DestinationMethodParameters;

            _AllowedNestedCalls = sourceCall.AllowedNestedCalls;
            _AsynchronousCallType = sourceCall._AsynchronousCallType;
            _ThreadMode = sourceCall._ThreadMode;
            _CallAttributes = sourceCall._CallAttributes;
            _DefaultResult = sourceCall._DefaultResult;
            _NestedHandleObject = sourceCall.NestedHandle;
            _ExecutionMode = sourceCall._ExecutionMode;
            _CallMode = sourceCall._CallMode;

            _Exception = sourceCall._Exception;
        }
        #endregion Initialization and Termination

        #region Methods

        #region Public

        /// <summary>
        /// Each argument is shown through its own ToString, or as "&lt;null&gt;". For example,
        /// arguments {5, null} render as "...DestinationMethodParameters[5, &lt;null&gt;])".
        /// </summary>
        public override string ToString()
        {
            string[] paramTypes;

            // A null array is still possible here, because PrivateCreateResponse stores whatever
            // array it receives, and a caller can pass null explicitly.
            if( _DestinationMethodParameters != null )
            {
                paramTypes = new string[_DestinationMethodParameters.Length];

                for( int i = 0; i < paramTypes.Length; i++ )
                {
                    if (_DestinationMethodParameters[i] != null)
                    {
                        paramTypes[i] = _DestinationMethodParameters[i].ToString();
                    }
                    else
                    {
                        paramTypes[i] = "<null>";
                    }
                }
            }
            else
            {
                paramTypes = new string[0];
            }

            return "CallRuntimeInformation(DTMStateMachineSignal(" + _DTMStateMachineSignal + "), DestinationMethodParameters[" + String.Join( ", ", paramTypes ) + "])";
        }

        /// <summary>
        /// Each of these tests reads one bit that ParseAttributes set, so they reflect the
        /// attributes given at construction or copied from a source call.
        /// </summary>
        public bool IsAsynchronous()
        {
            return ((_CallAttributes & CallAttributes.Asynchronous) != 0) ? true : false;
        }

        public bool IsSynchronous()
        {
            return ((_CallAttributes & CallAttributes.Synchronous) != 0) ? true : false;
        }

        public bool IsNestedSynchronous()
        {
            return ((_CallAttributes & CallAttributes.NestedSynchronous) != 0) ? true : false;
        }

        public bool IsInternalIncoming()
        {
            return ((_CallAttributes & CallAttributes.InternalIncoming) != 0) ? true : false;
        }

        public bool IsInternalOutgoing()
        {
            return ((_CallAttributes & CallAttributes.InternalOutgoing) != 0) ? true : false;
        }

        public bool IsFDTIncoming()
        {
            return ((_CallAttributes & CallAttributes.FDTIncoming) != 0) ? true : false;
        }

        public bool IsFDTOutgoing()
        {
            return ((_CallAttributes & CallAttributes.FDTOutgoing) != 0) ? true : false;
        }

        public bool IsReturnValueRequired()
        {
            return ((_CallAttributes & CallAttributes.ReturnValueRequired) != 0) ? true : false;
        }

        /// <summary>
        /// A default of null counts as no default.
        /// </summary>
        public bool IsDefaultExecutionResultExists()
        {
            return (_DefaultResult != null);
        }

        /// <summary>
        /// For a synchronous or nested call this assert fails. If the call passes and no
        /// AsynchronousAttribute was given, the value is still the AsynchronousRequest default set
        /// in initialize.
        /// </summary>
        public AsynchronousCallType GetAsynchronousCallType()
        {
            DbC.Assert(this, ((this.IsAsynchronous() || this.IsFDTOutgoing()) || this.IsInternalOutgoing()), "The call makes sens only for asynchronous functions");
            return _AsynchronousCallType;
        }

        /// <summary>
        /// Returns _ThreadMode, which an AsynchronousAttribute or a SynchronousAttribute sets.
        /// Otherwise it stays ThreadModes.Default.
        /// </summary>
        public ThreadModes GetAsynchronousExecutionMode()
        {
            DbC.Assert(this, ((this.IsAsynchronous() || this.IsFDTOutgoing()) || this.IsInternalOutgoing()), "The call makes sens only for asynchronous functions");
            return _ThreadMode;
        }

        /// <summary>
        /// True only when all of these hold: this call is nested-synchronous and incoming, the
        /// nested call is synchronous or asynchronous, and the Parent of the nested call's signal
        /// is the very same instance as an entry in _AllowedNestedCalls. With an empty allowed list
        /// the loop never runs, so the result is false. The cast to RequestSignal takes place
        /// inside the loop.
        /// </summary>
        public bool IsNestedExecutionAllowed(CallRuntimeInformation nestedCall)
        {
            bool nestedCallAllowed = false;

            if( IsNestedSynchronous() )
            {
                if( IsFDTIncoming() || IsInternalIncoming() )
                {
                    if( nestedCall.IsSynchronous() || nestedCall.IsAsynchronous() )
                    {
                        foreach( HostSignal allowedNestedCall in _AllowedNestedCalls )
                        {
                            RequestSignal nestedCallSignal = (RequestSignal) nestedCall.DTMStateMachineSignal;

                            // The casts to object force a reference comparison and bypass
                            // HostSignal's implicit conversions, so an entry matches only if it is
                            // the same instance as the parent.
                            if( (object)allowedNestedCall == (object)nestedCallSignal.Parent )
                            {
                                nestedCallAllowed = true;
                                break;
                            }
                        }
                    }
                }
            }

            return nestedCallAllowed;
        }

        /// <summary>
        /// The exception goes into the response, so the response's IsSuccess depends on it.
        /// </summary>
        public CallRuntimeInformation CreateResponse(BrinoLinException exception, params object[] destinationParams)
        {
            return PrivateCreateResponse(null, exception, destinationParams);
        }

        public CallRuntimeInformation CreateResponse(params object[] destinationParams)
        {
            return PrivateCreateResponse(null, null, destinationParams);
        }

        public void SetSignal(HostSignal signal)
        {
            DbC.RequireParameterNotNull(this, signal);
            _DTMStateMachineSignal = signal;
        }

        /// <summary>
        /// Replaces all existing arguments with a one-element array that holds the AsyncResult.
        /// </summary>
        public void SetParams(AsyncResult args)
        {
            this._DestinationMethodParameters = new object[] { args };
        }

        /// <summary>
        /// With no exception the call counts as successful. An exception object can also report
        /// success through its own IsSuccess.
        /// </summary>
        public bool IsSuccess()
        {
            if (_Exception != null)
                return _Exception.IsSuccess();

            return true;
        }

        public BrinoLinException Exception
        {
            get
            {
                return _Exception;
            }
            set
            {
                _Exception = value;
            }
        }

        #endregion Public

        /// <summary>
        /// Null arrays and null entries are ignored. When the same kind of attribute appears more
        /// than once, the last one wins for the thread mode, the asynchronous call type and the
        /// allowed nested calls, while the flags simply accumulate.
        /// </summary>
        private void ParseAttributes(Attribute[] attributes)
        {
            if (attributes != null)
            {
                foreach (Attribute attribute in attributes)
                {
                    if (attribute is AsynchronousAttribute)
                    {
                        AsynchronousAttribute asyncAttribute = attribute as AsynchronousAttribute;

                        this._CallAttributes |= CallAttributes.Asynchronous;
                        this._AsynchronousCallType = asyncAttribute.AsynchronousCallType;
                        this._ThreadMode = asyncAttribute.ThreadMode;

                        // _CallMode begins at its field default because initialize never resets
                        // it. It is only ever ORed here.
                        _CallMode |= CallModes.Asynchronous;
                    }
                    else if (attribute is SynchronousAttribute)
                    {
                        _CallAttributes |= CallAttributes.Synchronous;
                        _CallMode |= CallModes.Synchronous;

                        SynchronousAttribute syncAttribute = attribute as SynchronousAttribute;
                        _ThreadMode = syncAttribute.ThreadMode;
                    }
                    else if (attribute is NestedSynchronousAttribute)
                    {
                        _CallAttributes |= CallAttributes.NestedSynchronous;

                        NestedSynchronousAttribute nestedAttribute = attribute as NestedSynchronousAttribute;

                        _AllowedNestedCalls = nestedAttribute.AllowedNestedCalls;
                        _CallMode |= CallModes.NestedSynchronous;
                    }
                    else if (attribute is InternalIncomingAttribute)
                    {
                        _CallAttributes |= CallAttributes.InternalIncoming;
                    }
                    else if (attribute is InternalOutgoingAttribute)
                    {
                        _CallAttributes |= CallAttributes.InternalOutgoing;
                    }
                    else if (attribute is FDTIncomingAttribute)
                    {
                        _CallAttributes |= CallAttributes.FDTIncoming;
                    }
                    else if (attribute is FDTOutgoingAttribute)
                    {
                        _CallAttributes |= CallAttributes.FDTOutgoing;
                    }
                    else if (attribute is DefaultReturnValueAttribute)
                    {
                        DefaultReturnValueAttribute defaultReturnValueAttribute = attribute as DefaultReturnValueAttribute;
                        _DefaultResult = defaultReturnValueAttribute.Value;
                    }
                    else if (attribute is ReturnValueRequiredAttribute)
                    {
                        this._CallAttributes |= CallAttributes.ReturnValueRequired;
                        _CallMode |= CallModes.ReturnValueRequired;
                    }
                }
            }
        }

        /// <summary>
        /// Checks the call declaration.
        /// Validates that asynchronous function' attributes are consistent.
        /// Validates the required and additional attributes are present for asynchronous, synchronous and nested calls.
        /// Nested synchronous function must be declared as internal incoming or FDT incoming.
        /// </summary>
        private void CheckCallDeclaration()
        {
            // For example, Asynchronous with only InternalOutgoing passes. NestedSynchronous with
            // only FDTOutgoing fails the last assert, because a nested call must be FDT incoming
            // or internal incoming.
            bool validAttributes;

            if( IsAsynchronous() )
            {
                validAttributes = !( IsSynchronous() || IsNestedSynchronous() );
                DbC.Assert(this, validAttributes, DTMStateMachineSignal + ": Invalid attributes combination found!");

                validAttributes = (IsFDTIncoming() || IsFDTOutgoing() || IsInternalIncoming() || IsInternalOutgoing());
                DbC.Assert(this, validAttributes, DTMStateMachineSignal + ": FDTOutgoing or FDTIncoming or Internal attribute is missed!");
            }

            if( IsSynchronous() )
            {
                validAttributes = !( IsAsynchronous() || IsNestedSynchronous() );
                DbC.Assert(this, validAttributes, DTMStateMachineSignal + ": Invalid attributes combination found!");

                validAttributes = (IsFDTIncoming() || IsFDTOutgoing() || IsInternalIncoming() || IsInternalOutgoing());
                DbC.Assert(this, validAttributes, DTMStateMachineSignal + ": FDTOutgoing or FDTIncoming or Internal attribute is missed!");
            }

            if( IsNestedSynchronous() )
            {
                validAttributes = !( IsSynchronous() || IsAsynchronous() );
                DbC.Assert(this, validAttributes, DTMStateMachineSignal + ": Invalid attributes combination found!");

                validAttributes = (IsFDTIncoming() || IsInternalIncoming());
                DbC.Assert(this, validAttributes, DTMStateMachineSignal + ": Outgoing or FDTIncoming attribute is missed!");
            }
        }

        /// <summary>
        /// The response signal is found through the request signal's Parent, from which its
        /// Response is taken. The new call's receiver is this call's sender, so the response goes
        /// back to where the request came from. Its sender is the sender argument, and both shown
        /// callers pass null.
        /// </summary>
        private CallRuntimeInformation PrivateCreateResponse(ISignalConnector sender, BrinoLinException exception, params object[] destinationParams)
        {
            DbC.Assert(this, DTMStateMachineSignal is RequestSignal, "Wrong signal type, expected request but got: " + DTMStateMachineSignal);

            CallRuntimeInformation newCall = new CallRuntimeInformation(this);

            RequestSignal requestSignal = DTMStateMachineSignal as RequestSignal;
            AsyncHostSignal parentRequestSignal = requestSignal.Parent;
            ResponseSignal responseSignal = parentRequestSignal.Response;

            newCall._DTMStateMachineSignal = responseSignal;

            // A NullReturnValue marker in the first position becomes a one-element array that
            // holds null, and any later arguments are dropped. For example, {NullReturnValue, 3}
            // becomes {null}.
            if (destinationParams != null && destinationParams.Length > 0 && destinationParams[0] is DefaultReturnValues.NullReturnValue)
            {
                newCall._DestinationMethodParameters = new object[1];
            }
            else
            {
                // The array is stored as given, with no copy and no null replacement, unlike the
                // normalization in initialize.
                newCall._DestinationMethodParameters = destinationParams;
            }

            newCall._Exception = exception;
            newCall._Receiver = this._Sender;
            newCall._Sender = sender;

            return newCall;
        }

        #endregion Methods

        #region ISyncCallContainer Members

        ExecutionModes ISyncCallContainer.ExecutionMode
        {
            get { return _ExecutionMode; }
        }

        /// <summary>
        /// A container that is not a CallRuntimeInformation is never allowed to nest.
        /// </summary>
        bool ISyncCallContainer.IsNestedExecutionAllowed(ICallContainer nestedCall)
        {
            Boolean ret = false;
            
            if(nestedCall as CallRuntimeInformation != null)
            {
                ret = IsNestedExecutionAllowed(nestedCall as CallRuntimeInformation);

            }

            return ret;
        }

        #endregion

        #region IAsyncCallContainer Members

        /// <summary>
        /// Forwards to the public CreateResponse with no exception, so the interface's response
        /// always reports success from this side.
        /// </summary>
        IAsyncCallContainer IAsyncCallContainer.CreateResponse(params object[] responseParameters)
        {
            return CreateResponse(responseParameters);
        }

        ThreadModes IAsyncCallContainer.ThreadMode
        {
            get { return this._ThreadMode; }
        }

        object[] IAsyncCallContainer.AsyncCallParameter
        {
            get { return _DestinationMethodParameters; }
        }

        #endregion

        #region ICallContainer Members

        object ICallContainer.DefaultValue
        {
            get { return _DefaultResult; }
        }

        CallModes ICallContainer.CallMode
        {
            get { return _CallMode; }
        }

        #endregion
    }
}
