  /*
   * Orders key descriptors in descending order by license descriptor, breaking ties by the active,
   * valid and time-limited flags in turn, with true placed ahead of false.
   */
  using System;
    using System.Collections.Generic;
using PrireLin.Components.LicensingServer.LicenseManagerData;

namespace PrireLin.Components.LicensingServer.LicenseManagerData
{
    class LMDKeyDescriptorComparer : IComparer<LMDKeyDescriptor>
    {
        #region IComparer<LMDKeyDescriptor> Members

        public int Compare(LMDKeyDescriptor x, LMDKeyDescriptor y)
        {
            int cmpResult = y.LicenseDescriptor.CompareTo(x.LicenseDescriptor);
            if (cmpResult == 0)
            {
                // The arguments are swapped (y against x) to reverse the natural order: if x is
                // inactive and y is active, this gives 1, so x sorts after y.
                cmpResult = y.IsActive.CompareTo(x.IsActive);
                if (cmpResult == 0)
                {
                    cmpResult = y.IsValid.CompareTo(x.IsValid);
                    if (cmpResult == 0)
                        cmpResult = y.IsTimeLimited.CompareTo(x.IsTimeLimited);
                }
            }
            return cmpResult;
        }

        #endregion
    }
}
