/*
 * Reads the requested scan mode and bus category from the ScanMode element of an FDT document,
 * reporting failure through the return value instead of exceptions.
 */
using System;
using System.Xml;
using BrinoLin.Infrastructure.Logging;

namespace PrireLin.Services.Extensions.Fdt.Helper
{
    public static class FDTTopologyScanRequest
    {
        /// <summary>
        /// Member names must match the scanMode attribute text exactly, because Enum.Parse maps the
        /// text onto these names.
        /// </summary>
        public enum EScanMode
        {
            allAddresses,
            openGUI,
            // A scan of one segment of the channel (the PnpbDtm FDT adapter, 085, handles it).
            FromSegmentPlus1,
        }

        public static bool ParseScanMode(FdtXmlDocument doc, out EScanMode mode, out string busCategory)
        {
            // Defaults are set first so both out values are defined on every return, including a
            // missing element or a parse failure.
            mode = EScanMode.allAddresses;
            busCategory = string.Empty;

            try
            {
                XmlElement scanRequestElement = doc.SelectSingleNode("/default:FDT/default:ScanMode") as XmlElement;
                if (scanRequestElement == null)
                    return false;

                mode = (EScanMode)Enum.Parse(typeof(EScanMode), scanRequestElement.GetAttribute("scanMode"));
                busCategory = scanRequestElement.GetAttribute("busCategory", "x-schema:FDTDataTypesSchema.xml");
            }
            catch (Exception e)
            {
                Log.Warn(typeof(FDTTopologyScanRequest), "Exception while parsing document " + doc.OuterXml, e);
                return false;
            }
            return true;
        }
    }
}
