/*
 * Holds an immutable, serializable set of six strings that identify a requested parameter. It also
 * feeds those strings, in a fixed order, into the hash field list used by its base class.
 */
using System;
using System.Collections;
using BrinoLin.BasicDataTypes;


namespace BrinoLin.Services.Extension.Fdt.Application.DataAccess.FdtAdapterService
{
    [Serializable]
    public class GetRequestParameter : CustomHashDataServiceParameterBase {
        public readonly string ParameterPath;
        public readonly string ProtocolId;
        public readonly string Version;
        public readonly string Name;
        public readonly string Vendor;
        public readonly string Date;

        public GetRequestParameter(string parameterPath,
                                   string protocolId,
                                   string version,
                                   string name,
                                   string vendor,
                                   string date) {
            ParameterPath = parameterPath;
            ProtocolId    = protocolId;
            Version       = version;
            Name          = name;
            Vendor        = vendor;
            Date          = date;
        }

        /// <summary>
        /// Adds all six fields in declaration order, null ones included, since ArrayList accepts
        /// null. Reordering or dropping a field changes what the base class receives for hashing.
        /// </summary>
        protected override void OnGetHashData(ArrayList customHashFields) {
            customHashFields.Add(ParameterPath);
            customHashFields.Add(ProtocolId);
            customHashFields.Add(Version);
            customHashFields.Add(Name);
            customHashFields.Add(Vendor);
            customHashFields.Add(Date);
        }
    }
}
