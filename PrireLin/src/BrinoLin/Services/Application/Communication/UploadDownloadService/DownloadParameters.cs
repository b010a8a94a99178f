using System;
using BrinoLin.BasicDataTypes;

namespace BrinoLin.Services.Application.Communication.UploadDownloadService
{
    /// <summary>
    /// Base class of the parameters a server may accept with a download request.
    /// </summary>
    [Serializable]
    public abstract class DownloadParameters : CustomHashDataServiceParameterBase
    {
    }
}
