using BrinoLin.Services.AbstractService;

namespace BrinoLin.Services.Infrastructure.Base.SystemFailureService
{
    /// <summary>
    /// Marks a server whose failures are reported to an <see cref="ISystemFailureClient"/>.
    /// </summary>
    public interface ISystemFailureServer : IAbstractServer
    {
    }
}
