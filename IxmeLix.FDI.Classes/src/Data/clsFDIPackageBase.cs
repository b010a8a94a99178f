/*
 * Common base whose Exception carries a failure in place of JSON data.
 */
using Newtonsoft.Json;
using System;

namespace IxmeLix.FDI.Classes.Data
{
    public abstract class clsFDIPackageBase
    {
        [JsonIgnore]
        public Exception Exception { get; set; }
    }
}
