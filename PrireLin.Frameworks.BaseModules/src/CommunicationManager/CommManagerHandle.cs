/*
 * Wraps another ConnectionHandle in a new handle that has its own connection name and client
 * reference, keeps the wrapped handle reachable through InnerHandle, and shows both handles in
 * ToString.
 */
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Application.Communication;

namespace PrireLin.Frameworks.BaseModules.CommunicationManager
{
    internal class CommManagerHandle : ConnectionHandle
    {
        private readonly ConnectionHandle _innerHandle;

        public CommManagerHandle(string connectionName,
                                 int clientReference,
                                 ConnectionHandle innerHandle)
            : base(connectionName, clientReference)
        {
            // The inner handle is checked here because InnerHandle returns it and ToString prints
            // it.
            DbC.RequireParameterNotNull(this, innerHandle);
            _innerHandle = innerHandle;
        }

        internal ConnectionHandle InnerHandle
        {
            get { return _innerHandle; }
        }

        public override string ToString()
        {
            return "CommManagerHandle: " + ConnectionName + " with inner handle: " + InnerHandle;
        }
    }
}
