using System;
using BrinoLin.BasicDataTypes;

namespace BrinoLin.Services.Application.Communication.UploadDownloadService
{
    /// <summary>
    /// Identifies a running upload or download; servers derive their own handle from it.
    /// </summary>
    [Serializable]
    public abstract class UploadDownloadHandle : CustomHashDataServiceParameterBase
    {
    }
}
