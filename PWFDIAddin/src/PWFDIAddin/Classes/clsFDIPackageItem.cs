/*
 * Holds one installed FDI package as a grid row: its identity, manufacturer, device type and
 * deployment data, plus a checked state for selection. Equality and the hash code both rest only
 * on PackageNumber, so two items with the same number count as the same item even if every other
 * field differs. DefaultPackage controls two computed values, the check box visibility and the
 * display name suffix. IsChecked raises change notification through the base view model so a bound
 * check box stays in step.
 */
using System;
using System.Collections.Generic;

using IxmeLix.WPF.Classes.ViewModel;

namespace PWFDIAddin.Classes
{
    /// <summary>
    /// Item for grid
    /// </summary>
    public class clsFDIPackageItem : clsVMBase, IEquatable<clsFDIPackageItem>
    {

        #region Equatable
        

            public bool IsSelectCheckboxVisible
            {
                // True only for non-default packages, so default packages get no selection check
                // box.
                get { return !DefaultPackage; }
            }

        public bool DefaultPackage { get; set; } = false;

            public string DisplayDeviceTypeName
        
            {
                // The suffix is added only for default packages; for example, DeviceTypeName
                // "Sensor" with DefaultPackage true gives "Sensor (QuaneVel default not
                // changeable)", and with false gives just "Sensor".
                get { return this.DeviceTypeName + (this.DefaultPackage ? " (QuaneVel default not changeable)" : ""); }
            }

        public int PackageNumber { get; set; } = 0;
        public string PackageLocation { get; set; } = null;
        public string PackageId { get; set; } = null;
        public string PackageVersion { get; set; } = null;
        public string PackageName { get; set; } = null;
        public string ManufacturerName { get; set; } = null;
        public string ManufacturerCode { get; set; } = null;

        // Device Type info
        public string DeviceTypeGuid { get; set; } = null;
        public string DeviceTypeName { get; set; } = null;
        public string DeviceTypeCode { get; set; } = null;
        public string DeviceTypeCommunicationProtocols { get; set; } = null;
        public string DeviceTypeRevisionList { get; set; } = null;

        // Deployment
        public string DeploymentLocation { get; set; } = null;


        public override string ToString()
        {
            // Null parts become empty text in concatenation; for example, manufacturer "M", type
            // "T" and revisions "1" give "M - T - 1".
            return ManufacturerName + " - " + DeviceTypeName + " - " + DeviceTypeRevisionList;
        }

        /// <summary>
        /// Comparer function
        /// Compare with given object
        /// </summary>
        /// <param name="obj">object to compare</param>
        /// <returns>true = is the same</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            clsFDIPackageItem objAsPart = obj as clsFDIPackageItem;
            if (objAsPart == null)
                return false;
            else
                return Equals(objAsPart);
        }

        /// <summary>
        /// Get hashcode
        /// </summary>
        /// <returns>hashcode</returns>
        public override int GetHashCode()
        {
            // Matches Equals(clsFDIPackageItem), which compares only PackageNumber, so equal items
            // always share a hash code.
            return PackageNumber;
        }
        /// <summary>
        /// Comparer function
        /// Compare with given object
        /// </summary>
        /// <param name="other">object to compare</param>
        /// <returns>true = is the same</returns>
        public bool Equals(clsFDIPackageItem other)
        {
            if (other == null)
                return false;

            // A null argument gives false; otherwise only the package numbers are compared.
            return (this.PackageNumber.Equals(other.PackageNumber));
        }

        #endregion

        #region Selected
        bool m_IsChecked;

        /// <summary>
        /// Is listitem checked/selected?
        /// </summary>
        public bool IsChecked
        {
            get { return m_IsChecked; }

            set
            {
                // Notifies only on an actual change, so setting the same value again raises no
                // PropertyChanged.
                if (m_IsChecked != value)
                {
                    m_IsChecked = value;
                    OnPropertyChanged(nameof(IsChecked));
                }
            }
        }
        #endregion

    }

}
