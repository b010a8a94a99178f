/*
 * Defines the immutable parameter objects that travel with communication-event signals through the
 * state machine. They are grouped first by direction (Outgoing, Incoming), then by event (connect,
 * disconnect, transaction, abort), and finally into a Request and a Response class. Every class
 * derives from SignalParameterBase, and the outgoing requests go through
 * IFdtCommunicationEventsBaseRequest, which stores the DtmChannel they refer to. Each value is
 * passed to a constructor, kept in a readonly field and exposed through a get-only property, so a
 * parameter cannot change once created. Outgoing responses carry no data, while incoming responses
 * report outcomes such as whether a connection was created or released.
 */
using BrinoLin.Services.Extension.Fdt.Topology;
using JetBrains.Annotations;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals
{
    /// <summary>
    /// Static container only; the nested static classes act as namespaces, so a type is named by
    /// its full path, such as IFdtCommunicationEventsDataContainer.Incoming.OnAbort.Response.
    /// </summary>
    public static class IFdtCommunicationEventsDataContainer
    {
        /// <summary>
        /// Parameters of the outgoing direction: each Request names the channel plus the event
        /// details, and each Response class is empty.
        /// </summary>
        public static class Outgoing
        {
            public static class OnConnectResponse
            {
                /// <summary>
                /// Describes a connect result for a channel: the communication reference, whether
                /// the connection was created, the invoke id and the fieldbus frame.
                /// </summary>
                public class Request : IFdtCommunicationEventsBaseRequest
                {
                    private readonly string _communicationReference;
                    private readonly bool _connectionCreated;
                    private readonly string _invokeId;
                    /// <summary>
                    /// Marked CanBeNull, so a connect result may arrive without a frame, and the
                    /// FieldbusFrame getter then returns null.
                    /// </summary>
                    [CanBeNull] private readonly string _FieldbusFrame;

                    public string InvokeId
                    {
                        get { return _invokeId; }
                    }

                    public string FieldbusFrame
                    {
                        get { return _FieldbusFrame; }
                    }

                    public string CommunicationReference
                    {
                        get { return _communicationReference; }
                    }

                    public bool ConnectionCreated
                    {
                        get { return _connectionCreated; }
                    }

                    /// <summary>
                    /// Stores every argument as given, with no checks; the channel is kept by the
                    /// base class, which is how Channel is available to ToString.
                    /// </summary>
                    public Request(DtmChannel channel, string communicationReference, bool connectionCreated, string invokeId, string fieldbusFrame)
                        : base(channel)
                    {
                        _communicationReference = communicationReference;
                        _connectionCreated = connectionCreated;
                        _invokeId = invokeId;
                        _FieldbusFrame = fieldbusFrame;
                    }

                    public override string ToString()
                    {
                        // Concatenation turns a null part into an empty string: with InvokeId "7"
                        // and a null channel and frame, the result is the full type name followed
                        // by ": InvokeId: 7, Channel:  Frame: ".
                        return GetType() + ": InvokeId: " + InvokeId + ", Channel: " + Channel + " Frame: " + FieldbusFrame;
                    }
                }

                /// <summary>
                /// Adds no members, so only SignalParameterBase defines what it holds.
                /// </summary>
                public class Response : SignalParameterBase
                {
                }
            }

            public static class OnDisconnectResponse
            {
                /// <summary>
                /// Same shape as the connect request, with ConnectionReleased in place of
                /// ConnectionCreated.
                /// </summary>
                public class Request : IFdtCommunicationEventsBaseRequest
                {
                    private readonly string _communicationReference;
                    private readonly bool _connectionReleased;
                    private readonly string _invokeId;
                    private readonly string _fieldbusFrame;

                    public string InvokeId
                    {
                        get { return _invokeId; }
                    }

                    public string FieldbusFrame
                    {
                        get { return _fieldbusFrame; }
                    }

                    public string CommunicationReference
                    {
                        get { return _communicationReference; }
                    }

                    public bool ConnectionReleased
                    {
                        get { return _connectionReleased; }
                    }

                    /// <summary>
                    /// Takes its arguments in the same order as the connect request, so the flag is
                    /// the third argument and the invoke id the fourth.
                    /// </summary>
                    public Request(DtmChannel channel, string communicationReference, bool connectionReleased, string invokeId, string fieldbusFrame)
                        : base(channel)
                    {
                        _communicationReference = communicationReference;
                        _connectionReleased = connectionReleased;
                        _invokeId = invokeId;
                        _fieldbusFrame = fieldbusFrame;
                    }

                    public override string ToString()
                    {
                        return GetType() + ": InvokeId: " + InvokeId + ", Channel: " + Channel + " Frame: " + FieldbusFrame;
                    }
                }

                public class Response : SignalParameterBase
                {
                }
            }

            /// <summary>
            /// Carries a base communication reference instead of a communication reference and has
            /// no success flag; only the invoke id, frame and channel identify the transaction.
            /// </summary>
            public static class OnTransactionResponse
            {
                public class Request : IFdtCommunicationEventsBaseRequest
                {
                    private readonly string _baseCommunicationReference;
                    private readonly string _invokeId;
                    private readonly string _fieldbusFrame;

                    public string InvokeId
                    {
                        get { return _invokeId; }
                    }

                    public string FieldbusFrame
                    {
                        get { return _fieldbusFrame; }
                    }

                    public string BaseCommunicationReference
                    {
                        get { return _baseCommunicationReference; }
                    }

                    /// <summary>
                    /// Argument order is channel, base reference, invoke id, frame; unlike the
                    /// connect and disconnect requests, there is no flag between them.
                    /// </summary>
                    public Request(DtmChannel channel, string baseCommunicationReference, string invokeId, string fieldbusFrame)
                        : base(channel)
                    {
                        _baseCommunicationReference = baseCommunicationReference;
                        _invokeId = invokeId;
                        _fieldbusFrame = fieldbusFrame;
                    }

                    public override string ToString()
                    {
                        return GetType() + ": InvokeId: " + InvokeId + ", Channel: " + Channel + " Frame: " + FieldbusFrame;
                    }
                }

                public class Response : SignalParameterBase
                {
                }
            }

            /// <summary>
            /// Holds only the two references and the channel, with no invoke id or frame, and keeps
            /// the inherited ToString.
            /// </summary>
            public static class OnAbort
            {
                public class Request : IFdtCommunicationEventsBaseRequest
                {

                    private readonly string _baseCommunicationReference;
                    private readonly string _communicationReference;

                    public string BaseCommunicationReference
                    {
                        get { return _baseCommunicationReference; }
                    }

                    public string CommunicationReference
                    {
                        get { return _communicationReference; }
                    }

                    public Request(DtmChannel channel, string baseCommunicationReference, string communicationReference)
                        : base(channel)
                    {
                        _baseCommunicationReference = baseCommunicationReference;
                        _communicationReference = communicationReference;
                    }
                }

                public class Response : SignalParameterBase
                {
                }
            }

            /// <summary>
            /// Abstract base shared by the four outgoing request classes; its constructor is
            /// protected, so a channel is attached only through a derived request.
            /// </summary>
            public abstract class IFdtCommunicationEventsBaseRequest : SignalParameterBase
            {
                /// <summary>
                /// Set once in the constructor and read through Channel; a null channel is stored
                /// as is.
                /// </summary>
                private readonly DtmChannel _channel;

                public DtmChannel Channel
                {
                    get { return _channel; }
                }

                protected IFdtCommunicationEventsBaseRequest(DtmChannel channel)
                {
                    _channel = channel;
                }
            }
        }

        /// <summary>
        /// Parameters of the incoming direction: these requests carry no channel, and the responses
        /// report the outcome back.
        /// </summary>
        public static class Incoming
        {
            public static class OnConnectResponse
            {
                /// <summary>
                /// Invoke id and frame of an incoming connect response; the disconnect and
                /// transaction requests below use the same pair.
                /// </summary>
                public class Request : SignalParameterBase
                {
                    private readonly string _invokeId;
                    private readonly string _fieldbusFrame;

                    public string InvokeId
                    {
                        get { return _invokeId; }
                    }

                    public string FieldbusFrame
                    {
                        get { return _fieldbusFrame; }
                    }

                    public Request(string invokeId, string fieldbusFrame)
                    {
                        _invokeId = invokeId;
                        _fieldbusFrame = fieldbusFrame;
                    }

                    public override string ToString()
                    {
                        // Same format as the outgoing requests minus the channel part, e.g. ":
                        // InvokeId: 7, Frame: " after the type name when the frame is null.
                        return GetType() + ": InvokeId: " + InvokeId + ", Frame: " + FieldbusFrame;
                    }
                }

                /// <summary>
                /// Outcome of the connect: whether a connection was created, together with a
                /// communication reference.
                /// </summary>
                public class Response : SignalParameterBase
                {
                    private readonly bool _connectionCreated;
                    private readonly string _communicationReference;

                    public bool ConnectionCreated
                    {
                        get { return _connectionCreated; }
                    }

                    public string CommunicationReference
                    {
                        get { return _communicationReference; }
                    }

                    public Response(bool connectionCreated, string communicationReference)
                    {
                        _connectionCreated = connectionCreated;
                        _communicationReference = communicationReference;
                    }
                }
            }

            public static class OnDisconnectResponse
            {
                public class Request : SignalParameterBase
                {
                    private readonly string _invokeId;
                    private readonly string _fieldbusFrame;

                    public string InvokeId
                    {
                        get { return _invokeId; }
                    }

                    public string FieldbusFrame
                    {
                        get { return _fieldbusFrame; }
                    }

                    public Request(string invokeId, string fieldbusFrame)
                    {
                        _invokeId = invokeId;
                        _fieldbusFrame = fieldbusFrame;
                    }

                    public override string ToString()
                    {
                        return GetType() + ": InvokeId: " + InvokeId + ", Frame: " + FieldbusFrame;
                    }
                }

                /// <summary>
                /// Outcome of the disconnect, mirroring the connect response with
                /// ConnectionReleased as its flag.
                /// </summary>
                public class Response : SignalParameterBase
                {
                    private readonly bool _connectionReleased;
                    private readonly string _communicationReference;

                    public bool ConnectionReleased
                    {
                        get { return _connectionReleased; }
                    }

                    public string CommunicationReference
                    {
                        get { return _communicationReference; }
                    }

                    public Response(bool connectionReleased, string communicationReference)
                    {
                        _connectionReleased = connectionReleased;
                        _communicationReference = communicationReference;
                    }
                }
            }

            public static class OnAbort
            {
                /// <summary>
                /// An incoming abort request carries only the communication reference, with no
                /// invoke id, frame or ToString override.
                /// </summary>
                public class Request : SignalParameterBase
                {
                    private readonly string _communicationReference;

                    public string CommunicationReference
                    {
                        get { return _communicationReference; }
                    }

                    public Request(string communicationReference)
                    {
                        _communicationReference = communicationReference;
                    }
                }

                /// <summary>
                /// Result of the abort, reduced to a single flag passed in the constructor and read
                /// through AbortPrimaryConnection.
                /// </summary>
                public class Response : SignalParameterBase
                {
                    private readonly bool _abortPrimaryConnection;

                    public bool AbortPrimaryConnection
                    {
                        get { return _abortPrimaryConnection; }
                    }

                    public Response(bool abortPrimaryConnection)
                    {
                        _abortPrimaryConnection = abortPrimaryConnection;
                    }
                }
            }

            public static class OnTransactionResponse
            {
                public class Request : SignalParameterBase
                {
                    private readonly string _invokeId;
                    private readonly string _fieldbusFrame;

                    public string InvokeId
                    {
                        get { return _invokeId; }
                    }

                    public string FieldbusFrame
                    {
                        get { return _fieldbusFrame; }
                    }

                    public Request(string invokeId, string fieldbusFrame)
                    {
                        _invokeId = invokeId;
                        _fieldbusFrame = fieldbusFrame;
                    }

                    public override string ToString()
                    {
                        return GetType() + ": InvokeId: " + InvokeId + ", Frame: " + FieldbusFrame;
                    }
                }

                /// <summary>
                /// Unlike the other incoming responses this one is empty, so a transaction response
                /// reports no outcome data.
                /// </summary>
                public class Response : SignalParameterBase
                {
                }
            }
        }
    }
}
