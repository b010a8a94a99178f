// Stand-in for the FDT container runtime (OEMFDTContainer): the Obtanor DPV1 communication channel that the
// container hands to an FDT 1.2 DTM whose parent channel no communication DTM of the repository serves. It is
// the FDT 1.2 IFdtCommunication of that parent: it reads the FDT Obtanor DPV1 communication documents (connect,
// disconnect, abort, DPV1 read and write), passes them to the Obtanor stations of a segment (a device stand-in
// implements IObtanorDpv1Station) and answers through the child's IFdtCommunicationEvents, on a worker thread of
// its own, in the order the requests came. It answers nothing itself: what a read returns is what the station holds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Xml;
using Jigfdt.Fdt100;

namespace OEMFDTContainer.Runtime
{
    /// <summary>An Obtanor DP station as the channel reaches it: DPV1 reads and writes of slot and index.</summary>
    public interface IObtanorDpv1Station
    {
        /// <summary>Reads a record; false with the DPV1 error code (decode, code 1, code 2) when the station refuses.</summary>
        bool Read(byte slot, byte index, out byte[] data, out byte[] errorCode);

        /// <summary>Writes a record; false with the DPV1 error code when the station refuses.</summary>
        bool Write(byte slot, byte index, byte[] data, out byte[] errorCode);
    }

    /// <summary>The Obtanor DP segment behind a channel: the station at a bus address, null where none answers.</summary>
    public interface IObtanorDpv1Segment
    {
        IObtanorDpv1Station FindStation(byte busAddress);
    }

    /// <summary>
    /// The FDT 1.2 Obtanor DPV1 channel of the container: one connection per ConnectRequest (its communication
    /// reference is "CR" and a number), transactions only on an open connection.
    /// </summary>
    public class ObtanorDpv1Channel : IFdtChannel, IFdtCommunication, IDisposable
    {
        /// <summary>The FDT protocol id of Obtanor DP (DPV1).</summary>
        public const string ObtanorProtocolId = "036D1499-387B-11D4-86E1-00E0987270B9";
        private const string Dpv1Namespace = "x-schema:FDTObtanorDPV1CommunicationSchema.xml";
        private const string DataTypesNamespace = "x-schema:FDTDataTypesSchema.xml";

        private class Connection
        {
            internal IFdtCommunicationEvents Callback;
            internal byte Api;
            internal byte BusAddress;
        }

        private readonly string m_Path;
        private readonly IObtanorDpv1Segment m_Segment;
        private readonly Dictionary<string, Connection> m_Connections = new Dictionary<string, Connection>();
        private readonly Queue<Action> m_Work = new Queue<Action>();
        private readonly Thread m_Worker;
        private int m_NextReference;
        private bool m_Disposed;

        public ObtanorDpv1Channel(string channelPath, IObtanorDpv1Segment segment)
        {
            if (segment == null)
            {
                throw new ArgumentNullException(nameof(segment));
            }
            m_Path = channelPath ?? "";
            m_Segment = segment;
            m_Worker = new Thread(Work) { IsBackground = true, Name = "Obtanor channel " + m_Path };
            m_Worker.Start();
        }

        /// <summary>Hands the channel to a DTM as its parent communication (FDT 1.2 IDtm.SetCommunication).</summary>
        public bool Attach(IDtm dtm)
        {
            return dtm.SetCommunication(this);
        }

        /// <summary>The communication references of the open connections.</summary>
        public string[] OpenConnections
        {
            get
            {
                lock (m_Connections)
                {
                    return new List<string>(m_Connections.Keys).ToArray();
                }
            }
        }

        /// <summary>Ends every open connection from the channel's side: each child gets OnAbort.</summary>
        public void AbortConnections()
        {
            List<KeyValuePair<string, Connection>> aborted;
            lock (m_Connections)
            {
                aborted = new List<KeyValuePair<string, Connection>>(m_Connections);
                m_Connections.Clear();
            }
            foreach (KeyValuePair<string, Connection> c in aborted)
            {
                Enqueue(() => c.Value.Callback.OnAbort(c.Key));
            }
        }

        #region IFdtChannel

        public string GetChannelPath() => m_Path;

        public string GetChannelParameters(string parameterPath, string protocolId) => "";

        public bool SetChannelParameters(string parameterPath, string protocolId, string xmlDocument) => false;

        #endregion

        #region IFdtCommunication

