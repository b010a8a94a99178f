using System;

namespace BrinoLin.Services.Implementation
{
    /// <summary>
    /// Base class of every service server, client and proxy. Services are handed across threads
    /// and remoting proxies, so they are <see cref="MarshalByRefObject"/>s; derived classes release
    /// their resources by overriding <see cref="Dispose(bool)"/>.
    /// </summary>
    public abstract class ServiceBase : MarshalByRefObject, IDisposable
    {
        /// <summary>
        /// Releases the service.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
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
