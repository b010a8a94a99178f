// system
using System;
using System.Collections;
using System.Reflection;
using System.Globalization;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Lifetime;
// 3rd party
using Jigfdt.Fdt100;
// codia
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Remoting;
 

namespace BrinoLin.Components.Hosts.FDT12Host.DTMTransparentProxy
{
    /// <summary>
    /// Channel collection proxy implementation
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public partial class ChannelCollectionProxy : MarshalByRefObject, IFdtChannelCollection, IEnumerable, IDisposable
    {
        #region Constructor & Destructor

        /// <summary>
        /// DTM channel collection constructor
        /// </summary>
        /// <param name="runtimeInformation">Runtime information</param>
        /// <param name="dtmProxy">DTM proxy</param>
        /// <param name="channels">List of channels</param>
        internal ChannelCollectionProxy(RuntimeInformation runtimeInformation, DTMTransparentProxyBase dtmProxy, ChannelProxy[] channels, int channelsRevision = -1)
        {
            _runtimeInformation = runtimeInformation;
            _thisDtm     = dtmProxy;
            _channels    = channels;
            // The revision defaults to -1 when the caller passes none.
            this.Revision = channelsRevision;
        }
        #endregion

        #region IDisposable

        /// <summary>
        /// IDispose interface, called by user
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            //
            // OK, this seems to be a superfluous function call at the first glance. The idea is
            // to help the .NET garbage collextor to remove unmanaged and managed objects from the
            // heap. So inform the interpreter that the destructor can be skipped on GC.
            //
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// IDispose interface, called by either the user (thread safe) or the garbage collector
        /// </summary>
        /// <param name="disposing">True to release all managed resources</param>
        private void Dispose(bool disposing)
        {
            // The lock keeps concurrent Dispose calls from disposing the channels twice.
            lock (this)
            {
                // The sponsor and channels are released only on the first explicit Dispose; a
                // finalizer-style call with false only sets the flag.
                if (disposing && !_Disposed)
                {
                    // unregister sponsor
                    RemoteObjectLifetimeSponsor.UnregisterSponsor(this);
 
                    // disconnect client proxy references
                    foreach (ChannelProxy channel in _channels)
                        channel.Dispose();
                }
                //
                // Set flag that the current state is "disposed"! Any further calls are of no use
                // because the Master.Dispose() has removed all allocated resources.
                // 
                _Disposed = true;
            }
        }
        #endregion

        #region Ixxx Interface Functions
        
        #region IFdtChannelCollection

        /// <summary>
        /// Length of collection
        /// </summary>
        int IFdtChannelCollection.Count
        {
            get
            {
                _thisDtm.LogEnter("IFdtChannelCollection.Count");
                int retVal = _channels.Length;
                _thisDtm.LogExit("IFdtChannelCollection.Count", retVal);
                return retVal;
            }
        }
        
        /// <summary>
        /// Fetch function for an element inside the collection
        /// </summary>
        /// <param name="key">Filed Protocol system tag as String or index</param>
        /// <returns>The corresponding channel</returns>
        IFdtChannel IFdtChannelCollection.get_Item(ref object key)
        {
            _thisDtm.LogEnter("IFdtChannelCollection.get_Item", key);
            ChannelProxy channelProxy = null;

            try
            {
                if (key is string)
                {
                    string localKey = key as String;

                    foreach (ChannelProxy currentChannel in this._channels)
                    {
                        // Identifier comparison is ordinal and case-sensitive, and the first
                        // channel that matches wins.
                        if (currentChannel.Identifier == localKey)
                        {
                            channelProxy = currentChannel;
                            break;
                        }
                    }
                    // A missing string key fails the assertion, which is caught below, so the
                    // caller receives null.
                    DbC.Assert(this, channelProxy != null, String.Format("Channel object with key \"{0}\" was not found in the collection", key));

                }
                else
                {
                    // Non-string keys are read as one-based positions, so index 1 returns the
                    // first channel and 0 is rejected.
                    int localIndex = System.Convert.ToInt32(key);
                    // The valid range is 1 to Length inclusive; with three channels, only keys 1,
                    // 2 and 3 pass.
                    DbC.Assert(this, (localIndex > 0) && (localIndex <= this._channels.Length),
                                     String.Format("Channel object with index \"{0}\" was not found in the collection", localIndex.ToString(CultureInfo.InvariantCulture)));
                    channelProxy = this._channels[localIndex - 1];
                }
            }
            catch (Exception ex)
            {
                // Exceptions are handed to the exception handler instead of propagating, and
                // channelProxy stays null.
                this._runtimeInformation.ExceptionsHandler.ProcessExceptionHandling(MethodInfo.GetCurrentMethod(), ex);
            }
            _thisDtm.LogExit("IFdtChannelCollection.get_Item", channelProxy);
            return channelProxy;
        }

        /// <summary>
        /// Get item enumerator
        /// </summary>
        /// <returns>Item enumerator</returns>
        IEnumerator IFdtChannelCollection.GetEnumerator()
        {
            _thisDtm.LogEnter("IFdtChannelCollection.GetEnumerator");
            // The enumerator walks the shared channel array, so the frame sees the live
            // ChannelProxy instances.
            IEnumerator retVal = this._channels.GetEnumerator();
            _thisDtm.LogExit("IFdtChannelCollection.GetEnumerator");
            return retVal;
        }
        
        /// <summary>
        /// Get item enumerator
        /// </summary>
        /// <returns>Item enumerator</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            _thisDtm.LogEnter("IFdtChannelCollection.GetEnumerator");
            IEnumerator retVal = this._channels.GetEnumerator();
            _thisDtm.LogExit("IFdtChannelCollection.GetEnumerator");
            return retVal;
        }
        
        /// <summary>
        /// Fetch function for an element inside the collection
        /// </summary>
        /// <returns>The corresponding DTM</returns>
        public IDtm GetDtm()
        {
            return this._thisDtm;
        }
        #endregion

        #endregion

        #region Remoting

        /// <summary>
        /// Overriden initialize function
        /// </summary>
        /// <returns>Object instance</returns>
        [SecurityPermission(SecurityAction.LinkDemand, Infrastructure = true)]
        public override object InitializeLifetimeService()
        {
            object lease = base.InitializeLifetimeService();
            // The lease is registered with the sponsor so this remoted object is not collected
            // while the frame still holds it; Dispose unregisters it.
            RemoteObjectLifetimeSponsor.RegisterSponsor(lease as ILease);
            return lease;
        }
        #endregion
    }
}
