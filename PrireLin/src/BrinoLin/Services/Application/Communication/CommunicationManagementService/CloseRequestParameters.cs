using System;
using System.Collections;

namespace BrinoLin.Services.Application.Communication.CommunicationManagementService
{
    /// <summary>
    /// Parameters of a close connection request; used as is when a close needs no further data.
    /// </summary>
    [Serializable]
    public class CloseRequestParameters : ConnectionParametersBase
    {
        protected override void OnGetHashData(ArrayList customHashFields)
        {
            customHashFields.Add(typeof(CloseRequestParameters));
        }
    }
}
