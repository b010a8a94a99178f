/*
 * Exposes a fixed array of channel proxies to FDT clients as a COM-visible, remotable collection
 * whose items are found by identifier string or by one-based index. Each interface member logs
 * entry and exit through the owning DTM proxy. InitializeLifetimeService registers the remoting
 * lease with RemoteObjectLifetimeSponsor, and Dispose unregisters it and disposes every contained
 * channel proxy under a lock on this instance.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Lifetime;
using System.Security.Permissions;
using System.Threading;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Remoting;
using Jigfdt.Fdt100;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMTransparentProxy
{
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public partial class ChannelCollectionProxy : MarshalByRefObject, IFdtChannelCollection, IEnumerable, IDisposable
    {
        #region Constructors and Destructors

        #region Internal Constructors
        /// <summary>
        /// The channels array is stored as given, not copied, so its order fixes the one-based
        /// indexes that get_Item resolves.
        /// </summary>
        internal ChannelCollectionProxy(
            RuntimeInformation runtimeInformation, DTMTransparentProxyBase dtmProxy, ChannelProxy[] channels, int channelsRevision = -1)
        {
            _runtimeInformation = runtimeInformation;
            _thisDtm = dtmProxy;

            // Later members use _channels without null checks, so a null array would fail on first
            // use.
            Contract.Assume(channels != null);
            _channels = channels;

            Revision = channelsRevision;
        }
        #endregion

        #region Destructors

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // Locking on this instance makes concurrent Dispose calls take turns, so the _Disposed
            // check and the channel disposal run only once.
            Monitor.Enter(this);
            try
            {
                // Only the explicit path unregisters and disposes channels, and _Disposed is set
                // either way, so a second call does nothing more.
                if (disposing && !_Disposed)
                {
                    // unregister remoting lifetime
                    RemoteObjectLifetimeSponsor.UnregisterSponsor(this);

                    foreach (ChannelProxy cp in _channels)
                        cp.Dispose();
                }

                // indicate that this object has already been disposed
                _Disposed = true;
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        #endregion

        #endregion

        #region IFdtChannelCollection Members

        int IFdtChannelCollection.Count
        {
            get
            {
                _thisDtm.LogEnter("IFdtChannelCollection.Count");
                int count = _channels.Length;
                _thisDtm.LogExit("IFdtChannelCollection.Count", count);
                return count;
            }
        }

        IFdtChannel IFdtChannelCollection.get_Item(ref object key)
        {
            _thisDtm.LogEnter("IFdtChannelCollection.get_Item", key);
            IFdtChannel channel = null;
            try
            {
                if (key is string)
                {
                    string keyStr = key as string;
                    // Matching uses case-sensitive string equality, and the first match wins if
                    // identifiers repeat.
                    foreach (ChannelProxy cp in _channels)
                        if (cp.Identifier == keyStr)
                        {
                            channel = cp;
                            break;
                        }
                    DbC.Assert(this, channel != null, string.Format("Channel object with key \"{0}\" was not found in the collection", key));
                }
                else
                {
                    // Non-string keys are treated as one-based. With three channels, key 1 gives
                    // _channels[0] and key 3 gives _channels[2], while 0 or 4 fails the assertion.
                    int key32 = Convert.ToInt32(key);
                    DbC.Assert(
                        this, key32 > 0 && key32 <= _channels.Length,
                        string.Format("Channel object with index \"{0}\" was not found in the collection", key32.ToString(CultureInfo.InvariantCulture)));
                    channel = _channels[key32 - 1];
                }
            }
            catch (Exception ex)
            {
                // Any exception from the lookup goes to the runtime's exception handler. If that
                // handler returns, channel is still null and null is returned.
                _runtimeInformation.ExceptionsHandler.ProcessExceptionHandling(
                    MethodInfo.GetCurrentMethod(), ex);
            }
            _thisDtm.LogExit("IFdtChannelCollection.get_Item", channel);
            return channel;
        }

        IEnumerator IFdtChannelCollection.GetEnumerator()
        {
            _thisDtm.LogEnter("IFdtChannelCollection.GetEnumerator");
            // The enumerator walks the underlying array directly, yielding ChannelProxy items in
            // index order.
            IEnumerator enumerator = _channels.GetEnumerator();
            _thisDtm.LogExit("IFdtChannelCollection.GetEnumerator");
            return enumerator;
        }
        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            _thisDtm.LogEnter("IFdtChannelCollection.GetEnumerator");
            IEnumerator enumerator = _channels.GetEnumerator();
            _thisDtm.LogExit("IFdtChannelCollection.GetEnumerator");
            return enumerator;
        }
        #endregion
        /// <summary>
        /// Returns the DTM proxy passed to the constructor, the same one used for logging.
        /// </summary>
        public IDtm GetDtm()
        {
            return _thisDtm;
        }

        [SecurityPermission(SecurityAction.LinkDemand, Infrastructure = true)]
        public override object InitializeLifetimeService()
        {
            // The base lease is registered with the sponsor registry, and Dispose later
            // unregisters this instance.
            object result = base.InitializeLifetimeService();
            RemoteObjectLifetimeSponsor.RegisterSponsor(result as ILease);
            return result;
        }
    }
}
