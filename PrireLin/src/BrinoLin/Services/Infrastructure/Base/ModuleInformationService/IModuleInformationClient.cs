using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.AbstractService;

namespace BrinoLin.Services.Infrastructure.Base.ModuleInformationService
{
    /// <summary>
    /// Client side of the module information service.
    /// </summary>
    public interface IModuleInformationClient : IAbstractClient
    {
        /// <summary>
        /// Answer to <see cref="IModuleInformationServer.LookupAttributeRequest"/> for a plain attribute.
        /// </summary>
        void LookupAttributeResponse(int requestId, CoDIAException result, string attributeValue);

        /// <summary>
        /// Answer to <see cref="IModuleInformationServer.LookupAttributeRequest"/> for a localized attribute.
        /// </summary>
        void LookupAttributeResponse(int requestId, CoDIAException result, LocalizedStringValue attributeValue);
    }
}
