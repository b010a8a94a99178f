using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Jigfdt.COMInterop;
using Jigfdt.Fdt100;
using PWFdt12BaseDtm.Classes.Fdt12;

namespace Fdt12.Tests
{
    /// <summary>The frame's side of an FDT 1.2 DTM: its container (data-set lock, save request, events) and the property bag it keeps the DTM's data in.</summary>
    internal sealed class FrameContainer : IFdtContainer, IDtmEvents
    {
        public readonly PropertyBag Bag = new PropertyBag();
        public readonly List<string> ParameterChanged = new List<string>();
        public UCOMIPersistPropertyBag Dtm;
        public int Locks;

        public string GetXmlSchemaPath() => "";

        public bool LockDataSet(string systemTag)
        {
            Locks++;
            return true;
        }

        public bool UnlockDataSet(string systemTag)
        {
            Locks--;
            return true;
        }

        /// <summary>As a frame does: saves the DTM into its property bag.</summary>
        public bool SaveRequest(string systemTag)
        {
            Dtm.Save(Bag, true, true);
            return true;
        }

        public void OnOnlineStateChanged(string systemTag, bool onlineState)
        {
        }

        public void OnParameterChanged(string systemTag, string parameter) => ParameterChanged.Add(parameter);

        public void OnPreparedToRelease(string systemTag)
        {
        }

        public void OnPreparedToReleaseCommunication(string systemTag)
        {
        }

        public void OnApplicationClosed(string invokeId) { }
        public void OnChannelFunctionChanged(string systemTag, string channelPath) { }
        public void OnDownloadFinished(string invokeId, bool success) { }
        public void OnErrorMessage(string systemTag, string errorMessage) { }
        public void OnFunctionChanged(string systemTag) { }
        public void OnInvokedFunctionFinished(string invokeId, bool success) { }
        public void OnPrint(string systemTag, string functionCall) { }
        public void OnProgress(string systemTag, string title, short percent, bool show) { }
        public void OnScanResponse(string invokeId, string response) { }
        public void OnUploadFinished(string invokeId, bool success) { }

        /// <summary>The FDT user information document that the frame passes to Config.</summary>
        public static string UserInfo(string userLevel) =>
            "<FDT xmlns=\"x-schema:FDTUserInformationSchema.xml\"><FDTUserInformation userName=\"test\" userLevel=\"" + userLevel + "\" administrator=\"0\" oemService=\"0\"/></FDT>";

        /// <summary>
        /// As the frame does: takes a device type out of the DTM's information document and hands it back to
        /// InitNew wrapped in an FDT document.
        /// </summary>
        public static string DeviceTypeDocument(XElement deviceType) =>
            new XElement(XName.Get("FDT", PWDtmXmlBase.CXMLINFORMATION), new XAttribute(XNamespace.Xmlns + "fdt", PWDtmXmlBase.CXMLDATATYPES), deviceType).ToString();

        public static XNamespace Fdt => PWDtmXmlBase.CXMLDATATYPES;
    }

    /// <summary>COM property bag of the frame: named values.</summary>
    internal sealed class PropertyBag : UCOMIPropertyBag
    {
        public readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public void Read(string pszPropName, out object pVar, UCOMIErrorLog pErrorLog)
        {
            Values.TryGetValue(pszPropName, out pVar);
        }

        public void Write(string pszPropName, ref object pVar)
        {
            Values[pszPropName] = pVar;
        }
    }

    /// <summary>A DTM on the base classes of 033, as a product DTM builds one: one device type that needs HART from its parent and offers HART FSK on one channel.</summary>
    public sealed class TestDtm : PWDtmBase
    {
        public const string HartFsk = "98503B8F-0FFB-4EB7-BB67-F4D6BD16DB8D";
        public const string Hart = "036D1498-387B-11D4-86E1-00E0987270B9";
        public const string DeviceTypeName = "Test Converter";

        protected override PWDtmInformationBase FactoryCreateDtmInformation()
        {
            var deviceType = new PWDtmDeviceType(DeviceTypeName, "Test vendor", "", "", "", "1.2.3", new DateTime(2026, 7, 6), enumDtmAccess.ReadWrite,
                                                 new[] { new PWDtmBusCategory(HartFsk, "HART FSK", enumDtmCommunicationType.MASTER),
                                                         new PWDtmBusCategory(Hart, "HART", enumDtmCommunicationType.SLAVE) },
                                                 1033, 1031);
            return new PWDtmInformationBase("Test DTM", "Test vendor", "1.2.3", new DateTime(2026, 7, 6), enumDtmAccess.ReadWrite, new[] { deviceType });
        }

        protected override PWDtmFdtChannelBase[] FactoryGetChannelList()
        {
            return new PWDtmFdtChannelBase[] { new PWDtmFdtChannelCommBase(this, "Channel", HartFsk) };
        }
    }
}
