using System;
using System.Runtime.Serialization;

namespace Fdt.Dtm.Obtanor
{
    /// <summary>
    /// IsReference is not set, as in the base class: the serializer refuses it together with
    /// required members.
    /// </summary>
    [DataContract(Name = "ObtanorScanInfoDp", Namespace = "urn:FDT/ObtanorSpecificDatatypes/1-1")]
    public sealed class ObtanorScanInfoDp : ObtanorBaseScanInfo
    {
        /// <summary>
        /// Ident number
        /// </summary>
        [DataMember(IsRequired = true)]
        public string IdentNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Support of Profile
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool SupportProfile
        {
            get;
            set;
        }

        /// <summary>
        /// Support of VendorData
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool SupportVendorData
        {
            get;
            set;
        }

        /// <summary>
        /// Profile
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort Profile
        {
            get;
            set;
        }

        /// <summary>
        /// Revision
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort Revision
        {
            get;
            set;
        }

        /// <summary>
        /// ProfileSpecificType
        /// </summary>
        [DataMember(IsRequired = true)]
        public ushort ProfileSpecificType
        {
            get;
            set;
        }

        /// <summary>
        /// SupportedClasses
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte SupportedClasses
        {
            get;
            set;
        }

        /// <summary>
        /// Parameterless constructor for deserialization and object initializers; every property
        /// keeps its default, so string members start as null.
        /// </summary>
        public ObtanorScanInfoDp()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ObtanorScanInfoDp(
            string identNumber,
            bool supportProfile,
            bool supportVendorData,
            ushort profile,
            ushort revision,
            ushort profileSpecificType)
        {
            // SupportedClasses is not taken by this constructor and stays 0 unless it is set
            // afterwards.
            IdentNumber = identNumber;
            SupportProfile = supportProfile;
            SupportVendorData = supportVendorData;
            Profile = profile;
            Revision = revision;
            ProfileSpecificType = profileSpecificType;
        }

        /// <summary>
        /// The labels here are the display keys; they match the constants in ObtanorInfo, so
        /// renaming one side breaks the lookup by name.
        /// </summary>
        internal override FdtList<DeviceScanValue> ProtocolSpecificProperties()
        {
            var properties = new FdtList<DeviceScanValue>();

            // IdentNumber is passed through as is and may be null when the object was built with
            // the parameterless constructor.
            properties.Add(new DeviceScanValue("Ident Number", IdentNumber));
            // bool.ToString gives "True" or "False", so the displayed values are capitalised.
            properties.Add(new DeviceScanValue("Support Profile", SupportProfile.ToString() ) );
            properties.Add(new DeviceScanValue("Support VendorData", SupportVendorData.ToString()));
            // Numbers are formatted with the current culture; ushort values carry no separators,
            // so the result is only the digits.
            properties.Add(new DeviceScanValue("Profile", Profile.ToString()));
            properties.Add(new DeviceScanValue("Revision", Revision.ToString()));
            properties.Add(new DeviceScanValue("Profile Specific Type", ProfileSpecificType.ToString()));

            return properties;
        }
    }
}
