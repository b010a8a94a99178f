/*
 * Defines immutable parameter objects, all derived from SignalParameterBase, that carry the
 * arguments and results of communication calls. A static Incoming group and a static Outgoing
 * group each hold five operations: connect, disconnect, transaction, abort and supported
 * protocols. Each operation pairs a Request type holding the call's arguments with a Response type
 * holding its result. Incoming requests also record the DtmChannel the call concerns, while
 * outgoing requests do not. Every value is set once by a constructor, stored without any check,
 * and exposed through get-only properties backed by readonly fields.
 */
using BrinoLin.Services.Extension.Fdt.Topology;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals
{
    /// <summary>
    /// Static, so it is never instantiated. It only serves as the root of the nested groups, which
    /// gives type names such as IFdtCommunicationDataContainer.Incoming.ConnectRequest.Request.
    /// </summary>
    public static class IFdtCommunicationDataContainer
    {
        #region Incoming
        /// <summary>
        /// Requests in this group mirror the string parameters of the IFdtCommunication calls
        /// handled by CommunicationChannelProxy, without the callback. Each also carries the
        /// DtmChannel that the call refers to.
        /// </summary>
        public static class Incoming
        {
            #region ConnectRequestIncoming

            /// <summary>
            /// Connect pair: the request holds the channel, invoke id, protocol id and fieldbus
            /// frame, and the response holds only whether the request was accepted.
            /// </summary>
            public static class ConnectRequest
            {
                /// <summary>
                /// Holds the accept flag for a connect request, which is the same kind of bool that
                /// IFdtCommunication.ConnectRequest returns in the channel proxy.
                /// </summary>
                public class Response : SignalParameterBase
                {
                    readonly bool _RequestAccepted;
                    public bool RequestAccepted { get { return this._RequestAccepted; } }

                    public Response(bool requestAccepted)
                    {
                        this._RequestAccepted = requestAccepted;
                    }
                }

                public class Request : SignalParameterBase
                {
                    #region properties

                    /// <summary>
                    /// All four fields are assigned only in the constructor, and a null argument
                    /// stays null because nothing is validated.
                    /// </summary>
                    readonly string _InvokeId;
                    readonly string _FieldbusFrame;
                    readonly DtmChannel _Channel;
                    readonly string _ProtocolId;

                    #endregion

                    #region Ctors

                    /// <summary>
                    /// The parameter order is channel, invokeId, protocolId, fieldbusFrame. After
                    /// the leading channel, this matches the order of
                    /// IFdtCommunication.ConnectRequest. The three strings can be swapped without a
                    /// compile error, so callers must keep this order.
                    /// </summary>
                    public Request(  DtmChannel channel
                                   , string     invokeId
                                   , string     protocolId
                                   , string     fieldbusFrame
                                   )
                    {
                        this._Channel      = channel;
                        this._InvokeId     = invokeId;
                        this._ProtocolId   = protocolId;
                        this._FieldbusFrame= fieldbusFrame;
                    }

                    #endregion

                    #region Public Methods

                    public string InvokeId       { get { return this._InvokeId; } }
                    public string FieldbusFrame  { get { return this._FieldbusFrame; } }
                    public DtmChannel Channel { get { return this._Channel; } }
                    public string ProtocolId { get { return this._ProtocolId; } }

                    /// <summary>
                    /// Builds log text from the runtime type name, invoke id, channel and frame;
                    /// ProtocolId is not included. For invoke id "7" and frame "&lt;F/&gt;", the
                    /// result reads
                    /// "...IFdtCommunicationDataContainer+Incoming+ConnectRequest+Request:
                    /// InvokeId: 7, Channel: &lt;channel text&gt;, Frame: &lt;F/&gt;". The '+'
                    /// characters come from how .NET names nested types.
                    /// </summary>
                    public override string ToString()
                    {
                        // String concatenation turns a null invoke id, channel or frame into empty
                        // text instead of throwing. The channel part comes from DtmChannel's own
                        // ToString.
                        return this.GetType().ToString() + ": "
                                + "InvokeId: " + InvokeId
                                + ", Channel: " + this.Channel
                                + ", " + "Frame: " + FieldbusFrame;
                    }

                    #endregion
                }
            }

            #endregion

            #region DisconnectRequestIncoming

            /// <summary>
            /// Disconnect pair: it has the same shape as the connect pair but no protocol id.
            /// </summary>
            public static class DisconnectRequest
            {
                public class Response : SignalParameterBase
                {
                    readonly bool _RequestAccepted;
                    public bool RequestAccepted { get { return this._RequestAccepted; } }

                    public Response(bool requestAccepted)
                    {
                        this._RequestAccepted = requestAccepted;
                    }
                }

                /// <summary>
                /// The request carries the channel, invoke id and frame of a disconnect call, and
                /// the response carries only the accept flag.
                /// </summary>
                public class Request : SignalParameterBase
                {
                    #region properties

                    readonly string _InvokeId;
                    readonly string _FieldbusFrame;
                    readonly DtmChannel _Channel;

                    #endregion

                    #region Ctors

                    /// <summary>
                    /// The argument order is channel, invokeId, fieldbusFrame. After the channel,
                    /// this matches IFdtCommunication.DisconnectRequest.
                    /// </summary>
                    public Request(DtmChannel channel, string invokeId, string fieldbusFrame)
                    {
                        this._Channel = channel;
                        this._InvokeId = invokeId;
                        this._FieldbusFrame = fieldbusFrame;
                    }

                    #endregion

                    #region Public Methods

                    public string InvokeId { get { return this._InvokeId; } }
                    public string FieldbusFrame { get { return this._FieldbusFrame; } }
                    public DtmChannel Channel { get { return this._Channel; } }

                    /// <summary>
                    /// Uses the same three-part format as the connect request text, with a type
                    /// name ending in "+DisconnectRequest+Request".
                    /// </summary>
                    public override string ToString()
                    {
                        return this.GetType().ToString() + ": "
                                + "InvokeId: " + InvokeId
                                + ", Channel: " + this.Channel
                                + ", " + "Frame: " + FieldbusFrame;
                    }

                    #endregion
                }
            }

            #endregion

            #region TransactionRequestIncoming

            /// <summary>
            /// Transaction pair: it is identical in shape to the disconnect pair, and its frame is
            /// the string passed to IFdtCommunication.TransactionRequest.
            /// </summary>
            public static class TransactionRequest
            {
                public class Response : SignalParameterBase
                {
                    readonly bool _RequestAccepted;
                    public bool RequestAccepted { get { return this._RequestAccepted; } }

                    public Response(bool requestAccepted)
                    {
                        this._RequestAccepted = requestAccepted;
                    }
                }

                public class Request : SignalParameterBase
                {
                    #region properties

                    readonly string _InvokeId;
                    readonly string _FieldbusFrame;
                    readonly DtmChannel _Channel;

                    #endregion

                    #region Ctors

                    /// <summary>
                    /// The order is channel, invokeId, fieldbusFrame, the same as the incoming
                    /// disconnect request.
                    /// </summary>
                    public Request(DtmChannel channel ,string invokeId, string fieldbusFrame)
                    {
                        this._Channel = channel;
                        this._InvokeId = invokeId;
                        this._FieldbusFrame = fieldbusFrame;
                    }

                    #endregion

                    #region Public Methods

                    public string InvokeId { get { return this._InvokeId; } }
                    public string FieldbusFrame { get { return this._FieldbusFrame; } }
                    public DtmChannel Channel { get { return this._Channel; } }

                    /// <summary>
                    /// For invoke id "12", this gives "...+Incoming+TransactionRequest+Request:
                    /// InvokeId: 12, Channel: &lt;channel text&gt;, Frame: &lt;frame&gt;".
                    /// </summary>
                    public override string ToString()
                    {
                        return this.GetType().ToString() + ": "
                                + "InvokeId: " + InvokeId
                                + ", Channel: " + this.Channel
                                + ", " + "Frame: " + FieldbusFrame;
                    }

                    #endregion
                }
            }

            #endregion

            #region Abort
            /// <summary>
            /// Abort pair. The request has no invoke id, matching
            /// IFdtCommunication.Abort(fieldbusFrame). The response reports an aborted flag plus a
            /// communication reference instead of an accept flag.
            /// </summary>
            public static class Abort
            {
                public class Request : SignalParameterBase
                {
                    #region properties

                    readonly string _FieldbusFrame;
                    readonly DtmChannel _Channel;

                    #endregion

                    #region Ctors

                    /// <summary>
                    /// The order is channel first, then frame, and neither value is checked.
                    /// </summary>
                    public Request(DtmChannel channel, string fieldbusFrame)
                    {
                        this._Channel = channel;
                        this._FieldbusFrame = fieldbusFrame;
                    }

                    #endregion

                    #region Public Methods

                    public string FieldbusFrame { get { return this._FieldbusFrame; } }
                    public DtmChannel Channel { get { return this._Channel; } }

                    public override string ToString()
                    {
                        // The text has only the channel and frame parts, because an abort request
                        // carries no invoke id.
                        return this.GetType().ToString() + ": " + "Channel: " + this.Channel
                                + ", " + "Frame: " + FieldbusFrame;
                    }

                    #endregion
                }

                /// <summary>
                /// Unlike the accept-flag responses, this type carries both an outcome and a
                /// reference string, and either may be stored as null or empty.
                /// </summary>
                public class Response : SignalParameterBase
                {
                    #region properties
                    readonly bool _Aborted;
                    readonly string _CommunicationReference;
                    #endregion

                    #region Ctors

                    /// <summary>
                    /// The flag comes first and the reference second. Both are kept exactly as
                    /// passed.
                    /// </summary>
                    public Response(bool isAborted, string communicationReference)
                    {
                        this._Aborted                   = isAborted;
                        this._CommunicationReference    = communicationReference;
                    }

                    #endregion

                    #region Public Methods

                    public bool IsAborted
                    {
                        get { return this._Aborted; }
                    }

                    public string CommunciationReference
                    {
                        get { return this._CommunicationReference; }
                    }
                    #endregion
                }
            }
            #endregion

            #region GetSupportedProtocols
                /// <summary>
                /// Supported-protocols pair: the request names only the channel to query, and the
                /// response returns the protocol list as one string, like the XML text that
                /// IFdtCommunication.GetSupportedProtocols returns in the channel proxy.
                /// </summary>
                public static class GetSupportedProtocols
                {
                    public class Request : SignalParameterBase
                    {
                        #region properties

                        readonly DtmChannel _Channel;

                        #endregion

                        #region Ctors

                        public Request( DtmChannel channel ) 
                        {
                            this._Channel = channel;
                        }

                        #endregion

                        #region Public Methods
                        public DtmChannel Channel { get { return this._Channel; } }

                        #endregion
                    }

                    /// <summary>
                    /// The string is kept exactly as given, so an empty or null list passes through
                    /// unchanged.
                    /// </summary>
                    public class Response : SignalParameterBase
                    {
                        readonly string _FieldbusFrame;
                        public string FieldbusFrame { get { return this._FieldbusFrame; } }

                        public Response(string fieldbusFrame)
                        {
                            this._FieldbusFrame = fieldbusFrame;
                        }
                    }
                }
            #endregion

        }
        #endregion

        #region Outgoing
        /// <summary>
        /// The container for states to keep data related to the outgoing call requests
        /// </summary>
        public static class Outgoing
        {
            #region ConnectRequestOutgoing
            /// <summary>
            /// Outgoing connect pair. The request has no channel, so the target of the call is not
            /// part of this object.
            /// </summary>
            public static class ConnectRequest
            {
                public class Response : SignalParameterBase
                {
                    readonly bool _RequestAccepted;
                    public bool RequestAccepted { get { return this._RequestAccepted; } }

                    public Response(bool requestAccepted)
                    {
                        this._RequestAccepted = requestAccepted;
                    }
                }

                /// <summary>
                /// Unlike its incoming counterpart, this type defines no ToString of its own.
                /// </summary>
                public class Request : SignalParameterBase
                {
                    readonly string _InvokeId;
                    readonly string _FieldbusFrame;
                    readonly string _ProtocolId;

                    #region Ctors

                    /// <summary>
                    /// The order is invokeId, protocolId, fieldbusFrame, which is the incoming
                    /// order without the leading channel.
                    /// </summary>
                    public Request
                    (
                          string invokeId
                        , string protocolId
                        , string fieldbusFrame
                    )
                    {
                        this._InvokeId = invokeId;
                        this._ProtocolId = protocolId;
                        this._FieldbusFrame = fieldbusFrame;
                    }

                    #endregion

                    public string InvokeId { get { return this._InvokeId; } }
                    public string FieldbusFrame { get { return this._FieldbusFrame; } }
                    public string ProtocolId { get { return this._ProtocolId; } }
                }
            }

            #endregion

            #region DisconnectRequestOutgoing
            /// <summary>
            /// Outgoing disconnect pair: the request holds only the invoke id and frame, and the
            /// response holds the accept flag.
            /// </summary>
            public static class DisconnectRequest
            {
                public class Response : SignalParameterBase
                {
                    readonly bool _RequestAccepted;
                    public bool RequestAccepted { get { return this._RequestAccepted; } }

                    public Response(bool requestAccepted)
                    {
                        this._RequestAccepted = requestAccepted;
                    }
                }

                public class Request : SignalParameterBase
                {
                    readonly string _InvokeId;
                    readonly string _FieldbusFrame;

                    #region Ctors

                    /// <summary>
                    /// The order is invokeId, then fieldbusFrame.
                    /// </summary>
                    public Request(string invokeId, string fieldbusFrame)
                    {
                        this._InvokeId = invokeId;
                        this._FieldbusFrame = fieldbusFrame;
                    }

                    #endregion

                    public string InvokeId { get { return this._InvokeId; } }
                    public string FieldbusFrame { get { return this._FieldbusFrame; } }
                }
            }

            #endregion

            #region TransactionRequestOutgoing
            /// <summary>
            /// Outgoing transaction pair. Its request is the only outgoing type here that overrides
            /// ToString.
            /// </summary>
            public static class TransactionRequest
            {
                public class Response : SignalParameterBase
                {
                    readonly bool _RequestAccepted;
                    public bool RequestAccepted { get { return this._RequestAccepted; } }

                    public Response(bool requestAccepted)
                    {
                        this._RequestAccepted = requestAccepted;
                    }
                }

                public class Request : SignalParameterBase
                {
                    readonly string _InvokeId;
                    readonly string _FieldbusFrame;

                    #region Ctors

                    public Request(string invokeId, string fieldbusFrame)
                    {
                        this._InvokeId = invokeId;
                        this._FieldbusFrame = fieldbusFrame;
                    }

                    #endregion

                    #region Public Methods

                    public string InvokeId { get { return this._InvokeId; } }
                    public string FieldbusFrame { get { return this._FieldbusFrame; } }

                    /// <summary>
                    /// Uses the incoming format without the channel part, for example
                    /// "...+Outgoing+TransactionRequest+Request: InvokeId: 3, Frame: &lt;F/&gt;".
                    /// </summary>
                    public override string ToString()
                    {
                        return this.GetType().ToString() + ": "
                                + "InvokeId: " + InvokeId
                                + ", " + "Frame: " + FieldbusFrame;
                    }

                    #endregion
                }
            }

            #endregion

            #region Abort
            /// <summary>
            /// Outgoing abort pair. The request says whether to abort the primary connection and
            /// carries a frame, and the response is an empty type that holds no data.
            /// </summary>
            public static class Abort
            {
                /// <summary>
                /// No response is expected outgoing from Abort.Request, since 
                /// a to be aborted connection is "aborted by definition"
                /// the presence of a response was assumed due to consistency reasons
                /// </summary>
                public class Response : SignalParameterBase { } 

                public class Request : SignalParameterBase
                {
                    readonly string _FieldbusFrame;
                    readonly bool _AbortPrimaryConnection;

                    #region Ctors

                    /// <summary>
                    /// The flag comes first, then the frame. A null frame is stored as is.
                    /// </summary>
                    public Request ( bool abortPrimaryConnection, string fieldbusFrame )
                    {
                        this._AbortPrimaryConnection = abortPrimaryConnection;
                        this._FieldbusFrame = fieldbusFrame;
                    }

                    #endregion

                    #region Public Methods

                    public string FieldbusFrame { get { return this._FieldbusFrame; } }
                    public bool AbortPrimaryConnection { get { return this._AbortPrimaryConnection; } }

                    #endregion
                }
            }
            #endregion

            #region GetSupportedProtocols
                /// <summary>
                /// Outgoing supported-protocols pair. The request carries no data, not even a
                /// channel, and the response holds the returned protocol string.
                /// </summary>
                public static class GetSupportedProtocols
                {
                    public class Request : SignalParameterBase
                    {
                        public Request ()
                        {
                        }
                    }

                    /// <summary>
                    /// Same shape as the incoming response: a single frame string stored without
                    /// checks.
                    /// </summary>
                    public class Response : SignalParameterBase
                    {
                        readonly string _FieldbusFrame;
                        public string FieldbusFrame { get { return this._FieldbusFrame; } }

                        public Response(string fieldbusFrame)
                        {
                            this._FieldbusFrame = fieldbusFrame;
                        }
                    }

                }
            #endregion
        }
        #endregion
    }
}
