/*
 * Base class for configuration types that read attribute values from a dictionary of device
 * attributes and check them. Each failure becomes a message of the form "attribute: message" and
 * is handed to DbC.Fail, optionally with the exception that caused it. GetStringAttribute runs the
 * existence and non-empty checks for required attributes but only a presence check for optional
 * ones. GetIntegerAttribute builds on it and parses the text as an unsigned base-10 number.
 */
using System;
using System.Collections;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Localization;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Configuration
{
	public abstract class ConfigurationInformation
	{        
        protected void RaiseException(string attribute, string message, Exception innerException = null)
        {
            DbC.Fail(this, attribute + ": " + message, innerException);
        }

        protected void RaiseInvalidAttributeValueException(string attribute, string expectedValueFormat, Exception innerException)
        {
            RaiseException(attribute, "Attribute value is invalid. Please define the value in \"" + expectedValueFormat + "\" format", innerException);
        }

        // assures that the attribute exists and the value is not null
        protected bool GetStringAttribute(string name, IDictionary deviceAttributes, bool isOptional, out string val)
        {
            // flag indicates that retrieval was successful
            bool isOk = false;
            val = string.Empty;

            // A required attribute passes through both checks before isOk is set. An optional one
            // counts as present as soon as its key exists, even when the value is null or empty.
            if (!isOptional)
            {
                // the attribute must be there
                CheckExistence(name, deviceAttributes);

                // it must not contain an empty value
                CheckNotEmpty(name, deviceAttributes);

                isOk = true;
            }
            else
            {
                // for optional enties, we just check whether value is given
                if (deviceAttributes.Contains(name)) isOk = true;
            }

            // When isOk is false, the out value stays string.Empty.
            if (isOk) val = ((string)deviceAttributes[name]);
            return isOk;
        }

        protected void CheckExistence(string name, IDictionary deviceAttributes)
        {
            if (!deviceAttributes.Contains(name)) RaiseException(name, "Attribute was not found", null);
        }

        protected void CheckNotEmpty(string name, IDictionary deviceAttributes)
        {
            try
            {
                string val = deviceAttributes[name] as string;

                // A non-empty string passes at once. Otherwise the value is accepted only when it
                // is a LocalizedString, whose content is not checked here. Example: "" or null is
                // reported, while a LocalizedString object passes.
                if (string.IsNullOrEmpty(val))
                {
                    LocalizedString localizedVal = deviceAttributes[name] as LocalizedString;

                    if (localizedVal == null)
                        RaiseException(name, "Attribute value must be defined and cannot be empty", null);
                }
            }
            catch (Exception e)
            {
                RaiseException(name, "Attribute value is invalid.", e);
            }
        }

        protected void CheckLocalizedValueNotEmpty(string name, Hashtable deviceAttributes)
        {
            try
            {
                // A value of another type makes this cast throw, and the handler below reports it
                // as invalid. A missing key gives null, which is reported as empty.
                LocalizedString val = (LocalizedString)deviceAttributes[name];
                if (val == null || val.IsEmpty())
                    RaiseException(name, "Attribute value must be defined and cannot be empty", null);
            }
            catch (Exception e)
            {
                RaiseException(name, "Attribute value is invalid.", e);
            }
        }

        protected bool GetIntegerAttribute(string name, Hashtable deviceAttributes, bool isOptional, out uint val)
        {
            val = 0;
            string strVal;
            bool isOk = GetStringAttribute(name, deviceAttributes, isOptional, out strVal);
            if (isOk)
            {
                try
                {
                    // Example: "42" gives 42. "-1" and "4294967296" overflow and "abc" is not a
                    // number, so each of these throws and is reported with the "{UInt32}" format
                    // hint while the method returns false.
                    val = System.Convert.ToUInt32(strVal, 10);
                }
                catch (Exception ex)
                {
                    isOk = false;
                    RaiseInvalidAttributeValueException(name, "{UInt32}", ex);
                }
            }

            return isOk;
        }
    }
}
