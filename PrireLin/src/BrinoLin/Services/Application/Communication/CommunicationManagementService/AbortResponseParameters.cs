using System;
using System.Collections;

namespace BrinoLin.Services.Application.Communication.CommunicationManagementService
{
    /// <summary>
    /// Parameters that come with an aborted connection.
    /// </summary>
    [Serializable]
    public class AbortResponseParameters : ConnectionParametersBase
    {
        protected override void OnGetHashData(ArrayList customHashFields)
        {
            // There are no fields, so the type alone makes up the hash data; any two abort
            // parameter objects hash the same.
            customHashFields.Add(typeof(AbortResponseParameters));
        }
    }
}
