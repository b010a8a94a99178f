using System;
using BrinoLin.Services.AbstractService;

namespace Adm2.Services.Application.Topology
{
    /// <summary>
    /// The topology service that a component of the field-communication topology offers to its
    /// neighbours through the direct execution channel. Each request is answered on
    /// <see cref="IFcdTopologyClient"/> with the same request id.
    /// </summary>
    public interface IFcdTopologyServer : IAbstractServer
    {
        void PrivateParametersChangedRequest(int requestId, Guid oldUuid, FcdDtmParameters parameters);
        void GetDeviceStatusRequest(int requestId, FcdPortParameters port, FcdAdmParameters adm);
        void ChildAddedRequest(int requestId, EnumFcdChildDescription childType, Guid parentUuid, FcdDtmParameters oldParameters);
        void ChildRemovedRequest(int requestId, Guid uuid);
        void LoadedClearTopologyRequest(int requestId);
        void CanAddChildRequest(int requestId, EnumFcdChildDescription[] childTypes, Guid parentUuid);
    }
}
