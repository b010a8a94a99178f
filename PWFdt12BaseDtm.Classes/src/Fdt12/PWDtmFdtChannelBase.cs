/*
 * Represents one named channel of a DTM and answers the frame application's channel queries.
 * GetChannelPath, GetChannelParameters and SetChannelParameters each first call CheckFdtState with
 * Configured, CommunicationSet, GoingOnline, Online and GoingOffline, then delegate to a protected
 * Internal method that derived classes can override. If the check or the Internal method throws,
 * the exception is logged and the caller gets an empty string or false. The parameter document
 * wraps the output of AddXml in an FDT root.
 */
using System.IO;
using System.Xml;

using Jigfdt.Fdt100;

using PWFdt12BaseDtm.Classes.General;

namespace PWFdt12BaseDtm.Classes.Fdt12
{
    public class PWDtmFdtChannelBase : PWDtmXmlBase, IFdtChannel
    {
        public string Name { get; private set; } = "";

        /// <summary>
        /// PWDtmFdtChannelBase
        /// </summary>
        public PWDtmFdtChannelBase(PWDtmBase dtm, string name)
        {
            Dtm = dtm;
            Name = name;
        }

        /// <summary>
        /// After disposal Dtm is null, so AddXml throws, and the public methods log the failure and
        /// return their defaults.
        /// </summary>
        protected override bool Dispose(bool disposing)
        {
            Dtm = null;
            return base.Dispose(disposing);
        }

        public PWDtmBase Dtm { get; private set; }

        public override void AddXml(XmlWriter xw)
        {
            xw.WriteStartElement("FDTChannelType");
            {
                xw.WriteStartElement("VersionInformation", CXMLDATATYPES);
                {
                    // Vendor, version and date come from the owning DTM's device type, while the
                    // name is the channel's own. The date is written in yyyy-MM-dd form.
                    PWDtmDeviceType deviceType = Dtm.DeviceType;
                    xw.WriteAttributeString("name", this.Name);
                    xw.WriteAttributeString("vendor", deviceType.DeviceVendor);
                    xw.WriteAttributeString("version", deviceType.Version);
                    xw.WriteAttributeString("date", deviceType.VersionDate.ToString("yyyy-MM-dd"));
                }
                xw.WriteEndElement();
            }
            xw.WriteEndElement();
            // FDTBasicChannel is written as a sibling after FDTChannelType, not inside it. Both
            // its tag and id attributes hold the channel name and are qualified with
            // CXMLDATATYPES.
            xw.WriteStartElement("FDTBasicChannel");
            xw.WriteAttributeString("tag", CXMLDATATYPES, this.Name);
            xw.WriteAttributeString("id", CXMLDATATYPES, this.Name);
            xw.WriteEndElement();
        }

        public virtual string GetChannelPath()
        {
            string result = "";
            Log.TraceIn();
            try
            {
                Dtm.CheckFdtState(enumFdtState.Configured, enumFdtState.CommunicationSet, enumFdtState.GoingOnline, enumFdtState.Online, enumFdtState.GoingOffline);

                result = InternalGetChannelPath();
            }
            catch (System.Exception ex)
            {
                Log.TraceException(ex);
            }
            Log.TraceOut();
            return result;
        }

        protected virtual string InternalGetChannelPath()
        {
            // For example, a DTM with SystemTag "Dev1" and a channel named "Ch0" gives "Dev1/Ch0".
            return this.Dtm.SystemTag + "/" + this.Name;
        }

        public virtual string GetChannelParameters(string parameterPath, string protocolId)
        {
            string result = "";
            Log.TraceIn();
            try
            {
                Dtm.CheckFdtState(enumFdtState.Configured, enumFdtState.CommunicationSet, enumFdtState.GoingOnline, enumFdtState.Online, enumFdtState.GoingOffline);

                result = InternalGetChannelParameters(parameterPath, protocolId);
            }
            catch (System.Exception ex)
            {
                Log.TraceException(ex);
            }
            Log.TraceOut();
            return result;
        }

        protected virtual string InternalGetChannelParameters(string parameterPath, string protocolId)
        {
            string result = "";
            // Create the XmlWriterSettings.
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.ConformanceLevel = ConformanceLevel.Document;

            using (StringWriter sw = new StringWriter())
            {
                using (XmlWriter xw = XmlWriter.Create(sw, settings))
                {
                    // The root takes CXMLCHANNELPARAMETER as its namespace and declares the fdt
                    // prefix for CXMLDATATYPES, so the AddXml output sits inside that root.
                    xw.WriteStartElement("FDT", CXMLCHANNELPARAMETER);
                    xw.WriteAttributeString("fdt", "http://www.w3.org/2000/xmlns/", CXMLDATATYPES);
                    AddXml(xw);
                    xw.WriteEndElement();
                }
                result = sw.ToString();
            }
            return result;
        }

        public virtual bool SetChannelParameters(string parameterPath, string protocolId, string XmlDocument)
        {
            bool result = false;
            Log.TraceIn();
            try
            {
                Dtm.CheckFdtState(enumFdtState.Configured, enumFdtState.CommunicationSet, enumFdtState.GoingOnline, enumFdtState.Online, enumFdtState.GoingOffline);
                result = InternalSetChannelParameters(parameterPath, protocolId, XmlDocument);
            }
            catch (System.Exception ex)
            {
                Log.TraceException(ex);
            }
            Log.TraceOut();
            return result;
        }

        /// <summary>
        /// Accepts any input and returns true without reading it.
        /// </summary>
        protected virtual bool InternalSetChannelParameters(string parameterPath, string protocolId, string XmlDocument)
        {
            return true;
        }
    }
}