        public string GetSupportedProtocols()
        {
            return "<FDT xmlns=\"x-schema:DTMProtocolsSchema.xml\" xmlns:fdt=\"" + DataTypesNamespace + "\"><fdt:Protocols><fdt:Protocol fdt:protocolId=\"" + ObtanorProtocolId + "\" fdt:name=\"Obtanor DPV1\"/></fdt:Protocols></FDT>";
        }

        public bool ConnectRequest(IFdtCommunicationEvents callBack, string invokeId, string protocolId, string fieldbusFrame)
        {
            XmlElement request = Parse(fieldbusFrame, "ConnectRequest");
            if (callBack == null || request == null || (!string.IsNullOrEmpty(protocolId) && !IsObtanor(protocolId)))
            {
                return false;
            }
            byte api, address;
            if (!TryByte(request, "api", out api) || !TryByte(request, "busAddress", out address))
            {
                return false;
            }
            Enqueue(() =>
            {
                XmlDocument response;
                if (m_Segment.FindStation(address) == null)
                {
                    response = Error("", "", "noConnection", "No station answers at bus address " + address.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    string reference = "CR" + Interlocked.Increment(ref m_NextReference).ToString(CultureInfo.InvariantCulture);
                    lock (m_Connections)
                    {
                        m_Connections[reference] = new Connection { Callback = callBack, Api = api, BusAddress = address };
                    }
                    response = Response("ConnectResponse", reference);
                    SetAttributes((XmlElement)response.DocumentElement.FirstChild, "api", api, "busAddress", address,
                        "errorCode", "00", "maxLenDataUnit", 240);
                }
                callBack.OnConnectResponse(invokeId, response.OuterXml);
            });
            return true;
        }

        public bool DisconnectRequest(string invokeId, string fieldbusFrame)
        {
            XmlElement request = Parse(fieldbusFrame, "DisconnectRequest");
            if (request == null)
            {
                return false;
            }
            string reference = request.GetAttribute("communicationReference");
            Connection connection;
            lock (m_Connections)
            {
                if (!m_Connections.TryGetValue(reference, out connection))
                {
                    return false;
                }
                m_Connections.Remove(reference);
            }
            Enqueue(() =>
            {
                XmlDocument response = Response("DisconnectResponse", reference);
                SetAttributes((XmlElement)response.DocumentElement.FirstChild, "api", connection.Api, "busAddress", connection.BusAddress, "errorCode", "00");
                connection.Callback.OnDisconnectResponse(invokeId, response.OuterXml);
            });
            return true;
        }

        /// <summary>The child ends its connection; the channel does not answer an abort.</summary>
        public void Abort(string communicationReference)
        {
            lock (m_Connections)
            {
                m_Connections.Remove(communicationReference ?? "");
            }
        }

        public bool TransactionRequest(string invokeId, string fieldbusFrame)
        {
            XmlElement request = Parse(fieldbusFrame, "ReadRequest") ?? Parse(fieldbusFrame, "WriteRequest");
            byte slot, index;
            if (request == null || !TryByte(request, "slot", out slot) || !TryByte(request, "index", out index))
            {
                return false;
            }
            string reference = request.GetAttribute("communicationReference");
            Connection connection;
            lock (m_Connections)
            {
                if (!m_Connections.TryGetValue(reference, out connection))
                {
                    return false;
                }
            }
            bool write = request.LocalName == "WriteRequest";
            byte[] written = write ? ReadCommunicationData(request) : null;
            Enqueue(() =>
            {
                XmlDocument response;
                IObtanorDpv1Station station = m_Segment.FindStation(connection.BusAddress);
                byte[] data = null, errorCode = null;
                bool done = station != null && (write ? station.Write(slot, index, written, out errorCode) : station.Read(slot, index, out data, out errorCode));
                if (station == null)
                {
                    response = Error("", reference, "timeout", "The station at bus address " + connection.BusAddress.ToString(CultureInfo.InvariantCulture) + " does not answer");
                }
                else
                {
                    response = Response(write ? "WriteResponse" : "ReadResponse", reference);
                    XmlElement element = (XmlElement)response.DocumentElement.FirstChild;
                    SetAttributes(element, "slot", slot, "index", index, "errorCode", done ? "00" : Hex(errorCode));
                    if (done && !write)
                    {
                        XmlElement commData = response.CreateElement("fdt", "CommunicationData", DataTypesNamespace);
                        commData.SetAttribute("byteArray", Hex(data));
                        element.AppendChild(commData);
                    }
                }
                connection.Callback.OnTransactionResponse(invokeId, response.OuterXml);
            });
            return true;
        }

        public bool SequenceBegin(string fieldbusFrame) => false;

        public bool SequenceEnd(string fieldbusFrame) => false;

        public bool SequenceStart(string fieldbusFrame) => false;

        #endregion

        public void Dispose()
        {
            lock (m_Work)
            {
                m_Disposed = true;
                Monitor.PulseAll(m_Work);
            }
        }

        private void Enqueue(Action action)
        {
            lock (m_Work)
            {
                m_Work.Enqueue(action);
                Monitor.PulseAll(m_Work);
            }
        }

        private void Work()
        {
            while (true)
            {
                Action action;
                lock (m_Work)
                {
                    while (m_Work.Count == 0 && !m_Disposed)
                    {
                        Monitor.Wait(m_Work);
                    }
                    if (m_Work.Count == 0)
                    {
                        return;
                    }
                    action = m_Work.Dequeue();
                }
                action();
            }
        }

        private static bool IsObtanor(string protocolId)
        {
            return string.Equals(protocolId.Trim('{', '}', ' '), ObtanorProtocolId, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The request element of a DPV1 document, null when the document is not one of that kind.</summary>
        private static XmlElement Parse(string fieldbusFrame, string element)
        {
            if (string.IsNullOrEmpty(fieldbusFrame))
            {
                return null;
            }
            var doc = new XmlDocument();
            try
            {
                doc.LoadXml(fieldbusFrame);
            }
            catch (XmlException)
            {
                return null;
            }
            if (doc.DocumentElement == null || doc.DocumentElement.NamespaceURI != Dpv1Namespace)
            {
                return null;
            }
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                if (node is XmlElement e && e.LocalName == element && e.NamespaceURI == Dpv1Namespace)
                {
                    return e;
                }
            }
            return null;
        }

        private static bool TryByte(XmlElement element, string attribute, out byte value)
        {
            return byte.TryParse(element.GetAttribute(attribute), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        }

        private static byte[] ReadCommunicationData(XmlElement request)
        {
            foreach (XmlNode node in request.ChildNodes)
            {
                if (node is XmlElement e && e.LocalName == "CommunicationData" && e.NamespaceURI == DataTypesNamespace)
                {
                    string hex = e.GetAttribute("byteArray").Replace(" ", "").Replace(",", "");
                    var data = new byte[hex.Length / 2];
                    for (int i = 0; i < data.Length; i++)
                    {
                        data[i] = byte.Parse(hex.Substring(2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                    }
                    return data;
                }
            }
            return new byte[0];
        }

        private static string Hex(byte[] data)
        {
            var text = new StringBuilder();
            foreach (byte b in data ?? new byte[0])
            {
                text.Append(b.ToString("X2", CultureInfo.InvariantCulture));
            }
            return text.ToString();
        }

        private static XmlDocument NewDocument()
        {
            var doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", null, null));
            XmlElement root = doc.CreateElement("FDT", Dpv1Namespace);
            root.SetAttribute("xmlns:fdt", DataTypesNamespace);
            doc.AppendChild(root);
            return doc;
        }

        private static XmlDocument Response(string element, string reference)
        {
            XmlDocument doc = NewDocument();
            XmlElement e = doc.CreateElement(element, Dpv1Namespace);
            e.SetAttribute("communicationReference", reference);
            doc.DocumentElement.AppendChild(e);
            return doc;
        }

        private static XmlDocument Error(string tag, string reference, string communicationError, string descriptor)
        {
            XmlDocument doc = NewDocument();
            XmlElement e = doc.CreateElement("fdt", "CommunicationError", DataTypesNamespace);
            e.SetAttribute("communicationError", communicationError);
            e.SetAttribute("tag", tag);
            e.SetAttribute("communicationReference", reference);
            e.SetAttribute("descriptor", descriptor);
            doc.DocumentElement.AppendChild(e);
            return doc;
        }

        private static void SetAttributes(XmlElement element, params object[] nameValues)
        {
            for (int i = 0; i < nameValues.Length; i += 2)
            {
                element.SetAttribute((string)nameValues[i], Convert.ToString(nameValues[i + 1], CultureInfo.InvariantCulture));
            }
        }
    }
}
