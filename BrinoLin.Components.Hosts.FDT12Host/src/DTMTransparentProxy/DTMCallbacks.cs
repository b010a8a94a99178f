/*
 * Acts as the frame-side callback object handed to a DTM: each FDT callback it receives is
 * forwarded to the frame application held by the runtime information, and each forward is
 * bracketed by begin and end log entries on the transparent proxy. Most methods pass their
 * arguments and return values through unchanged. A few add bookkeeping around the forward: closing
 * an application window releases its GUI proxy, and preparing to release closes the host and drops
 * the lifetime sponsor. DTMs requested by system tag are wrapped in proxies and tracked so they
 * can be disposed on release, and an internal zombie notice only changes the proxy state. The
 * state consists of the two references given to the constructor plus the dictionary of wrapped
 * DTMs.
 */
using System.Collections.Generic;
using BrinoLin.Components.Hosts.FDT12Host.DTMTransparentProxy.Types;
using BrinoLin.Infrastructure.Logging;
using Jigfdt.Fdt100;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMTransparentProxy
{
    /// <summary>
    /// This class provides the callback functionality provided to the DTM by the frame.
    /// </summary>
    internal sealed class DTMCallbacks : IDtmCallbacks, IFdtContainer, IDtmEvents, IDtmEvents2, IDtmScanEvents, IFdtDialog, IFdtTopology, IFdtActiveX, IDtmSingleDeviceDataAccessEvents, IInternalDtmCallbacks
    {
        /// <summary>
        /// Supplies the frame application every call is forwarded to, plus the host, this DTM's
        /// system tag and the proxy-state setter used by the lifecycle callbacks.
        /// </summary>
        private readonly RuntimeInformation _RuntimeInformation;
        /// <summary>
        /// Used for the begin and end log entries, for unregistering the lifetime sponsor, and as
        /// the parent handed to each DtmProxy this class creates.
        /// </summary>
        private readonly DTMTransparentProxyBase _DtmTransparentProxy;

        public DTMCallbacks(RuntimeInformation runtimeInformation, DTMTransparentProxyBase dtmProxy)
        {
            _RuntimeInformation = runtimeInformation;
            _DtmTransparentProxy = dtmProxy;
        }

        #region IFdtContainer Members

        /// <summary>
        /// Returns the frame's answer unchanged after logging it with LogEndOutgoing. The same
        /// begin, forward, end pattern repeats in every forwarding method below.
        /// </summary>
        public bool SaveRequest(string systemTag)
        {
            _DtmTransparentProxy.LogBeginOutgoing("IFdtContainer.SaveRequest", systemTag);
            bool ret = _RuntimeInformation.FrameApplication.SaveRequest(systemTag);
            _DtmTransparentProxy.LogEndOutgoing("IFdtContainer.SaveRequest", ret);
            return ret;
        }
        
        /// <summary>
        /// The IFdtContainer calls are made directly on FrameApplication. The other groups cast it
        /// explicitly to their interface, and that cast throws InvalidCastException if the frame
        /// object does not implement it.
        /// </summary>
        public bool LockDataSet(string systemTag)
        {
            _DtmTransparentProxy.LogBeginOutgoing("IFdtContainer.LockDataSet", systemTag);
            bool ret = _RuntimeInformation.FrameApplication.LockDataSet(systemTag);
            _DtmTransparentProxy.LogEndOutgoing("IFdtContainer.LockDataSet", ret);
            return ret;
        }

        public bool UnlockDataSet(string systemTag)
        {
            _DtmTransparentProxy.LogBeginOutgoing("IFdtContainer.UnlockDataSet", systemTag);
            bool ret = _RuntimeInformation.FrameApplication.UnlockDataSet(systemTag);
            _DtmTransparentProxy.LogEndOutgoing("IFdtContainer.UnlockDataSet", ret);
            return ret;
        }

        /// <summary>
        /// Takes no arguments, so the begin entry logs only the call name.
        /// </summary>
        public string GetXmlSchemaPath()
        {
            _DtmTransparentProxy.LogBeginOutgoing("IFdtContainer.GetXmlSchemaPath");
            string ret = _RuntimeInformation.FrameApplication.GetXmlSchemaPath();
            _DtmTransparentProxy.LogEndOutgoing("IFdtContainer.GetXmlSchemaPath", ret);
            return ret;
        }

        #endregion

        #region IDtmEvents Members

        /// <summary>
        /// Both this one-argument overload and the two-argument one below end up calling the
        /// frame's one-argument OnApplicationClosed.
        /// </summary>
        public void OnApplicationClosed(string invokeId)
        {
            _DtmTransparentProxy.LogBeginOutgoing("IDtmEvents.OnApplicationClosed", invokeId);
            ((IDtmEvents)this._RuntimeInformation.FrameApplication).OnApplicationClosed(invokeId);
            _DtmTransparentProxy.LogEndOutgoing("IDtmEvents.OnApplicationClosed");
        }

        /// <summary>
        /// The GUI control is released before the frame is told. Only invokeId is forwarded; the
        /// control appears only in the log entry.
        /// </summary>
        public void OnApplicationClosed(string invokeId, object control)
        {
            if(control != null)
            {
                GUITransparentProxy guiProxy = control as GUITransparentProxy;
                guiProxy.ReleaseControl();
            }
            _DtmTransparentProxy.LogBeginOutgoing("IDtmEvents.OnApplicationClosed", invokeId, control);
            ((IDtmEvents)this._RuntimeInformation.FrameApplication).OnApplicationClosed(invokeId);
            _DtmTransparentProxy.LogEndOutgoing("IDtmEvents.OnApplicationClosed");
        }

        /// <summary>
        /// Void callbacks end with a LogEndOutgoing that carries only the call name, since there is
        /// no result to record.
        /// </summary>
        public void OnParameterChanged(string systemTag, string parameter)
        {
            _DtmTransparentProxy.LogBeginOutgoing("IDtmEvents.OnParameterChanged", systemTag, parameter);
            ((IDtmEvents)this._RuntimeInformation.FrameApplication).OnParameterChanged(systemTag, parameter);
            _DtmTransparentProxy.LogEndOutgoing("IDtmEvents.OnParameterChanged");
        }

        /// <summary>
        /// Shares its name and (string, string) signature with IDtmScanEvents.OnScanResponse. This
        /// public method serves IDtmEvents and forwards to the frame's IDtmEvents side.
        /// </summary>
        public void OnScanResponse(string invokeId, string response)
        {
            _DtmTransparentProxy.LogBeginOutgoing("IDtmEvents.OnScanResponse", invokeId, response);
            ((IDtmEvents)this._RuntimeInformation.FrameApplication).OnScanResponse(invokeId, response);
            _DtmTransparentProxy.LogEndOutgoing("IDtmEvents.OnScanResponse");
        }

        public void OnOnlineStateChanged(string systemTag, bool onlineState)
        {
            _DtmTransparentProxy.LogBeginOutgoing("IDtmEvents.OnOnlineStateChanged", systemTag, onlineState);
            ((IDtmEvents)this._RuntimeInformation.FrameApplication).OnOnlineStateChanged(systemTag, onlineState);
            _DtmTransparentProxy.LogEndOutgoing("IDtmEvents.OnOnlineStateChanged");
        }

        public void OnChannelFunctionChanged(string systemTag, string channelPath)
        {
            _DtmTransparentProxy.LogBeginOutgoing("IDtmEvents.OnChannelFunctionChanged", systemTag, channelPath);
            ((IDtmEvents)this._RuntimeInformation.FrameApplication).OnChannelFunctionChanged(systemTag, channelPath);
            _DtmTransparentProxy.LogEndOutgoing("IDtmEvents.OnChannelFunctionChanged");
        }

        public void OnFunctionChanged(string systemTag)
        {
            _DtmTransparentProxy.LogBeginOutgoing("IDtmEvents.OnFunctionChanged", systemTag);
            ((IDtmEvents)this._RuntimeInformation.FrameApplication).OnFunctionChanged(systemTag);
            _DtmTransparentProxy.LogEndOutgoing("IDtmEvents.OnFunctionChanged");
        }

        public void OnPrint(string systemTag, string functionCall)
        {
            _DtmTransparentProxy.LogBeginOutgoing("IDtmEvents.OnPrint", systemTag, functionCall);
            ((IDtmEvents)this._RuntimeInformation.FrameApplication).OnPrint(systemTag, functionCall);
            _DtmTransparentProxy.LogEndOutgoing("IDtmEvents.OnPrint");
        }

        /// <summary>
        /// Logs and forwards percent and show exactly as received; no range check on percent is
        /// made here.
        /// </summary>
        public void OnProgress(string systemTag, string title, short percent, bool show)
        {
            _DtmTransparentProxy.LogBeginOutgoing("IDtmEvents.OnProgress", systemTag, title, percent, show);
            ((IDtmEvents)this._RuntimeInformation.FrameApplication).OnProgress(systemTag, title, percent, show);
            _DtmTransparentProxy.LogEndOutgoing("IDtmEvents.OnProgress");
        }
        
        public void OnErrorMessage(string systemTag, string errorMessage)
        {
            _DtmTransparentProxy.LogBeginOutgoing("IDtmEvents.OnErrorMessage", systemTag, errorMessage);
            ((IDtmEvents)this._RuntimeInformation.FrameApplication).OnErrorMessage(systemTag, errorMessage);
            _DtmTransparentProxy.LogEndOutgoing("IDtmEvents.OnErrorMessage");
        }

        public void OnInvokedFunctionFinished(string invokeId, bool success)
        {
            _DtmTransparentProxy.LogBeginOutgoing("IDtmEvents.OnInvokedFunctionFinished", invokeId, success);
            ((IDtmEvents)this._RuntimeInformation.FrameApplication).OnInvokedFunctionFinished(invokeId, success);
            _DtmTransparentProxy.LogEndOutgoing("IDtmEvents.OnInvokedFunctionFinished");
        }

        /// <summary>
        /// Closes the host and unregisters the lifetime sponsor before the frame is notified and
        /// before the begin entry is written, so the log brackets only the forwarded call.
        /// </summary>
        public void OnPreparedToRelease(string systemTag)
        {
            _RuntimeInformation.ActiveFDT12Host.Close();

            _DtmTransparentProxy.UnregisterLifetimeSponsor();

            _DtmTransparentProxy.LogBeginOutgoing("IDtmEvents.OnPreparedToRelease", systemTag);
            ((IDtmEvents)this._RuntimeInformation.FrameApplication).OnPreparedToRelease(systemTag);
            _DtmTransparentProxy.LogEndOutgoing("IDtmEvents.OnPreparedToRelease");
        }

        /// <summary>
        /// Upload and download completions forward invokeId and success unchanged, in the same way
        /// as the other event callbacks.
        /// </summary>
        public void OnUploadFinished(string invokeId, bool success)
        {
            _DtmTransparentProxy.LogBeginOutgoing("IDtmEvents.OnUploadFinished", invokeId, success);
            ((IDtmEvents)this._RuntimeInformation.FrameApplication).OnUploadFinished(invokeId, success);
            _DtmTransparentProxy.LogEndOutgoing("IDtmEvents.OnUploadFinished");
        }
        
        /// <summary>
        /// Unlike OnPreparedToRelease, this release notice does no local cleanup and is only
        /// forwarded.
        /// </summary>
        public void OnPreparedToReleaseCommunication(string systemTag)
        {
            _DtmTransparentProxy.LogBeginOutgoing("IDtmEvents.OnPreparedToReleaseCommunication", systemTag);
            ((IDtmEvents)this._RuntimeInformation.FrameApplication).OnPreparedToReleaseCommunication(systemTag);
            _DtmTransparentProxy.LogEndOutgoing("IDtmEvents.OnPreparedToReleaseCommunication");
        }

        public void OnDownloadFinished(string invokeId, bool success)
        {
            _DtmTransparentProxy.LogBeginOutgoing("IDtmEvents.OnDownloadFinished", invokeId, success);
            ((IDtmEvents)this._RuntimeInformation.FrameApplication).OnDownloadFinished(invokeId, success);
            _DtmTransparentProxy.LogEndOutgoing("IDtmEvents.OnDownloadFinished");
        }
                
        #endregion

        #region IDtmEvents2 Members

        /// <summary>
        /// Forwarded through an IDtmEvents2 cast, so the frame object must implement that interface
        /// as well as IDtmEvents.
        /// </summary>
        public void OnStateChanged(string systemTag, string xmldoc)
        {
            _DtmTransparentProxy.LogBeginOutgoing("IDtmEvents2.OnStateChanged", systemTag, xmldoc);
            ((IDtmEvents2)this._RuntimeInformation.FrameApplication).OnStateChanged(systemTag, xmldoc);
            _DtmTransparentProxy.LogEndOutgoing("IDtmEvents2.OnStateChanged");
        }

        #endregion

        #region IDtmScanEvents Members

        /// <summary>
        /// The explicit implementation keeps this method from colliding with the public
        /// IDtmEvents.OnScanResponse of the same signature. A DTM calling through an IDtmScanEvents
        /// reference lands here and reaches the frame's IDtmScanEvents method.
        /// </summary>
        void IDtmScanEvents.OnScanResponse(string invokeid, string xmldoc)
        {
            _DtmTransparentProxy.LogBeginOutgoing("IDtmScanEvents.OnScanResponse", invokeid, xmldoc);
            ((IDtmScanEvents)this._RuntimeInformation.FrameApplication).OnScanResponse(invokeid, xmldoc);
            _DtmTransparentProxy.LogEndOutgoing("IDtmScanEvents.OnScanResponse");
        }

        /// <summary>
        /// Also an explicit implementation, so it is reachable only through an IDtmScanEvents
        /// reference.
        /// </summary>
        void IDtmScanEvents.OnScanHardwareResponse(string invokeid, string xmldoc)
        {
            _DtmTransparentProxy.LogBeginOutgoing("IDtmScanEvents.OnScanHardwareResponse", invokeid, xmldoc);
            ((IDtmScanEvents)this._RuntimeInformation.FrameApplication).OnScanHardwareResponse(invokeid, xmldoc);
            _DtmTransparentProxy.LogEndOutgoing("IDtmScanEvents.OnScanHardwareResponse");
        }
        #endregion

        #region IDtmSingleDeviceDataAccessEvents Members

        /// <summary>
        /// The four single-device data access callbacks all forward through an
        /// IDtmSingleDeviceDataAccessEvents cast of the frame.
        /// </summary>
        public void OnDeviceItemListChanged(string systemTag)
        {
            _DtmTransparentProxy.LogBeginOutgoing("IDtmSingleDeviceDataAccessEvents.OnDeviceItemListChanged", systemTag);
            ((IDtmSingleDeviceDataAccessEvents)this._RuntimeInformation.FrameApplication).OnDeviceItemListChanged(systemTag);
            _DtmTransparentProxy.LogEndOutgoing("IDtmSingleDeviceDataAccessEvents.OnDeviceItemListChanged");
        }

        public void OnItemListResponse(string invokeId, string response)
        {
            _DtmTransparentProxy.LogBeginOutgoing("IDtmSingleDeviceDataAccessEvents.OnItemListResponse", invokeId, response);
            ((IDtmSingleDeviceDataAccessEvents)this._RuntimeInformation.FrameApplication).OnItemListResponse(invokeId, response);
            _DtmTransparentProxy.LogEndOutgoing("IDtmSingleDeviceDataAccessEvents.OnItemListResponse");
        }

        public void OnReadResponse(string invokeId, string response)
        {
            _DtmTransparentProxy.LogBeginOutgoing("IDtmSingleDeviceDataAccessEvents.OnReadResponse", invokeId, response);
            ((IDtmSingleDeviceDataAccessEvents)this._RuntimeInformation.FrameApplication).OnReadResponse(invokeId, response);
            _DtmTransparentProxy.LogEndOutgoing("IDtmSingleDeviceDataAccessEvents.OnReadResponse");
        }

        public void OnWriteResponse(string invokeId, string response)
        {
            _DtmTransparentProxy.LogBeginOutgoing("IDtmSingleDeviceDataAccessEvents.OnWriteResponse", invokeId, response);
            ((IDtmSingleDeviceDataAccessEvents)this._RuntimeInformation.FrameApplication).OnWriteResponse(invokeId, response);
            _DtmTransparentProxy.LogEndOutgoing("IDtmSingleDeviceDataAccessEvents.OnWriteResponse");
        }

        #endregion

        #region IFdtDialog Members

        /// <summary>
        /// Returns the frame's reply string to the DTM as it is.
        /// </summary>
        public string UserDialog(string systemTag, string userMessage)
        {
            _DtmTransparentProxy.LogBeginOutgoing("IFdtDialog.UserDialog", systemTag, userMessage);
            string ret = ((IFdtDialog)this._RuntimeInformation.FrameApplication).UserDialog(systemTag, userMessage);
            _DtmTransparentProxy.LogEndOutgoing("IDtmEvents.UserDialog", ret);
            return ret;
        }

        #endregion

        #region IFdtTopology Members

        /// <summary>
        /// The topology calls go through an IFdtTopology cast; only GetDtmForSystemTag and
        /// ReleaseDtmForSystemTag add work of their own.
        /// </summary>
        public bool DeleteChild(string systemTag, string channelPath)
        {
            _DtmTransparentProxy.LogBeginOutgoing("IFdtTopology.DeleteChild", systemTag, channelPath);
            bool ret = ((IFdtTopology)this._RuntimeInformation.FrameApplication).DeleteChild(systemTag, channelPath);
            _DtmTransparentProxy.LogEndOutgoing("IFdtTopology.DeleteChild", ret);
            return ret;
        }

        /// <summary>
        /// Forwards deviceType where the other topology calls take a systemTag, and returns the
        /// frame's string unchanged.
        /// </summary>
        public string CreateChild(string deviceType, string channelPath)
        {
            _DtmTransparentProxy.LogBeginOutgoing("IFdtTopology.CreateChild", deviceType, channelPath);
            string ret = ((IFdtTopology)this._RuntimeInformation.FrameApplication).CreateChild(deviceType, channelPath);
            _DtmTransparentProxy.LogEndOutgoing("IFdtTopology.CreateChild", ret);
            return ret;
        }

        public string GetParentNodes(string systemTag)
        {
            _DtmTransparentProxy.LogBeginOutgoing("IFdtTopology.GetParentNodes", systemTag);
            string ret = ((IFdtTopology)this._RuntimeInformation.FrameApplication).GetParentNodes(systemTag);
            _DtmTransparentProxy.LogEndOutgoing("IFdtTopology.GetParentNodes", ret);
            return ret;
        }

        /// <summary>
        /// Dictionary, which holds all instances of DTM instances, which are requested from 
        /// the DTM via GetDtmForSystemTag.
        /// This makes sure, that all newly created instances are disposed in case the FDT Host
        /// wants to release the IDTM without disposing all its child instances.
        /// </summary>
        private readonly Dictionary<string, DtmProxy> _ReceivedDtmInstances = new Dictionary<string, DtmProxy>();

        /// <summary>
        /// The raw IDtm from the frame is never handed to the caller. A new DtmProxy wraps it and
        /// is given this class's transparent proxy and the runtime's own system tag, not the
        /// requested tag.
        /// </summary>
        public IDtm GetDtmForSystemTag(string systemTag)
        {
            _DtmTransparentProxy.LogBeginOutgoing("IFdtTopology.GetDtmForSystemTag", systemTag);
            IDtm newInstance = ((IFdtTopology)this._RuntimeInformation.FrameApplication).GetDtmForSystemTag(systemTag);
            _DtmTransparentProxy.LogEndOutgoing("IFdtTopology.GetDtmForSystemTag", newInstance);

            // A null from the frame is returned as null, and nothing is tracked.
            if(newInstance != null)
            {
                DtmProxy newDtmProxy = new DtmProxy(newInstance, this._DtmTransparentProxy, _RuntimeInformation.SystemTag);
                // String keys compare ordinally and case-sensitively by default. A new proxy is
                // built on every call, but only the first one for a tag is stored: requesting "A"
                // twice returns two proxies and keeps the first, which is the one
                // ReleaseDtmForSystemTag later disposes.
                if (!_ReceivedDtmInstances.ContainsKey(systemTag))
                    _ReceivedDtmInstances.Add(systemTag, newDtmProxy);
                return newDtmProxy;
            }

            return null;
        }

        public string GetChildNodes(string systemTag, string channelPath)
        {
            _DtmTransparentProxy.LogBeginOutgoing("IFdtTopology.GetChildNodes", systemTag, channelPath);
            string ret = ((IFdtTopology)this._RuntimeInformation.FrameApplication).GetChildNodes(systemTag, channelPath);
            _DtmTransparentProxy.LogEndOutgoing("IFdtTopology.GetChildNodes", ret);
            return ret;
        }

        public string GetDtmInfoList()
        {
            _DtmTransparentProxy.LogBeginOutgoing("IFdtTopology.GetDtmInfoList");
            string ret = ((IFdtTopology)this._RuntimeInformation.FrameApplication).GetDtmInfoList();
            _DtmTransparentProxy.LogEndOutgoing("IFdtTopology.GetDtmInfoList", ret);
            return ret;
        }

        /// <summary>
        /// Local cleanup comes first: the tracked proxy for the tag is disposed and removed, and
        /// only then is the frame asked to release. A tag never obtained through GetDtmForSystemTag
        /// is only forwarded, and the frame's result is returned whether or not a proxy was found.
        /// </summary>
        public bool ReleaseDtmForSystemTag(string systemTag)
        {
            if (_ReceivedDtmInstances.ContainsKey(systemTag))
            {
                DtmProxy dtmProxyToDispose = _ReceivedDtmInstances[systemTag];
                dtmProxyToDispose.Dispose();
                _ReceivedDtmInstances.Remove(systemTag);
            }

            _DtmTransparentProxy.LogBeginOutgoing("IFdtTopology.ReleaseDtmForSystemTag", systemTag);
            bool ret = ((IFdtTopology)this._RuntimeInformation.FrameApplication).ReleaseDtmForSystemTag(systemTag);
            _DtmTransparentProxy.LogEndOutgoing("IFdtTopology.ReleaseDtmForSystemTag", ret);
            return ret;
        }
        #endregion

        #region IFdtActiveX Members

        /// <summary>
        /// The ActiveX requests return the frame's bool unchanged; the close request is addressed
        /// by invokeId instead of a system tag.
        /// </summary>
        public bool OpenActiveXControlRequest(string systemTag, string functionCall)
        {
            _DtmTransparentProxy.LogBeginOutgoing("IFdtActiveX.OpenActiveXControlRequest", systemTag, functionCall);
            bool ret = ((IFdtActiveX)this._RuntimeInformation.FrameApplication).OpenActiveXControlRequest(systemTag, functionCall);
            _DtmTransparentProxy.LogEndOutgoing("IFdtActiveX.OpenActiveXControlRequest", ret);
            return ret;
        }

        public bool CloseActiveXControlRequest(string invokeId)
        {
            _DtmTransparentProxy.LogBeginOutgoing("IFdtActiveX.CloseActiveXControlRequest", invokeId);
            bool ret = ((IFdtActiveX)this._RuntimeInformation.FrameApplication).CloseActiveXControlRequest(invokeId);
            _DtmTransparentProxy.LogEndOutgoing("IFdtActiveX.CloseActiveXControlRequest", ret);
            return ret;

        }

        #endregion


        /// <summary>
        /// An explicit implementation of the internal callback interface, reachable only through an
        /// IInternalDtmCallbacks reference. It calls nothing on the frame; it only logs and sets
        /// the runtime's proxy state to Zombie.
        /// </summary>
        void IInternalDtmCallbacks.DtmIsZombie()
        {
            Log.Info(_DtmTransparentProxy, "Dtm is Zombie");
            _RuntimeInformation.SetProxyState(DTMProxyState.Zombie);
        }
    }
}
