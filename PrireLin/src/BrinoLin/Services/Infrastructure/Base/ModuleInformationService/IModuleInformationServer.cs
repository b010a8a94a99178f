using BrinoLin.Services.AbstractService;

namespace BrinoLin.Services.Infrastructure.Base.ModuleInformationService
{
    /// <summary>
    /// Gives the configured attributes of modules.
    /// </summary>
    public interface IModuleInformationServer : IAbstractServer
    {
        /// <summary>
        /// Looks up an attribute of a module; answered by <see cref="IModuleInformationClient.LookupAttributeResponse(int, BrinoLin.Infrastructure.Exceptions.CoDIAException, string)"/>.
        /// </summary>
        void LookupAttributeRequest(int requestId, string requester, string moduleName, string attributeName);
    }
}
