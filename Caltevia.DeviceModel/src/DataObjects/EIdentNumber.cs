/*
 * Enumerates the ident number choices for the device: an automatic setting plus device-specific
 * and profile numbers for the valve coupler and binary input variants. The numeric values are not
 * in list order, so each entry also carries an EnumEntryIndex from 0 to 5 that follows source
 * order, kept separate from the stored value.
 */
using PrireLin.Infrastructure.Helper;

namespace Caltevia.DeviceModel.DataObjects
{
    public enum EIdentNumber
    {
        /// <summary>
        /// Automatic is 127, so by value it falls between CALTEVIA (1) and FD0_VC (128) even though
        /// its index is 0.
        /// </summary>
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", "EIdentNumber.Automatic.Help", "9e7a8572-0b41-456a-a5cf-fb81395a0878", "The device will accept all supported ident numbers during connection establishment and adapt its type accordingly.", "This help parameter is directly shown to user below value as explanation")]
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "EIdentNumber.Automatic.Label", "b0d59b7f-efd9-4d8c-bfa0-3b431adc990e", "Automatic", ".")]
        [EnumEntryIndex(0)]
        Automatic = 127,
        [EnumEntryIndex(1)]
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", "EIdentNumber.CALTEVIA_VC.Help", "9c6e85c8-da80-4940-a25a-7c84c319fd5b", "Ident number of CALTEVIA device is used.", "This help parameter is directly shown to user below value as explanation")]
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "EIdentNumber.CALTEVIA_VC.Label", "a7a208bb-df75-46e2-aefe-7aa113087d79", "*D0-CALTEVIA-Ex12.PA (0x0F8B)", ".")]
        CALTEVIA = 1,
        [EnumEntryIndex(2)]
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", "EIdentNumber.FD0_VC.Help", "cbb5a4b3-b375-4d42-9943-951ae44968f5", "Ident number of FD0-VC-Ex4.PA device is used.", "This help parameter is directly shown to user below value as explanation")]
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "EIdentNumber.FD0_VC.Label", "1d36d5b8-dd0b-4a9e-a47e-0f568d781c62", "*D0-VC-Ex4.PA (0x0841)", ".")]
        FD0_VC = 128,
        /// <summary>
        /// Profile_VC is 0, so default(EIdentNumber) and any unset field read as Profile_VC, not
        /// Automatic; its help text, like that of Profile_BI, is empty.
        /// </summary>
        [EnumEntryIndex(3)]
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "EIdentNumber.Profile_VC.Label", "a2b65627-a6ed-4b02-86db-d2871ec2b708", "Obtanor PA profile ident number (0x9733)", ".")]
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", "EIdentNumber.Profile_VC.Help", "f31031d2-b236-431d-8034-210551285d0f", "", "This help parameter is directly shown to user below value as explanation")]
        Profile_VC = 0,
        /// <summary>
        /// Indexes 4 and 5 cover the binary input variant, whose keys end in _BI, while indexes 1
        /// to 3 use keys ending in _VC, including CALTEVIA's keys.
        /// </summary>
        [EnumEntryIndex(4)]
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", "EIdentNumber.FD0_BI.Help", "9be468a7-7c9f-4eb6-8ae7-48595dbf2b3c", "Ident number of FD0-BI-Ex12.PA device is used.", "This help parameter is directly shown to user below value as explanation")]
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "EIdentNumber.FD0_BI.Label", "ebe7ac70-6b36-4e79-b163-969f9ea928e8", "*D0-BI-Ex12.PA (0x0461)", ".")]
        FD0_BI = 129,
        [EnumEntryIndex(5)]
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", "EIdentNumber.Profile_BI.Help", "1a388f28-13b6-4b6e-98a6-6f261f603caf", "", "This help parameter is directly shown to user below value as explanation")]
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "EIdentNumber.Profile_BI.Label", "11804c8c-7bed-48f3-aa65-970e22347372", "Obtanor PA profile ident number (0x972B)", ".")]
        Profile_BI = 130
    }
}
