using System;
using System.ComponentModel;

namespace PWFdt12BaseDtm.Classes.ExtensionMethods
{
    /// <summary>
    /// Enum helpers; a missing Description attribute falls back to the member name from ToString.
    /// </summary>
    public static class DatatypeEnumExtension
    {
        /// <summary>
        /// Get the description of an enum, if this no description found, return default value
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetDescription(this Enum value)
        {
            string ret = "";
            // An enum value with no named field, such as a combined flags value, makes GetField
            // return null and GetCustomAttribute then throws rather than falling back to the name.
            DescriptionAttribute attribute = Attribute.GetCustomAttribute(value.GetType().GetField(value.ToString()), typeof(DescriptionAttribute)) as DescriptionAttribute;
            if(attribute == null)
            {
                ret = value.ToString();
            }
            else
            {
                ret = attribute.Description;
            }

            return ret;
        }
    }
}
