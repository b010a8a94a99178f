using System;
using System.Collections;

namespace BrinoLin.Services.Application.Communication.CommunicationManagementService
{
    /// <summary>
    /// Parameters that come with a closed connection.
    /// </summary>
    [Serializable]
    public class CloseResponseParameters : ConnectionParametersBase
    {
        protected override void OnGetHashData(ArrayList customHashFields)
        {
            // With no fields, the type alone makes up the hash data, so every instance is
            // equivalent.
            customHashFields.Add(typeof(CloseResponseParameters));
        }
    }
}
