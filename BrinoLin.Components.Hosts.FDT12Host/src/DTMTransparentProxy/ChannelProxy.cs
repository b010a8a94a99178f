using System;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Lifetime;
using System.Security.Permissions;
using Jigfdt.Fdt100;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Remoting;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMTransparentProxy
{
    /// <summary>
    /// Base of the proxies that wrap a channel of another DTM (received through the frame), so that
    /// the calls on it are logged by the DTM proxy that handed it on. The channel calls are passed to
    /// the wrapped channel unchanged; the derived proxies add the communication and scan interfaces.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public abstract class ChannelProxy : MarshalByRefObject, IFdtChannel, IDisposable
    {
        protected readonly IFdtChannel _internalChannel;
        protected readonly RuntimeInformation _runtimeInformation;
        protected readonly DTMTransparentProxyBase _dtm;
        private readonly string _identifier;
        private bool _disposed;

        protected internal ChannelProxy(IFdtChannel channel, RuntimeInformation runtimeInformation, DTMTransparentProxyBase dtm, string identifier)
        {
            DbC.RequireParameterNotNull(this, channel);
            DbC.RequireParameterNotNull(this, dtm);

            _internalChannel = channel;
            _runtimeInformation = runtimeInformation;
            _dtm = dtm;
            _identifier = identifier;
        }

        /// <summary>
        /// The key under which the channel collection finds this channel by name.
        /// </summary>
        public string Identifier
        {
            get { return _identifier; }
        }

        #region IFdtChannel Members

        public string GetChannelPath()
        {
            LogEnter("IFdtChannel.GetChannelPath");
            string result = _internalChannel.GetChannelPath();
            LogExit("IFdtChannel.GetChannelPath", result);
            return result;
        }

        public string GetChannelParameters(string parameterPath, string protocolId)
        {
            LogEnter("IFdtChannel.GetChannelParameters", parameterPath, protocolId);
            string result = _internalChannel.GetChannelParameters(parameterPath, protocolId);
            LogExit("IFdtChannel.GetChannelParameters", result);
            return result;
        }

        public bool SetChannelParameters(string parameterPath, string protocolId, string xmlDocument)
        {
            LogEnter("IFdtChannel.SetChannelParameters", parameterPath, protocolId, xmlDocument);
            bool result = _internalChannel.SetChannelParameters(parameterPath, protocolId, xmlDocument);
            LogExit("IFdtChannel.SetChannelParameters", result);
            return result;
        }

        #endregion

        #region Logging

        protected void LogEnter(string methodName, params object[] args)
        {
            _dtm.LogBeginOutgoing(methodName + " on channel " + _identifier, args);
        }

        protected void LogExit(string methodName, object result = null)
        {
            _dtm.LogEndOutgoing(methodName + " on channel " + _identifier, result);
        }

        /// <summary>Logs a transaction going to the wrapped channel (kept apart from the other calls).</summary>
        protected void LogEnterCommunication(string methodName, params object[] args)
        {
            _dtm.LogBeginOutgoingCommunication(methodName + " on channel " + _identifier, args);
        }

        /// <summary>Logs the end of a transaction going to the wrapped channel.</summary>
        protected void LogExitCommunication(string methodName, object result = null)
        {
            _dtm.LogEndOutgoingCommunication(methodName + " on channel " + _identifier, result);
        }

        #endregion

        #region Dispose and remoting

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            lock (this)
            {
                if (disposing && !_disposed)
                    RemoteObjectLifetimeSponsor.UnregisterSponsor(this);
                _disposed = true;
            }
        }

        [SecurityPermission(SecurityAction.LinkDemand, Infrastructure = true)]
        public override object InitializeLifetimeService()
        {
            object lease = base.InitializeLifetimeService();
            RemoteObjectLifetimeSponsor.RegisterSponsor(lease as ILease);
            return lease;
        }

        #endregion
    }
}
