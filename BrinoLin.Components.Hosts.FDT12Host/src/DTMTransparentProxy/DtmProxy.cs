using System;
using System.Collections;
using BrinoLin.Components.Hosts.FDT12Host.OutgoingScheduler;
using Jigfdt.Fdt100;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMTransparentProxy
{
    /// <summary>
    /// IDtm proxy
    /// </summary>
    public partial class DtmProxy
        : IDtm
        , IDtmParameter
        , IDtmChannel
        , IDtmDirectExecution
        , IDisposable
    {
        #region Members
        /// <summary>Flag for an already executed dispose method</summary>
        private bool _disposed;

        /// <summary>IDtm object of the wrapped DTM class</summary>
        private readonly object _dtm;
                /// <summary>
        /// Reference to the owner dtm proxy base object
        /// </summary>
        private readonly DTMTransparentProxyBase _thisDtmProxy;

        /// <summary>
        /// SystemTag of the caller object
        /// </summary>
        private readonly string _thisSystemTag;

        /// <summary>
        /// Internal delegate object to handle direct execution calls
        /// </summary>
        private DirectExecutionDelegateObject _directExecutionDelegateObject;
#endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dtm">Wrapped dtm objec</param>
        /// <param name="thisDtmProxy">reference to the proxy base object</param>
        /// <param name="thisSystemTag">systemtag of the base object</param>
        internal DtmProxy(IDtm dtm, DTMTransparentProxyBase thisDtmProxy, string thisSystemTag)
        {
            // The wrapped object is kept as object and cast to each interface per call, so a DTM
            // missing one of the interfaces fails only when that interface's method is called.
            _dtm = dtm;
            _thisDtmProxy = thisDtmProxy;
            _thisSystemTag = thisSystemTag;
        }
#endregion

#region Dispose pattern
        /// <summary>
        /// IDispose implementation to free used ressources if not already done
        /// </summary>
        public void Dispose()
        {
            // Suppressing finalization is harmless here since no finalizer is declared; disposing
            // is always true on this path.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// disposes only once
        /// </summary>
        /// <param name="disposing">flag if in dispose context</param>
        private void Dispose(bool disposing)
                {
            // Dispose runs under the same lock as any other code locking on this instance, so a
            // concurrent Dispose call waits rather than disposing the channels twice.
            lock (this)
            {
                if (disposing)
                {
                    if (!_disposed)
                    {
                        // Free other state (managed objects).
                        if (_channels != null)
                        {
                            _channels.Dispose();
                        }
                    }
            }
            // The flag is set even when disposing is false, so a later Dispose(true) would skip
            // freeing the channel collection.
            _disposed = true;} // Object is disposed
        }
#endregion


        #region IDtm Members

        /// <summary>
        /// IDtm
        /// </summary>
        /// <param name="invokeId">invokeId</param>
        /// <param name="functionCall">functionCall</param>
        /// <returns>true, if successful</returns>
        public bool InvokeFunctionRequest(string invokeId, string functionCall)
        {
            // Begin and end logs bracket the call; if the DTM throws, the end entry is never
            // written and the exception reaches the caller.
            _thisDtmProxy.LogBeginOutgoing("IDtm.InvokeFunctionRequest on DTM " + _dtm, invokeId, functionCall);
            bool result = ((IDtm)_dtm).InvokeFunctionRequest(invokeId, functionCall);
            _thisDtmProxy.LogEndOutgoing("IDtm.InvokeFunctionRequest on DTM " + _dtm, result);
            return result;
        }
#endregion

        #region IDtmParameter Members

        /// <summary>
        /// IDtmParameter
        /// </summary>
        /// <param name="parameterPath">parameterPath</param>
        /// <returns>parameter in XML format</returns>
        public string GetParameters(string parameterPath)
        {
            _thisDtmProxy.LogBeginOutgoing("IDtmParameter.GetParameters on DTM " + _dtm, parameterPath);
            string result = ((IDtmParameter)_dtm).GetParameters(parameterPath);
            _thisDtmProxy.LogEndOutgoing("IDtmParameter.GetParameters on DTM " + _dtm, result);
            return result;
        }

        /// <summary>
        /// IDtmParameter
        /// </summary>
        /// <param name="parameterPath">parameterPath</param>
        /// <param name="fdtXmlDocument">parameters in XML format</param>
        /// <returns>true, if successful</returns>
        public bool SetParameters(string parameterPath, string fdtXmlDocument)
        {
            _thisDtmProxy.LogBeginOutgoing("IDtmParameter.SetParameters on DTM " + _dtm, parameterPath, fdtXmlDocument);
            bool result = ((IDtmParameter)_dtm).SetParameters(parameterPath, fdtXmlDocument);
            _thisDtmProxy.LogEndOutgoing("IDtmParameter.SetParameters on DTM " + _dtm, result);
            return result;
        }

        #endregion

        #region IDtmChannel Members

        /// <summary>
        /// IDtmChannel
        /// </summary>
        /// <returns>collection</returns>
        public IFdtChannelCollection GetChannels()
        {
            // create NEW channel proxy's, otherwise there are problems with connecting
            // to the right communication object while establishing the communication, because
            // the dtms create channel proxy's dynamically
                        ArrayList channels = new ArrayList();
            // A fresh set of channel proxies is built on every call because the DTM may create its
            // channel objects dynamically, and reusing old proxies could bind communication to the
            // wrong object.
            _thisDtmProxy.LogBeginOutgoing("IDtm.GetChannels on DTM " + _dtm);
            IFdtChannelCollection newChannels = ((IDtmChannel)_dtm).GetChannels();
            _thisDtmProxy.LogEndOutgoing("IDtm.GetChannels on DTM " + _dtm, newChannels);
            foreach (IFdtChannel communication in newChannels)
            {
                ChannelProxy channel;
                // Order matters: the most specific channel interface is tested first, so a channel
                // implementing both sub-topology and scan gets the sub-topology proxy; anything
                // without communication becomes a process channel.
                if (communication is IFdtChannelSubTopology2)
                {
                    channel = new ScanningWithChildrenAddressesCommunicationChannelProxy(communication, _thisDtmProxy.Runtime, _thisDtmProxy, string.Empty);
                }
                else if (communication is IFdtChannelScan)
                {
                    channel = new ScanningCommunicationChannelProxy(communication, _thisDtmProxy.Runtime, _thisDtmProxy, string.Empty);
                }
                else if (communication is IFdtCommunication)
                {
                    channel = new CommunicationChannelProxy(communication, _thisDtmProxy.Runtime, _thisDtmProxy, string.Empty);
                        }
                else
                {
                    channel = new ProcessChannelProxy(communication, _thisDtmProxy.Runtime, _thisDtmProxy, string.Empty);
                }

                channels.Add(channel);
            }

            // The proxy array is typed explicitly because ArrayList.ToArray without a type returns
            // object[], which cannot be cast to ChannelProxy[].
            ChannelCollectionProxy channelCollection = new ChannelCollectionProxy(_thisDtmProxy.Runtime, _thisDtmProxy, (ChannelProxy[]) channels.ToArray(typeof(ChannelProxy)), -1);

            // Only the newest collection is kept; the previous one is disposed, so proxies from an
            // earlier GetChannels call must not be used after a new call.
            if (_channels != null)
            {
                _channels.Dispose();
            }

            _channels = channelCollection;

            return channelCollection;
        }


        #endregion

        #region IDtmDirectExecution Members

        /// <summary>
        /// IDtmDirectExecution
        /// </summary>
        /// <param name="callerSystemTag">callerSystemTag</param>
        /// <param name="functionName">functionName</param>
        /// <param name="functionParameters">functionParameters</param>
        /// <returns>functionreturnvalue</returns>
        public object[] ExecuteDirect(string callerSystemTag, string functionName, string[] functionParameters)
        {
            object[] result;
            try
            {
                // The delegate object is created lazily on first use and then reused for all later
                // direct calls.
                if (_directExecutionDelegateObject == null)
                {
                    _directExecutionDelegateObject = new DirectExecutionDelegateObject(_dtm);
                }

                // This instance's own system tag is passed on, not callerSystemTag, so the
                // argument given by the caller is ignored.
                _thisDtmProxy.LogBeginOutgoing("IDtmDirectExecution.ExecuteDirect on DTM " + _dtm, _thisSystemTag, functionName);
                result = _directExecutionDelegateObject.ExecuteDirect(_thisSystemTag, functionName, functionParameters);
                _thisDtmProxy.LogEndOutgoing("IDtmDirectExecution.ExecuteDirect on DTM " + _dtm);

            }
            catch (Exception)
            {
                result = null;
            }
            return result;
        }

        #endregion
    }
}
