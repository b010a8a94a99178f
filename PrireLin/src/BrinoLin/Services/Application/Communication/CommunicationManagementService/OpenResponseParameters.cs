using System;
using System.Collections;

namespace BrinoLin.Services.Application.Communication.CommunicationManagementService
{
    /// <summary>
    /// Base class for the parameters that come with an opened connection.
    /// </summary>
    [Serializable]
    public abstract class OpenResponseParameters : ConnectionParametersBase
    {
        protected override void OnGetHashData(ArrayList customHashFields)
        {
            // The abstract base type is added, not GetType(), so all derived open parameters give
            // the same hash data unless they override this.
            customHashFields.Add(typeof(OpenResponseParameters));
        }
    }
}
