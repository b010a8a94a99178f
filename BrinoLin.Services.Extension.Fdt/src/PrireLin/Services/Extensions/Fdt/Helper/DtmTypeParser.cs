using System;
using System.Collections.Generic;

using BrinoLin.Services.Extension.Fdt.Topology;

namespace PrireLin.Services.Extensions.Fdt.Helper
{
    /// <summary>
    /// Utility methods for filtering <see cref="DtmType"/> instances
    /// </summary>
    public static class DtmTypeParser
    {
        /// <summary>
        /// returns first DTM Type with the same name , same vendor and the same version ,
        /// </summary>
        /// <param name="allTypes">all DtmTypes</param>
        /// <param name="requiredName">required DTM Type-Name</param>
        /// <param name="requiredVendor">required DTM Type-Vendor</param>
        /// <param name="requiredVersion">exact required DTM Type-Version if not null</param>
        /// <returns>first found DTM Type with the same 'Name' , same 'Vendor' and the same 'Version' or null</returns>
        public static DtmType GetDtmType(IEnumerable<DtmType> allTypes, string requiredName, string requiredVendor, string requiredVersion)
        {
            // The version is matched exactly only when it is not null; with several matches, the
            // first in enumeration order is returned.
            IList<DtmType> types = GetDtmTypes(allTypes, requiredName, requiredVendor, requiredVersion);
            if (types != null && types.Count > 0) return types[0];
            return null;
        }

        /// <summary>
        /// returns all DTM Types with the same 'Name' , same 'Vendor' and, if given, the same 'Version'
        /// </summary>
        /// <param name="allTypes">all DtmTypes</param>
        /// <param name="requiredName">required DTM Type-Name</param>
        /// <param name="requiredVendor">required DTM Type-Vendor</param>
        /// <param name="requiredVersion">exact required DTM Type-Version if not null</param>
        /// <returns>all DTM Types with the same 'Name' , same 'Vendor' and, if given, the same 'Version'</returns>
        public static IList<DtmType> GetDtmTypes(IEnumerable<DtmType> allTypes, string requiredName, string requiredVendor, string requiredVersion=null)
        {
            List<DtmType> temp = new List<DtmType>();
            foreach (var currentType in allTypes)
            {
                // The nested if without braces belongs to this name and vendor test, so the
                // version check runs only for matching types.
                if (currentType.Name == requiredName && currentType.Vendor == requiredVendor)
                if (requiredVersion!=null)
                {
                    // The comparison is an exact ordinal string match, so "1.0" and "1.0.0" count
                    // as different versions.
                    if (currentType.Version == requiredVersion) temp.Add(currentType);
                }
                else temp.Add(currentType);
            }
            return temp;
        }

        /// <summary>
        /// returns all DTM Types, filtered with the parameters manufacturerId, deviceTypeId and ApplicabilityRules
        /// </summary>
        /// <param name="manufacturerId"> used as  filter criteria </param>
        /// <param name="deviceTypeId">  used as  filter criteria </param>
        /// <param name="allTypes">all DtmTypes</param>
        /// <param name="requiredBusCategory">  used as  filter criteria </param>
        public static IList<DtmType> GetDtmTypes(IEnumerable<DtmType> allTypes,
            uint? manufacturerId = null,
            uint? deviceTypeId = null,
            Guid? requiredBusCategory = null)
        {
            // Each filter given as null is skipped; with all three null, every type is returned.
            List<DtmType> temp = new List<DtmType>();
            foreach (var currentType in allTypes)
            {
                if (manufacturerId != null)
                {
                    // A type with no manufacturer id is excluded whenever a manufacturer id filter
                    // is set.
                    if (currentType.ManufacturerId == null || currentType.ManufacturerId.Value != manufacturerId.Value) continue;
                }
                if (deviceTypeId != null)
                {
                    if (currentType.DeviceTypeId == null || currentType.DeviceTypeId.Value != deviceTypeId.Value) continue;
                }

                // The bus category is applied last, and a type is kept only if
                // IsBusCategoryRequired is true for it.
                if (requiredBusCategory == null || currentType.IsBusCategoryRequired(requiredBusCategory.Value)) temp.Add(currentType);
            }


            return temp;
        }

    }
}
