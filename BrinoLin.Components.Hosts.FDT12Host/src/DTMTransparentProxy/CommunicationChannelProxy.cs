/*
 * Wraps a managed FDT channel in a COM-visible proxy that adds communication, sub-topology and
 * function-block interfaces to the base ChannelProxy. Most interface methods log entry, run the
 * runtime-information host check, and forward to _internalChannel cast to the matching interface.
 * They then log exit and return the result. When the check fails, or a connect request has no
 * callback, a fallback is returned: false, a DefaultReturnValues entry, or a minimal XML document.
 * The three Sequence methods never reach the wrapped channel.
 */
using System;
using System.Runtime.InteropServices;
using System.Globalization;

using Jigfdt.Fdt100;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMTransparentProxy
{
    /// <summary>
    /// Implementation of <b>ChannelProxy</b> interface with communcation ability.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class CommunicationChannelProxy
        : ChannelProxy
          , IFdtChannelSubTopology
          , IFdtCommunication
          , IFdtFunctionBlockData
    {
        #region Construction

        /// <summary>
        /// Constructs a channel proxy of DTM <paramref name="dtm"/> for FDT <paramref name="channel"/>.
        /// </summary>
        /// <param name="channel">Managed FDT <see cref=" IFdtChannel"/> instance.</param>
        /// <param name="runtimeInformation">Runtime information provider.</param>
        /// <param name="dtm">Aggregation DTM transparent proxy.</param>
        /// <param name="identifier">String identifier of <paramref name="channel"/> object.</param>
        protected internal CommunicationChannelProxy( IFdtChannel     channel
                                                    , RuntimeInformation runtimeInformation
                                                    , DTMTransparentProxyBase   dtm
                                                    , string          identifier
                                                    )
            : base( channel
                  , runtimeInformation
                  , dtm
                  , identifier
                  )
        {
            // Only IFdtCommunication is asserted here. The IFdtCommunication methods below cast
            // _internalChannel directly and rely on this assertion.
            DbC.Assert( this
                      , channel as IFdtCommunication != null
                      , "Communiction channel expected"
                      );
        }

        #endregion

        #region IFdtCommunication Members

        /// <summary>
        /// Forward call to IFdtCommunication.SequenceStart
        /// </summary>
        /// <param name="fieldbusFrame"></param>
        /// <returns></returns>
        bool IFdtCommunication.SequenceStart(string fieldbusFrame)
        {
            // Only logs and returns false. No host check is made and the wrapped channel is not
            // called, so the result is false in every state.
            string methodName = "IFdtCommunication.SequenceStart";

            LogEnter(methodName, fieldbusFrame);

            LogExit("IFdtCommunication.SequenceStart", false);
            return false;
        }

        /// <summary>
        /// Forward call to IFdtCommunication.SequenceEnd
        /// </summary>
        /// <param name="fieldbusFrame"></param>
        /// <returns></returns>
        bool IFdtCommunication.SequenceEnd(string fieldbusFrame)
        {
            // Has the same fixed false result as SequenceStart.
            string methodName = "IFdtCommunication.SequenceEnd";

            LogEnter(methodName, fieldbusFrame);

            LogExit("IFdtCommunication.SequenceEnd", false);
            return false;
        }

        /// <summary>
        /// Forward call to IFdtCommunication.ConnectRequest
        /// </summary>
        /// <param name="callBack"></param>
        /// <param name="invokeId"></param>
        /// <param name="protocolId"></param>
        /// <param name="fieldbusFrame"></param>
        /// <returns></returns>
        bool IFdtCommunication.ConnectRequest(IFdtCommunicationEvents callBack, string invokeId, string protocolId, string fieldbusFrame)
        {
            // This is an explicit implementation. Because the class is declared with
            // ClassInterfaceType.None, COM clients reach it only through the IFdtCommunication
            // interface.
            string methodName = "IFdtCommunication.ConnectRequest";
        	
            LogEnter( methodName, callBack, invokeId, protocolId, fieldbusFrame);
        	
            // This fallback is returned when the host check fails or callBack is null.
            bool requestAccepted = DefaultReturnValues.IFdtCommunication.ConnectRequestIncoming.RequestAccepted;
        	
            if (_runtimeInformation.CheckFDTHost( true, true, false) == true)
            {
                // With a null callback, the call is not forwarded and the fallback value stands.
                if (callBack != null)
                {
                    // The caller's callback is wrapped in ChannelCallbacks together with the
                    // owning DTM proxy. The protocol id is upper-cased with the invariant culture,
                    // so "abc" becomes "ABC" regardless of the thread's culture. Because ToUpper
                    // is called on protocolId, it must not be null once this line is reached.
                    requestAccepted = ((IFdtCommunication)this._internalChannel).ConnectRequest( new ChannelCallbacks( this._dtm, callBack), invokeId, protocolId.ToUpper( CultureInfo.InvariantCulture), fieldbusFrame);
                }
            }

            LogExit("IFdtCommunication.ConnectRequest", requestAccepted);
            return requestAccepted;
        }

        /// <summary>
        /// Forward call to IFdtCommunication.SequenceBegin
        /// </summary>
        /// <param name="fieldbusFrame"></param>
        /// <returns></returns>
        bool IFdtCommunication.SequenceBegin(string fieldbusFrame)
        {
            // Like the other Sequence methods, this returns false without touching the wrapped
            // channel.
            string methodName = "IFdtCommunication.SequenceBegin";

            LogEnter(methodName, fieldbusFrame);

            LogExit("IFdtCommunication.SequenceBegin", false );
            return false;
        }

        /// <summary>
        /// Forward call to IFdtCommunication.DisconnectRequest
        /// </summary>
        /// <param name="invokeId"></param>
        /// <param name="fieldbusFrame"></param>
        /// <returns></returns>
        bool IFdtCommunication.DisconnectRequest(string invokeId, string fieldbusFrame)
        {
            string methodName = "IFdtCommunication.DisconnectRequest";
        	
            LogEnter( methodName, invokeId, fieldbusFrame);
        	
            // Unlike ConnectRequest, there is no callback, so only the host check decides whether
            // the call is forwarded.
            bool requestAccepted = DefaultReturnValues.IFdtCommunication.DisconnectRequestIncoming.RequestAccepted;
        	
            if (_runtimeInformation.CheckFDTHost( true, true, false) == true)
            {
                requestAccepted = ((IFdtCommunication)this._internalChannel).DisconnectRequest( invokeId, fieldbusFrame);
            }

            LogExit("IFdtCommunication.DisconnectRequest", requestAccepted );
            return requestAccepted;
        }

        /// <summary>
        /// Forward call to IFdtCommunication.Abort
        /// </summary>
        /// <param name="fieldbusFrame"></param>
        void IFdtCommunication.Abort(string fieldbusFrame)
        {
            string methodName = "IFdtCommunication.Abort";

            LogEnter(methodName, fieldbusFrame);

            // The third host-check argument is true here, as it is in GetSupportedProtocolsImpl,
            // OnRemoveChild and OnAddChild. The remaining forwarding methods in this class pass
            // false. Abort returns nothing, so a failed check simply drops the call.
            if (this._runtimeInformation.CheckFDTHost(true, true, true))
            { 
                ((IFdtCommunication)this._internalChannel).Abort(fieldbusFrame);
            }

            LogExit("IFdtCommunication.Abort");
        }

        /// <summary>
        /// Forward call to IFdtCommunication.GetSupportedProtocols
        /// </summary>
        /// <returns></returns>
        string IFdtCommunication.GetSupportedProtocols()
        {
            // Delegates to the virtual GetSupportedProtocolsImpl, so subclasses can change how the
            // list is obtained while the logging stays here.
            LogEnter("IFdtCommunication.GetSupportedProtocols");

            string retValue = this.GetSupportedProtocolsImpl();

            LogExit("IFdtCommunication.GetSupportedProtocols", retValue);
            return retValue;
        }

        /// <summary>
        /// Returns the wrapped channel's protocol list. It returns the fallback below instead when
        /// the host check fails or the channel does not implement IFdtCommunication.
        /// </summary>
        protected virtual string GetSupportedProtocolsImpl()
        {
            // The fallback is a DTMProtocolsSchema document whose BusCategories element is empty.
            string supportedProtocols = "<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:DTMProtocolsSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><fdt:BusCategories/></FDT>";
            if (this._runtimeInformation.CheckFDTHost(true, true, true))
            {
                // The 'as' cast means a missing interface leads to the fallback rather than an
                // InvalidCastException.
                IFdtCommunication fdtCommunicaiton = this._internalChannel as IFdtCommunication;
                if (fdtCommunicaiton != null)
                {
                    supportedProtocols = fdtCommunicaiton.GetSupportedProtocols();
                }
            }

            return supportedProtocols ;
        }

        /// <summary>
        /// Forward call to IFdtCommunication.TransactionRequest
        /// </summary>
        /// <param name="invokeId"></param>
        /// <param name="fieldbusFrame"></param>
        /// <returns></returns>
        bool IFdtCommunication.TransactionRequest(string invokeId, string fieldbusFrame)
        {
            string methodName = "IFdtCommunication.TransactionRequest";

            // Entry is logged with LogEnterCommunication rather than plain LogEnter.
            LogEnterCommunication(methodName, invokeId, fieldbusFrame);

            bool requestAccepted = DefaultReturnValues.IFdtCommunication.TransactionRequestIncoming.RequestAccepted;
            if (this._runtimeInformation.CheckFDTHost(true, true, false))
            {
                requestAccepted = ((IFdtCommunication)this._internalChannel).TransactionRequest(invokeId, fieldbusFrame);
            }

            // Exit logging depends on the outcome. An accepted request closes with
            // LogExitCommunication, and a request that ends as false closes with plain LogExit,
            // whatever the reason.
            if (requestAccepted == true)
            { 
                LogExitCommunication("IFdtCommunication.TransactionRequest", requestAccepted);
            }
            else
            { 
                LogExit("IFdtCommunication.TransactionRequest", requestAccepted);
            }

            return requestAccepted;
        }

        #endregion IFdtCommunication Members

        #region IFdtChannelSubTopology

        /// <summary>
        /// Forward call to IFdtChannelSubTopology.OnRemoveChild
        /// </summary>
        /// <param name="childsystemTag"></param>
        void IFdtChannelSubTopology.OnRemoveChild(string childsystemTag)
        {
            // This is a notification with no result. If the host check fails, the child change is
            // not passed on.
            string methodName = "IFdtChannelSubTopology.OnRemoveChild";

            LogEnter(methodName, childsystemTag);

            if (this._runtimeInformation.CheckFDTHost(true, true, true))
            {
                ((IFdtChannelSubTopology)this._internalChannel).OnRemoveChild(childsystemTag);
            }

            LogExit("IFdtChannelSubTopology.OnRemoveChild");
        }

        /// <summary>
        /// Forward call to IFdtChannelSubTopology.ScanRequest
        /// </summary>
        /// <param name="invokeId"></param>
        /// <returns></returns>
        bool IFdtChannelSubTopology.ScanRequest(string invokeId)
        {
            string methodName = "IFdtChannelSubTopology.ScanRequest";

            LogEnter(methodName, invokeId);

            // Defaults to false, so a failed host check reports the scan request as not accepted.
            bool requestAccepted = false;
            if (this._runtimeInformation.CheckFDTHost(true, true, false))
            {
                requestAccepted = ((IFdtChannelSubTopology)this._internalChannel).ScanRequest(invokeId);
            }

            LogExit("IFdtChannelSubTopology.ScanRequest", requestAccepted );
            return requestAccepted;
        }

        /// <summary>
        /// Forward call to IFdtChannelSubTopology.OnAddChild
        /// </summary>
        /// <param name="childsystemTag"></param>
        void IFdtChannelSubTopology.OnAddChild(string childsystemTag)
        {
            // Mirrors OnRemoveChild: the call is forwarded only when the host check with a third
            // argument of true passes.
            string methodName = "IFdtChannelSubTopology.OnAddChild";

            LogEnter(methodName, childsystemTag);

            if (this._runtimeInformation.CheckFDTHost(true, true, true))
            {
                ((IFdtChannelSubTopology)this._internalChannel).OnAddChild(childsystemTag);
            }

            LogExit("IFdtChannelSubTopology.OnAddChild");
        }

        /// <summary>
        /// Forward call to IFdtChannelSubTopology.ValidateAddChild
        /// </summary>
        /// <param name="childsystemTag"></param>
        /// <returns></returns>
        bool IFdtChannelSubTopology.ValidateAddChild(string childsystemTag)
        {
            string methodName = "IFdtChannelSubTopology.ValidateAddChild";

            LogEnter(methodName, childsystemTag);
            
            // Defaults to false, so a failed host check reports the child as not valid to add.
            bool valid = false;
            if (this._runtimeInformation.CheckFDTHost(true, true, false))
            {
                valid = ((IFdtChannelSubTopology)this._internalChannel).ValidateAddChild(childsystemTag);
            }

            LogExit("IFdtChannelSubTopology.ValidateAddChild", valid );
            return valid;
        }

        /// <summary>
        /// Forward call to IFdtChannelSubTopology.ValidateRemoveChild
        /// </summary>
        /// <param name="childsystemTag"></param>
        /// <returns></returns>
        bool IFdtChannelSubTopology.ValidateRemoveChild(string childsystemTag)
        {
            string methodName = "IFdtChannelSubTopology.ValidateRemoveChild";
            LogEnter(methodName, childsystemTag);

            // Likewise, removal is reported as not valid when the host check fails.
            bool valid = false;
            if (this._runtimeInformation.CheckFDTHost(true, true, false))
            {
                valid = ((IFdtChannelSubTopology)this._internalChannel).ValidateRemoveChild(childsystemTag);
            }

            LogExit("IFdtChannelSubTopology.ValidateRemoveChild", valid );
            return valid;
        }

        #endregion IFdtChannelSubTopology

        #region IFdtFunctionBlockData Members

        /// <summary>
        /// Forward call to IFdtFunctionBlockData.SelectFBInstance
        /// </summary>
        /// <param name="systemTag"></param>
        /// <returns></returns>
        bool IFdtFunctionBlockData.SelectFBInstance(string systemTag)
        {
            string methodName = "IFdtFunctionBlockData.SelectFBInstance";

            LogEnter(methodName, systemTag);

            // False when the host check fails, in which case the wrapped channel is not asked to
            // select the instance.
            bool retValue = false;
            if (this._runtimeInformation.CheckFDTHost(true, true, false))
            {
                retValue = ((IFdtFunctionBlockData)this._internalChannel).SelectFBInstance(systemTag);
            }

            LogExit("IFdtFunctionBlockData.SelectFBInstance", retValue );
            return retValue;
        }

        /// <summary>
        /// Forward call to IFdtFunctionBlockData.GetFBInstanceData
        /// </summary>
        /// <param name="systemTag"></param>
        /// <returns></returns>
        string IFdtFunctionBlockData.GetFBInstanceData(string systemTag)
        {
            string methodName = "IFdtFunctionBlockData.GetFBInstanceData";

            LogEnter(methodName, systemTag);
            
            // The fallback is an empty FDTFailSafeDataSchema document. When the host check passes,
            // the wrapped channel's string is returned as is.
            string retValue = "<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:FDTFailSafeDataSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"></FDT>";
            if (this._runtimeInformation.CheckFDTHost(true, true, false))
            {
                retValue = ((IFdtFunctionBlockData)this._internalChannel).GetFBInstanceData(systemTag);
            }

            LogExit("IFdtFunctionBlockData.GetFBInstanceData", retValue );
            return retValue;
        }

        #endregion IFdtFunctionBlockData Members
    }
}
