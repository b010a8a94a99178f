using System;

namespace Adm2.Services.Application.Topology
{
    /// <summary>
    /// The private parameters that a DTM of the field-communication topology (interface unit, ADM,
    /// port) hands to its neighbours. They travel between DTMs through the direct execution
    /// channel, so they are serializable.
    /// </summary>
    [Serializable]
    public class FcdDtmParameters
    {
        private readonly Guid _uuid;

        public FcdDtmParameters(Guid uuid)
        {
            _uuid = uuid;
        }

        /// <summary>Identifies the component the parameters belong to.</summary>
        public Guid Uuid
        {
            get { return _uuid; }
        }
    }
}
