using System;
using System.Collections;

namespace BrinoLin.Services.Application.Communication.CommunicationManagementService
{
    /// <summary>
    /// Parameters of an abort connection request; used as is when an abort needs no further data.
    /// </summary>
    [Serializable]
    public class AbortRequestParameters : ConnectionParametersBase
    {
        protected override void OnGetHashData(ArrayList customHashFields)
        {
            customHashFields.Add(typeof(AbortRequestParameters));
        }
    }
}
