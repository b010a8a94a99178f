using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.AbstractService;

namespace BrinoLin.Services.Infrastructure.Base.SystemFailureService
{
    /// <summary>
    /// Receives the fatal errors of modules.
    /// </summary>
    public interface ISystemFailureClient : IAbstractClient
    {
        /// <summary>
        /// A module has failed fatally and cannot go on.
        /// </summary>
        void FatalErrorNotification(string moduleId, CoDIAException fatalError);
    }
}
