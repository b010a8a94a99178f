/*
 * Builds the fixed choices 1 to 7 for a retry-count enumeration, each with a localized label and a
 * localized help text.
 */
using System.Collections.Generic;
using BrinoLin.BasicDataTypes;
using PrireLin.DataTypes;
using PrireLin.Frameworks.DataObjects;

namespace Zenlavex.Components.DeviceModel.DataObjects
{
    /// <summary>
    /// Number of retries for Zenlavex
    /// </summary>
    class RetriesEnumList : IEnumerationListProvider
    {
        #region IEnumerationListProvider Members

        public IList<EnumerationListEntry> GetList()
        {
            // Slot index is value minus one. For example, value 1 is at index 0 and value 7 is at
            // index 6.
            EnumerationListEntry[] list = new EnumerationListEntry[7];

            // first list entry differs slightly since it is singular
            list[0] = new EnumerationListEntry(
                new LocalizedStringValue(
                    "Sk3DeviceModel.Strings",
                    "NumRetries1EnumEntry",
                    "ab692267-1099-45e5-9257-236116c5c62a",
                    "1 Retry",
                    "Number of retries enumeration entry"),
                new LocalizedStringValue(
                    "Sk3DeviceModel.Strings",
                    "NumRetries1EnumEntry_Help",
                    "d920ddf7-347d-48ef-8896-2eb3492e5072",
                    "1 retry shall be performed by PA master",
                    "Number of retries enumeration entry"),
                1);

            // Covers values 2 through 7 and fills slots 1 through 6. For example, at i = 4,
            // list[3] gets the value 4, and i is passed as the argument for the {0} placeholder in
            // both the label and the help text. All six entries share one pair of resource keys.
            for (int i = 2; i <= 7; ++i)
            {
                list[i - 1] = new EnumerationListEntry(
                    new LocalizedStringValue(
                        "Sk3DeviceModel.Strings",
                        "NumRetriesEnumEntry",
                        "cfbb748b-bb89-41d5-9359-462280144c2b",
                        "{0} Retries",
                        "Number of retries enumeration entry",
                        i),
                    new LocalizedStringValue(
                        "Sk3DeviceModel.Strings",
                        "NumRetriesEnumEntry_Help",
                        "e1d07470-50c6-4f1d-a83c-7f51263e0b9f",
                        "{0} retries shall be performed by PA master",
                        "Number of retries enumeration entry",
                        i),
                    i);
            }

            // Returns a fixed-size array as IList, so a caller's Add or Remove throws
            // NotSupportedException. A new array is built on each call.
            return list;
        }

        #endregion
    }
}
