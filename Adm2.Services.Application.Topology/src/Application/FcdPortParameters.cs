using System;

namespace Adm2.Services.Application.Topology
{
    /// <summary>
    /// Parameters of a port (segment) of the topology to which field devices are connected.
    /// </summary>
    [Serializable]
    public class FcdPortParameters : FcdDtmParameters
    {
        public FcdPortParameters(Guid uuid)
            : base(uuid)
        {
        }
    }
}
