using System;
using BrinoLin.Infrastructure.Remoting;

namespace BrinoLin.Services.Implementation
{
    /// <summary>
    /// Base class of every service server, client and proxy. Services are handed across threads
    /// and remoting proxies, so they are <see cref="MarshalByRefObject"/>s; derived classes release
    /// their resources by overriding <see cref="Dispose(bool)"/>.
    /// </summary>
    public abstract class ServiceBase : MarshalByRefObject, IDisposable, IRemoteServiceSupport
    {
        /// <summary>
        /// Carries out the calls of other modules on this service; null while the service is only
        /// called within its own module.
        /// </summary>
        public IRemoteServiceCallProvider RemoteServiceCallProvider { get; set; }

        /// <summary>
        /// The module the service belongs to, as the calls of other modules name it.
        /// </summary>
        public string RemoteModuleName { get; set; }

        /// <summary>
        /// Set once <see cref="Dispose()"/> has run: derived services check it before serving a call.
        /// </summary>
        protected bool _disposed;

        /// <summary>
        /// Releases the service.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            _disposed = true;
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Override to release resources; <paramref name="disposing"/> is <c>true</c> when called from <see cref="Dispose()"/>.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
