using Jigfdt.Fdt100;
using PWFdt12BaseDtm.Classes.General;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace PWFdt12BaseDtm.Classes.Fdt12
{
	public class PWDtmFdtChannelCommBase : PWDtmFdtChannelBase, IFdtCommunication, IFdtChannelSubTopology
	{
		/// <summary>
		/// Holds connections between the connect request and its response, keyed by invoke id; keys
		/// compare case-insensitively.
		/// </summary>
		protected Dictionary<string, PWDtmConnectionBase> InitializedConnectionList { get; } = new Dictionary<string, PWDtmConnectionBase>(StringComparer.InvariantCultureIgnoreCase);
		/// <summary>
		/// Holds established connections keyed by the communication reference returned in the
		/// connect response, also case-insensitive.
		/// </summary>
		protected Dictionary<string, PWDtmConnectionBase> ConnectionList { get; } = new Dictionary<string, PWDtmConnectionBase>(StringComparer.InvariantCultureIgnoreCase);

		/// <summary>
		/// The first protocol id is always stored at index 0, followed by any extra ids, e.g. ("A",
		/// "B", "C") gives {A, B, C}.
		/// </summary>
		public PWDtmFdtChannelCommBase(PWDtmBase dtm, string name, string protocolid, params string[] protocolidlist)
				: base(dtm, name)
		{
			if (protocolidlist == null || protocolidlist.Length == 0)
			{
				ProtocolIdList = new string[] { protocolid };
			}
			else
			{
				ProtocolIdList = new string[1 + protocolidlist.Length];
				ProtocolIdList[0] = protocolid;
				for (int i = 0; i < protocolidlist.Length; i++)
				{
					ProtocolIdList[i + 1] = protocolidlist[i];
				}
			}
		}

		public string[] ProtocolIdList { get; private set; }

		public List<string> GetChildSystemTagList()
		{
			List<string> childsystemtaglist = new List<string>();

			// If the container does not implement topology, an empty list is returned, not null.
			IFdtTopology topology = Dtm.FdtContainer as IFdtTopology;
			if (topology != null)
			{
				string childsystemtaglistxml = topology.GetChildNodes(Dtm.SystemTag, InternalGetChannelPath());
				if (!String.IsNullOrEmpty(childsystemtaglistxml))
				{
					//Get a list with all child system tags
					XmlHelper xmlhelper = new XmlHelper(PWDtmXmlBase.NamespaceList);
					xmlhelper.XmlStream = childsystemtaglistxml;
					XmlNodeList xmlnodelist = xmlhelper.SelectNodes("//x:FDT/x:DtmChildList/x:DtmSystemTagList/x:DtmSystemTag",
						xmlhelper.NamespaceManager);
					if (xmlnodelist != null && xmlnodelist.Count > 0)
					{
						foreach (XmlElement xe in xmlnodelist)
						{
							childsystemtaglist.Add(xe.GetAttribute("systemTag"));
						}
					}
				}
			}

			return childsystemtaglist;
		}

		/// <summary>
		/// get CommunicationReference from FieldbusFrame
		/// </summary>
		public static string GetCommunicationReference(string fieldbusframe, string elementname)
		{
			string communicationreference = "";

			XmlHelper xmlhelper = new XmlHelper(PWDtmXmlBase.NamespaceList);
			xmlhelper.XmlStream = fieldbusframe;

			// Without an element name, the first direct child of FDT that carries the attribute is
			// used, which lets transaction frames of any element name be routed.
			if (String.IsNullOrEmpty(elementname))
			{
				//Search the first element with communicationReference attribute
				XmlNode xn = xmlhelper.SelectSingleNode("//x:FDT");
				XmlElement xe = xn as XmlElement;
				if (xe != null && xe.ChildNodes.Count > 0)
				{
					foreach (XmlNode xnd in xe.ChildNodes)
					{
						if (xnd is XmlElement)
						{
							XmlElement xedr = xnd as XmlElement;
							if (xedr.HasAttribute("communicationReference"))
							{
								communicationreference = xedr.Attributes["communicationReference"].Value;
								break;
							}
						}
					}
				}
			}
			else
			{
				// The element name is pasted into the XPath unescaped, so it must be a plain
				// element name.
				XmlNode xn = xmlhelper.SelectSingleNode("//x:FDT/x:" + elementname + "/@communicationReference");
				if (xn != null)
				{
					communicationreference = xn.Value;
				}
			}
			return communicationreference;
		}

		public bool IsValidProtocolId(string protocolid)
		{
			bool bresult = false;
			foreach (string pid in ProtocolIdList)
			{
				// Comparison ignores case, matching the case-insensitive connection dictionaries.
				if (String.Compare(pid, protocolid, true) == 0)
				{
					bresult = true;
					break;
				}
			}
			return bresult;
		}

		/// <summary>
		/// (Optional function) Abort a communication request
		/// </summary>
		public virtual void Abort(string fieldbusFrame)
		{
			Log.TraceIn();
			try
			{
				InternalAbort(fieldbusFrame);
			}
			catch (Exception ex)
			{
				Log.TraceException(ex);
			}
			Log.TraceOut();
		}
		protected virtual void InternalAbort(string fieldbusFrame)
		{
			string communicationreference = GetCommunicationReference(fieldbusFrame, "Abort");
			PWDtmConnectionBase connection = null;
			lock (ConnectionList)
			{
				if (ConnectionList.ContainsKey(communicationreference))
				{
					connection = ConnectionList[communicationreference];
				}
			}
			if (connection != null)
			{
				connection.Abort(fieldbusFrame);
			}
		}

		/// <summary>
		/// Initializes a communication starting from the DTM.
		/// </summary>
		public bool ConnectRequest(IFdtCommunicationEvents callBack, string invokeid, string protocolId, string fieldbusFrame)
		{
			bool bresult = false;
			Log.TraceIn();
			try
			{
				Log.WriteLine("InvokeId: " + invokeid);
				Log.WriteLine("protocolId: " + protocolId);
				Log.WriteLine("fieldbusFrame: " + fieldbusFrame);

				if (callBack == null)
				{
					throw new ArgumentNullException("callBack");
				}
				if (!IsValidProtocolId(protocolId))
				{
					throw new ArgumentException("Not supported protocolId");
				}

				bresult = InternalConnectRequest(callBack, invokeid, protocolId, fieldbusFrame);
				Log.WriteLine("RETURN: " + bresult.ToString());
			}
			catch (Exception ex)
			{
				Log.TraceException(ex);
			}
			Log.TraceOut();
			return bresult;
		}
		protected virtual bool InternalConnectRequest(IFdtCommunicationEvents callBack, string invokeId, string protocolId, string fieldbusFrame)
		{
			bool bresult = false;

			PWDtmConnectionBase connection = Dtm.FactoryCreateConnenction(Dtm, this, callBack, protocolId);

			if (connection != null)
			{
				lock (InitializedConnectionList)
				{
					// Registered before Connect so a response arriving during Connect can already
					// find the connection by invoke id.
					InitializedConnectionList[invokeId] = connection;
				}
				bresult = connection.Connect(invokeId, fieldbusFrame);
				if (!bresult)
				{
					// A failed connect leaves no pending entry behind.
					lock (InitializedConnectionList)
					{
						InitializedConnectionList.Remove(invokeId);
					}
				}
			}

			return bresult;
		}
		/// <summary>
		/// Moves the connection from the pending list to the active list; a response with no
		/// communication reference drops the connection from both.
		/// </summary>
		public virtual void InternalOnConnectResponse(string invokeId, string response)
		{
			//Find the connection to the invokeId
			PWDtmConnectionBase connection = null;
			lock (InitializedConnectionList)
			{
				if (InitializedConnectionList.ContainsKey(invokeId))
				{
					connection = InitializedConnectionList[invokeId];
					InitializedConnectionList.Remove(invokeId);
				}
			}
			if (connection != null)
			{
				connection.CommunicationReference = GetCommunicationReference(response, "ConnectResponse");
				if (!string.IsNullOrEmpty(connection.CommunicationReference))
				{
					lock (ConnectionList)
					{
						// A duplicate reference replaces the previous connection.
						ConnectionList[connection.CommunicationReference] = connection;
					}
				}
			}
		}

		/// <summary>
		/// Disconnect 
		/// </summary>
		public virtual bool DisconnectRequest(string invokeId, string fieldbusFrame)
		{
			bool bresult = false;
			Log.TraceIn();
			try
			{
				bresult = InternalDisconnectRequest(invokeId, fieldbusFrame);
			}
			catch (Exception ex)
			{
				Log.TraceException(ex);
			}
			Log.TraceOut();
			return bresult;
		}
		protected virtual bool InternalDisconnectRequest(string invokeId, string fieldbusFrame)
		{
			bool bresult = false;
			string communicationreference = GetCommunicationReference(fieldbusFrame, "DisconnectRequest");
			PWDtmConnectionBase connection = null;
			lock (ConnectionList)
			{
				if (ConnectionList.ContainsKey(communicationreference))
				{
					connection = ConnectionList[communicationreference];
				}
			}
			if (connection != null)
			{
				// The connection is removed only if Disconnect reports success; otherwise it stays
				// routable.
				bresult = connection.Disconnect(invokeId, fieldbusFrame);
				//Remove connection
				if (bresult)
				{
					lock (ConnectionList)
					{
						if (ConnectionList.ContainsKey(communicationreference))
						{
							ConnectionList.Remove(communicationreference);
						}
					}
				}
			}
			return bresult;
		}

		/// <summary>
		/// Returns all protocol supported by th DTM in the context provided by the calling FDT Container.
		/// This functions is used  by the Container  to determine those protocols supported by the DTM in addition to those indicated in the Protocols parameter in the DTM Protocols XML Schema.
		/// </summary>
		public virtual string GetSupportedProtocols()
		{
			string fieldbusFrame = "";
			Log.TraceIn();
			try
			{
				fieldbusFrame = InternalGetSupportedProtocols();
			}
			catch (Exception ex)
			{
				Log.TraceException(ex);
			}
			Log.WriteLine(fieldbusFrame);
			Log.TraceOut();
			return fieldbusFrame;
		}
		/// <summary>
		/// Writes one BusCategory per entry of ProtocolIdList, each marked as a supported
		/// communication type.
		/// </summary>
		protected virtual string InternalGetSupportedProtocols()
		{
			string fieldbusFrame = "";
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.ConformanceLevel = ConformanceLevel.Document;
			using (StringWriter strwriter = new StringWriter())
			{
				// The writer must be disposed before reading the string writer, or the output may
				// be incomplete.
				using (XmlWriter xw = XmlWriter.Create(strwriter, settings))
				{
					xw.WriteStartElement("FDT");
					xw.WriteStartElement("BusCategories", PWDtmXmlBase.CXMLDATATYPES);
					{
						foreach (string bx in ProtocolIdList)
						{
							xw.WriteStartElement("BusCategory", PWDtmXmlBase.CXMLDATATYPES);
							xw.WriteAttributeString("busCategory", bx);
							xw.WriteStartElement("CommunicationTypeEntry", PWDtmXmlBase.CXMLDATATYPES);
							{
								xw.WriteAttributeString("communicationType", "supported");
							}
							xw.WriteEndElement(); //CommunicationTypeEntry
							xw.WriteEndElement(); //BusCategory
						}
					}
					xw.WriteEndElement(); //BusCategories
					xw.WriteEndElement(); //FDT
				}
				fieldbusFrame = strwriter.ToString();
			}
			return fieldbusFrame;
		}

		/// <summary>
		/// Begins a frame sequence, for example, to allow transactions across different parts of the communication path.
		/// </summary>
		public virtual bool SequenceBegin(string fieldbusFrame)
		{
			bool bresult = false;
			Log.TraceIn();
			try
			{
				bresult = InternalSequenceBegin(fieldbusFrame);
			}
			catch (Exception ex)
			{
				Log.TraceException(ex);
			}
			Log.TraceOut();
			return bresult;
		}
		protected virtual bool InternalSequenceBegin(string fieldbusFrame)
		{
			bool bresult = false;
			string communicationreference = GetCommunicationReference(fieldbusFrame, "SequenceBegin");
			PWDtmConnectionBase connection = null;
			lock (ConnectionList)
			{
				if (ConnectionList.ContainsKey(communicationreference))
				{
					connection = ConnectionList[communicationreference];
				}
			}
			if (connection != null)
			{
				bresult = connection.SequenceBegin(fieldbusFrame);
			}
			return bresult;
		}

		/// <summary>
		/// Ends a frame sequence. This procedure is used to end a defined frame sequence, for instance, for transactions accros different parts of the communication path
		/// </summary>
		public virtual bool SequenceEnd(string fieldbusFrame)
		{
			bool bresult = false;
			Log.TraceIn();
			try
			{
				bresult = InternalSequenceEnd(fieldbusFrame);
			}
			catch (Exception ex)
			{
				Log.TraceException(ex);
			}
			Log.TraceOut();
			return bresult;
		}
		protected virtual bool InternalSequenceEnd(string fieldbusFrame)
		{
			bool bresult = false;
			string communicationreference = GetCommunicationReference(fieldbusFrame, "SequenceEnd");
			PWDtmConnectionBase connection = null;
			lock (ConnectionList)
			{
				if (ConnectionList.ContainsKey(communicationreference))
				{
					connection = ConnectionList[communicationreference];
				}
			}
			if (connection != null)
			{
				bresult = connection.SequenceEnd(fieldbusFrame);
			}
			return bresult;
		}

		/// <summary>
		/// Begins a frame sequence. This procedure is used to begin a defined frame sequence, for instance, for transactions accros different parts of the communication path.
		/// These frames are made of several TransactionRequests
		/// </summary>
		public virtual bool SequenceStart(string fieldbusFrame)
		{
			bool bresult = false;
			Log.TraceIn();
			try
			{
				bresult = InternalSequenceStart(fieldbusFrame);
			}
			catch (Exception ex)
			{
				Log.TraceException(ex);
			}
			Log.TraceOut();
			return bresult;
		}
		protected virtual bool InternalSequenceStart(string fieldbusFrame)
		{
			bool bresult = false;
			string communicationreference = GetCommunicationReference(fieldbusFrame, "SequenceStart");
			PWDtmConnectionBase connection = null;
			lock (ConnectionList)
			{
				if (ConnectionList.ContainsKey(communicationreference))
				{
					connection = ConnectionList[communicationreference];
				}
			}
			if (connection != null)
			{
				bresult = connection.SequenceStart(fieldbusFrame);
			}
			return bresult;
		}

		/// <summary>
		/// transaction request
		/// </summary>
		public virtual bool TransactionRequest(string invokeid, string fieldbusFrame)
		{
			bool bresult = false;
			Log.TraceIn();
			try
			{
				Log.WriteLine("InvokeId: " + invokeid);
				Log.WriteLine("fieldbusFrame: " + fieldbusFrame);
				bresult = InternalTransactionRequest(invokeid, fieldbusFrame);
				Log.WriteLine("RETURN: " + bresult.ToString());
			}
			catch (Exception ex)
			{
				Log.TraceException(ex);
			}
			Log.TraceOut();
			return bresult;
		}
		protected virtual bool InternalTransactionRequest(string invokeId, string fieldbusFrame)
		{
			bool bresult = false;
			Log.TraceIn();
			// Null element name: the reference is taken from whichever child element of FDT
			// carries it.
			string communicationreference = GetCommunicationReference(fieldbusFrame, null);
			PWDtmConnectionBase connection = null;
			lock (ConnectionList)
			{
				if (ConnectionList.ContainsKey(communicationreference))
				{
					connection = ConnectionList[communicationreference];
				}
			}
			if (connection != null)
			{
				bresult = connection.TransactionRequest(invokeId, fieldbusFrame);
			}
			else
			{
				Log.WriteLine("CommunicationReference <" + communicationreference + "> not found.");
			}

			Log.WriteLine("RETURN: " + bresult.ToString());
			Log.TraceOut();
			return bresult;
		}

		public virtual bool ScanRequest(string invokeId)
		{
			bool bresult = false;
			Log.TraceIn();
			try
			{
				bresult = InternalScanRequest(invokeId);
			}
			catch (Exception ex)
			{
				Log.TraceException(ex);
			}
			Log.TraceOut();
			return bresult;
		}
		/// <summary>
		/// Scanning is not supported by default; override to provide it.
		/// </summary>
		protected virtual bool InternalScanRequest(string invokeId)
		{
			return false;
		}

		/// <summary>
		/// Should return true, if the the DTM accept the systemTag as new child item. 
		/// This function is used to check if a new child item can be accepted by the DTM. 
		/// Should this function return false, the container must not calle AddChild before first checking if an adquate gateway DTM is available for the requested topology add function.
		/// </summary>
		public virtual bool ValidateAddChild(string childsystemTag)
		{
			bool bresult = false;
			Log.TraceIn();
			try
			{
				bresult = InternalValidateAddChild(childsystemTag);
			}
			catch (Exception ex)
			{
				Log.TraceException(ex);
			}
			Log.TraceOut();
			return bresult;
		}
		/// <summary>
		/// Default accepts every child; override to restrict topology changes.
		/// </summary>
		protected virtual bool InternalValidateAddChild(string childsystemTag)
		{
			return true;
		}

		public virtual bool ValidateRemoveChild(string childsystemTag)
		{
			bool bresult = false;
			Log.TraceIn();
			try
			{
				bresult = InternalValidateRemoveChild(childsystemTag);
			}
			catch (Exception ex)
			{
				Log.TraceException(ex);
			}
			Log.TraceOut();
			return bresult;
		}
		protected virtual bool InternalValidateRemoveChild(string childsystemTag)
		{
			return true;
		}


		/// <summary>
		/// The FDT Container or an upstream DTM  calls this function to inform the DTM that a child item has been added.
		/// To complete the add operation of a child DTM within the topology, the container is expecting the parent DTM to calls the FDT Container’s AddChild function to finally register the child DTM within the container.
		/// </summary>
		public virtual void OnAddChild(string childsystemTag)
		{
			Log.TraceIn();
			try
			{
				InternalOnAddChild(childsystemTag);
			}
			catch (Exception ex)
			{
				Log.TraceException(ex);
			}
			Log.TraceOut();
		}
		protected virtual void InternalOnAddChild(string childsystemTag)
		{

		}

		/// <summary>
		/// The FDT Container or an upstream DTM calls this function to indicate to the DTM a remove child event.
		/// </summary>
		public virtual void OnRemoveChild(string childsystemTag)
		{
			Log.TraceIn();
			try
			{
				InternalOnRemoveChild(childsystemTag);
			}
			catch (Exception ex)
			{
				Log.TraceException(ex);
			}
			Log.TraceOut();
		}
		protected virtual void InternalOnRemoveChild(string childsystemTag)
		{

		}


	}
}
