using System.Collections;
using BrinoLin.Services.AbstractService;

namespace BrinoLin.Services.Infrastructure.Base.ApplicationInitializationService
{
    /// <summary>
    /// Initializes and releases an application. Answers go to <see cref="IApplicationInitializationClient"/>.
    /// </summary>
    public interface IApplicationInitializationServer : IAbstractServer
    {
        /// <summary>
        /// Initializes the application server for the given client; answered by
        /// <see cref="IApplicationInitializationClient.InitializeResponse"/>.
        /// </summary>
        void InitializeRequest(int requestId, IApplicationInitializationClient client, IDictionary moduleAliases);

        /// <summary>
        /// Tells the server that its client is released.
        /// </summary>
        void ReleaseNotification();

        /// <summary>
        /// Asks for the control factory of a module; answered by
        /// <see cref="IApplicationInitializationClient.GetControlFactoryResponse"/>.
        /// </summary>
        void GetControlFactoryRequest(int requestId, string moduleName);

        /// <summary>
        /// Starts the application from its border module; answered by
        /// <see cref="IApplicationInitializationClient.InitializeApplicationResponse"/>.
        /// </summary>
        void InitializeApplicationRequest(int requestId, string borderModuleName, object borderModuleInitializationData);

        /// <summary>
        /// Stops the application; answered by <see cref="IApplicationInitializationClient.ReleaseApplicationResponse"/>.
        /// </summary>
        void ReleaseApplicationRequest(int requestId);

        /// <summary>
        /// Sets the language (culture id) in which the application's texts are shown.
        /// </summary>
        void SetLanguage(int lcid);
    }
}
