/*
 * Turns the raw IO-connections XML read from a device into one localized, multi-line text listing
 * its connections. Forward decodes the bytes to a Unicode string through a
 * ByteArrayToUnicodeString converter, loads it as XML and walks each /IOConnections/Connection
 * node. Every usable entry adds a numbered placeholder to a composite format and a LocalizedString
 * argument naming the controller and its IP, with argument 0 holding the line break between
 * entries. The filter works only forward; Reverse does not produce a value.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.Localization;

using PrireLin.Frameworks.DataObjects.Filters;
using PrireLin.Frameworks.DataObjects.Framework;

using PnpbDtm.DeviceModel.Structure;


namespace PnpbDtm.DeviceModel.Firmware
{
    public sealed class XmlToIoConnectionsFilter : FilterBase
    {

        #region member variables

        /// <summary>
        /// Shared converter reused by every Forward call to decode the device bytes into a
        /// StringValue.
        /// </summary>
        private readonly ByteArrayToUnicodeString deviceValueConverter = new ByteArrayToUnicodeString();

        #endregion

        #region construction

        /// <summary>
        /// Sets up member variables.
        /// </summary>
        public XmlToIoConnectionsFilter()
        {

        }

        #endregion

        #region implementation

        /// <summary>
        /// forward filter function.
        /// </summary>
        /// <param name="value">The device XML value to convert</param>
        /// <returns>The value with all IO Connection entries as localized string</returns>
        public override CoDIAValue Forward(CoDIAValue value)
        {
            ByteArrayValue input = value as ByteArrayValue;
            // Precondition: the input must be a ByteArrayValue, matching InputType.
            DbC.Require(this, input != null, "Forward: Input object type incorrect");

            // The decoded text is expected as a StringValue; anything else fails the second
            // contract check.
            StringValue xmlValue = deviceValueConverter.Forward(input) as StringValue;
            DbC.Require(this, xmlValue != null, "Forward: Input object type incorrect");

            XmlNodeList xmlIoConnections;
            XmlDocument rawXML;
            try
            {
                rawXML = new XmlDocument();
                // With no resolver set, LoadXml does not fetch external DTDs or entities
                // referenced by the document.
                rawXML.XmlResolver = null;
                rawXML.LoadXml(xmlValue.Value);
                // Only Connection elements directly under an IOConnections root are read; a
                // different root gives an empty list and ends in the No active connection text.
                xmlIoConnections = rawXML.SelectNodes("/IOConnections/Connection");
            }
            catch (Exception ex)
            {
                Log.Error(this, "Exception while parsing IO Connections XML!", ex);
                // Malformed XML yields an empty value rather than the No active connection text,
                // so the two outcomes stay distinguishable.
                return LocalizedStringValue.Empty;
            }

            StringBuilder formatter = new StringBuilder();
            List<Object> args = new List<object>();
            // Argument 0 is the line break; every entry's format ends in {0}, which places it
            // between entries.
            args.Add(Environment.NewLine);
            // Numbering starts at 1 because index 0 is taken, and it advances only when an entry
            // adds an argument, so placeholder n always points at args[n].
            Int32 connCount = 1;

            foreach (XmlNode xmlConnection in xmlIoConnections)
            {
                XmlAttribute xmlConnType = xmlConnection.Attributes["type"];
                XmlAttribute xmlConnControllerName = xmlConnection.Attributes["controllerName"];
                XmlAttribute xmlConnControllerIP = xmlConnection.Attributes["controllerIP"];

                // An entry missing any of the three attributes adds neither a placeholder nor an
                // argument.
                if (xmlConnType == null || xmlConnControllerName == null || xmlConnControllerIP == null)
                {
                    Log.Error(this, "Connection entry in IoConnectionXML received from device does not contain all mandatory attributes! Skipping entry.", null);
                    continue;
                }

                EIoConnectionType connType;
                try
                {
                    // A type value that Enum.Parse cannot match falls back to Unknown, so the
                    // entry is still listed, under the unknown-type text.
                    connType = (EIoConnectionType)Enum.Parse(typeof(EIoConnectionType), xmlConnType.Value);
                }
                catch
                {
                    Log.Error(this, "Connection entry in IoConnectionXML received from device contains an invalid or unknown type! Skipping entry.", null);
                    connType = EIoConnectionType.Unknown;
                }

                // Localizable strings must not be changed once changes have been freezed!!!
                switch (connType)
                {
                    // Supervisor device access connections are left out of the text and do not
                    // advance the numbering.
                    case EIoConnectionType.IO_CONN_TYPE_SUPERVISOR_DEVICE_ACCESS:
                        break;
                    case EIoConnectionType.IO_CONN_TYPE_REDUNDANT_PRIMARY:
                        // The escaped format emits a placeholder followed by the separator; with
                        // connCount 1 this appends {1}{0}.
                        formatter.AppendFormat("{{{0}}}{{0}}", connCount);
                        connCount++;
                        args.Add(new LocalizedString("PnpbDtm.DeviceModel.Strings", "Firmware.EIoConnectionType.IO_CONN_TYPE_REDUNDANT_PRIMARY", "fce81854-6819-46f9-9ceb-7da6c466116e",
                         "Redundant (primary) connection to '{0}' ({1})", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface",
                         xmlConnControllerName.Value, xmlConnControllerIP.Value));
                        break;
                    case EIoConnectionType.IO_CONN_TYPE_REDUNDANT_BACKUP:
                        formatter.AppendFormat("{{{0}}}{{0}}", connCount);
                        connCount++;
                        args.Add(new LocalizedString("PnpbDtm.DeviceModel.Strings", "Firmware.EIoConnectionType.IO_CONN_TYPE_REDUNDANT_BACKUP", "7d2a69e2-ff9e-4781-acd4-6f7ef11aab73",
                          "Redundant (backup) connection to '{0}' ({1})", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface",
                          xmlConnControllerName.Value, xmlConnControllerIP.Value));
                        break;
                    case EIoConnectionType.IO_CONN_TYPE_NON_REDUNDANT:
                        formatter.AppendFormat("{{{0}}}{{0}}", connCount);
                        connCount++;
                        args.Add(new LocalizedString("PnpbDtm.DeviceModel.Strings", "Firmware.EIoConnectionType.IO_CONN_TYPE_NON_REDUNDANT", "411fecb7-6d02-4ea6-a25e-0c72f10573d7",
                         "Nonredundant connection to '{0}' ({1})", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface",
                         xmlConnControllerName.Value, xmlConnControllerIP.Value));
                        break;
                    case EIoConnectionType.Unknown:
                        formatter.AppendFormat("{{{0}}}{{0}}", connCount);
                        connCount++;
                        args.Add(new LocalizedString("PnpbDtm.DeviceModel.Strings", "Firmware.EIoConnectionType.Unknown", "36f047f0-f759-4f30-935b-b365b5ff0a37",
                         "Connection (unknown type) to '{0}' ({1})", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface",
                         xmlConnControllerName.Value, xmlConnControllerIP.Value));
                        break;
                    default:
                        // Any other enum value appends nothing and is reported through DbC.Fail.
                        DbC.Fail(this, "Unknown connection type!", null);
                        break;
                }
            }

            // Each emitted entry adds at least six characters, so a non-empty formatter always
            // ends in the separator. Example: two entries give {1}{0}{2}{0}, trimmed to {1}{0}{2},
            // rendered with args [newline, first, second] as two lines.
            if (formatter.Length >= 3)
            {
                formatter.Length = formatter.Length - 3;  // Remove last "{0}"
                return new LocalizedStringValue(new UnlocalizedString(formatter.ToString(), args.ToArray()));
            }

            // Reached when the list was empty or every entry was skipped or was a supervisor
            // access connection.
            return new LocalizedStringValue("PnpbDtm.DeviceModel.Strings", "Firmware.EIoConnectionType.None", "50f4c675-e79c-464b-a1ee-b985d2f91693",
                "No active connection", "Firmware parameter. Text copied from firmware to keep DTM in sync. with web interface");
        }

        /// <summary>
        /// reverse filter procedure
        /// </summary>
        /// <param name="value">The value of the DTM parameter in device quality</param>
        /// <returns>The value of the device parameter in DTM quality</returns>
        public override CoDIAValue Reverse(CoDIAValue value)
        {
            // The conversion is one-way; Reverse only signals a contract failure and returns null.
            DbC.Fail(this, "Not implemented", null);
            return null;
        }

        /// <summary>
        /// Gets the data type of the input data.
        /// </summary>
        public override Type InputType
        {
            get { return typeof(ByteArrayValue); }
        }

        /// <summary>
        /// Gets the data type of the output data.
        /// </summary>
        public override Type OutputType
        {
            get { return typeof(LocalizedStringValue); }
        }

        #endregion
    }
}
