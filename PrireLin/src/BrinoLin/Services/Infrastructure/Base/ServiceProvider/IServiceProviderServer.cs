using System;
using BrinoLin.Services.AbstractService;

namespace BrinoLin.Services.Infrastructure.Base.ServiceProvider
{
    /// <summary>
    /// Connects modules: opens a port of a providing module for a requesting module and hands
    /// out the servers of the services behind the port. Answers go to <see cref="IServiceProviderClient"/>.
    /// </summary>
    public interface IServiceProviderServer : IAbstractServer
    {
        /// <summary>
        /// Opens the named port; answered by <see cref="IServiceProviderClient.OpenPortResponse"/> with the port id.
        /// </summary>
        void OpenPortRequest(int requestId, string requesterModuleId, string portName);

        /// <summary>
        /// Opens a port with initialization data (e.g. the control of a GUI port); answered by
        /// <see cref="IServiceProviderClient.OpenPortResponse"/>.
        /// </summary>
        void OpenPortRequest(int requestId, string requesterModuleId, string portName, PortInitializationData portInitData);

        /// <summary>
        /// Closes a port; answered by <see cref="IServiceProviderClient.ClosePortResponse"/>.
        /// </summary>
        void ClosePortRequest(int requestId, int portId);

        /// <summary>
        /// Asks the port for the server of a service, handing over the client that receives its answers;
        /// answered by <see cref="IServiceProviderClient.GetServiceResponse"/>.
        /// </summary>
        void GetServiceRequest(int requestId, int portId, string requesterModuleId, string portName, Type serviceName, IAbstractClient serviceClient);

        /// <summary>
        /// Gives a service back; answered by <see cref="IServiceProviderClient.ReleaseServiceResponse"/>.
        /// </summary>
        void ReleaseServiceRequest(int requestId, int portId, string requesterModuleId, string portName, Type serviceName);
    }
}
