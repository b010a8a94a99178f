using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml;
using PWBaseAddin.BaseClasses;
using PWBaseAddin.TopologyScan.Classes.Actions;
using PWBaseAddin.TopologyScan.Classes.Issues;
using PWBaseAddin.TopologyScan.ComDtm;
using PWBaseAddin.TopologyScan.Interfaces;
using PWID.Classes;
using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Interfaces;
using IxmeLix5;

namespace PWBaseAddin.TopologyScan.Classes
{
	/// <summary>
	/// The topology scan: the project's devices (from a start node down, or the whole project) as a flat list of
	/// topology nodes in tree order. A scan asks each device's DTM (through PWDO's object pointer) to scan its
	/// channels, compares the devices found with the configured ones and the device catalogue, and raises issues
	/// and error log entries on the nodes; found devices become nodes of their own.
	/// </summary>
	public class clsScanEngine : clsPWBaseClass
	{
		/// <summary>How long a channel may take to answer its scan request.</summary>
		public const int CSCANRESPONSE_TIMEOUT = 30000;

		private readonly object m_LockObject = new object();
		private readonly List<clsTopologyNode> m_NodeList = new List<clsTopologyNode>();
		private readonly clsPWBaseAddin m_Addin;
		private readonly IAddinTopologyExtension m_Extension;
		private readonly QuaneVelEnumProjectViewSort m_SortOrder;
		private readonly clsDtmScanEvents m_ScanEvents = new clsDtmScanEvents();
		private readonly ManualResetEvent m_StopEvent = new ManualResetEvent(false);
		private Thread m_ScanThread;
		private clsTopologyNode m_CurrentNode;
		private volatile bool m_ScanActive;

		public event DelegateOnDoIssue OnStartIssue;
		public event DelegateOnScanStarted OnScanStarted;
		public event DelegateOnScanFinished OnScanFinished;
		public event DelegateOnNodeAction OnScanNodeStart;
		public event DelegateOnNodeAction OnNodeAdded;
		public event DelegateOnNodeAction OnNodeRemoved;
		public event DelegateOnNodeAction OnNodeStateChangedToNotScanned;

		/// <param name="addin">The add-in that runs the scan (its IAddinTopologyExtension gives the settings).</param>
		/// <param name="startnode">The project node the scan starts from; null: the whole project.</param>
		/// <param name="manualscan">The user resolves the issues (false: an unattended scan).</param>
		/// <param name="supportupdatemanager">Catalogue DTMs may be offered from the update manager.</param>
		/// <param name="sortorder">The order of the children of a node.</param>
		public clsScanEngine(clsPWBaseAddin addin, IQuaneVelProjectNode startnode, bool manualscan, bool supportupdatemanager, QuaneVelEnumProjectViewSort sortorder)
		{
			m_Addin = addin;
			m_Extension = addin as IAddinTopologyExtension;
			IssueHandling = manualscan;
			SupportUpdateManager = supportupdatemanager;
			m_SortOrder = sortorder;
			ScanMode = enumScanMode.None;

			clsTopologyNode root;
			if (startnode == null)
			{
				root = new clsTopologyNode(this, null, enumTopologyNodeType.Project, null, null);
				m_NodeList.Add(root);
				var topnodes = new List<IQuaneVelProjectNode>();
				IQuaneVelProject project = addin.UIKernel.QuaneVelKernel.Project;
				if (project != null)
				{
					foreach (IQuaneVelProjectNode node in project.Collection)
					{
						if (node.NodeTyp == QuaneVelEnumProjectNodeTyp.Device && (node.Parents == null || node.Parents.Count == 0))
						{
							topnodes.Add(node);
						}
					}
				}
				AddProjectNodes(root, topnodes);
			}
			else
			{
				root = new clsTopologyNode(this, null, enumTopologyNodeType.Root, startnode, null);
				m_NodeList.Add(root);
				AddProjectNodes(root, new List<IQuaneVelProjectNode>(startnode.Children));
			}
			foreach (clsTopologyNode node in m_NodeList)
			{
				node.MasterConfiguration = m_Extension != null ? m_Extension.MasterConfiguration : enumMasterConfiguration.UsePlugged;
			}
		}

		protected override bool Dispose(bool disposing)
		{
			if (disposing)
			{
				StopScan();
				Thread thread = m_ScanThread;
				if (thread != null && thread != Thread.CurrentThread)
				{
					thread.Join(5000);
				}
				lock (m_LockObject)
				{
					foreach (clsTopologyNode node in m_NodeList)
					{
						node.Dispose();
					}
					m_NodeList.Clear();
				}
			}
			OnStartIssue = null;
			OnScanStarted = null;
			OnScanFinished = null;
			OnScanNodeStart = null;
			OnNodeAdded = null;
			OnNodeRemoved = null;
			OnNodeStateChangedToNotScanned = null;
			return base.Dispose(disposing);
		}

		#region properties

		public clsPWBaseAddin Addin => m_Addin;

		/// <summary>The user resolves the issues of the scan (a manual scan).</summary>
		public bool IssueHandling { get; private set; }

		public bool SupportUpdateManager { get; private set; }

		/// <summary>The mode of the running (or last) scan.</summary>
		public enumScanMode ScanMode { get; private set; }

		public bool IsScanActive => m_ScanActive;

		/// <summary>The scan events the DTMs' scan answers are handed to (FDT 1.2.1 IDtmScanEvents).</summary>
		public clsDtmScanEvents ScanEvents => m_ScanEvents;

		/// <summary>A copy of the nodes in tree order (each parent before its children).</summary>
		public List<clsTopologyNode> NodeList
		{
			get
			{
				lock (m_LockObject)
				{
					return new List<clsTopologyNode>(m_NodeList);
				}
			}
		}

		public int NodeListCount
		{
			get
			{
				lock (m_LockObject)
				{
					return m_NodeList.Count;
				}
			}
		}

		#endregion

		#region nodes

		public clsTopologyNode GetNode(int position)
		{
			lock (m_LockObject)
			{
				return position >= 0 && position < m_NodeList.Count ? m_NodeList[position] : null;
			}
		}

		/// <summary>The node of a project node; null for a null project node or one the scan does not hold.</summary>
		public clsTopologyNode GetNode(IQuaneVelProjectNode projectnode)
		{
			if (projectnode == null)
			{
				return null;
			}
			lock (m_LockObject)
			{
				return m_NodeList.Find(n => n.ProjectNode != null && n.ProjectNode.Id == projectnode.Id);
			}
		}

		public int GetNodePosition(clsTopologyNode node)
		{
			lock (m_LockObject)
			{
				return m_NodeList.IndexOf(node);
			}
		}

		/// <summary>Removes the node and the nodes below it from the scan (not from the project).</summary>
		public void RemoveNode(clsTopologyNode node)
		{
			var removed = new List<clsTopologyNode>();
			lock (m_LockObject)
			{
				foreach (clsTopologyNode n in m_NodeList)
				{
					if (n == node || n.IsBelow(node))
					{
						removed.Add(n);
					}
				}
				foreach (clsTopologyNode n in removed)
				{
					m_NodeList.Remove(n);
				}
			}
			foreach (clsTopologyNode n in removed)
			{
				OnNodeRemoved?.Invoke(this, n);
			}
		}

		/// <summary>Adds a node as the last child of its parent.</summary>
		private clsTopologyNode AddNode(clsTopologyNode parent, enumTopologyNodeType nodetype, IQuaneVelProjectNode projectnode, clsSemanticIdList idlist)
		{
			var node = new clsTopologyNode(this, parent, nodetype, projectnode, idlist);
			node.MasterConfiguration = parent.MasterConfiguration;
			lock (m_LockObject)
			{
				int pos = m_NodeList.IndexOf(parent) + 1;
				while (pos < m_NodeList.Count && m_NodeList[pos].IsBelow(parent))
				{
					pos++;
				}
				m_NodeList.Insert(pos, node);
			}
			return node;
		}

		private void AddProjectNodes(clsTopologyNode parent, List<IQuaneVelProjectNode> projectnodes)
		{
			foreach (IQuaneVelProjectNode projectnode in QuaneVelHelperProjectViewSort.GetSortedList(m_SortOrder, projectnodes))
			{
				// A channel is not a node of the scan: the devices below it are its device's.
				if (projectnode.NodeTyp != QuaneVelEnumProjectNodeTyp.Device)
				{
					AddProjectNodes(parent, new List<IQuaneVelProjectNode>(projectnode.Children));
					continue;
				}
				var children = new List<IQuaneVelProjectNode>(projectnode.Children);
				clsTopologyNode node = AddNode(parent, children.Count > 0 ? enumTopologyNodeType.Connection : enumTopologyNodeType.Device, projectnode, null);
				AddProjectNodes(node, children);
			}
		}

		internal void RaiseNodeStateChangedToNotScanned(clsTopologyNode node)
		{
			OnNodeStateChangedToNotScanned?.Invoke(this, node);
		}

		#endregion

		#region scan

		/// <summary>
		/// Starts a scan on a thread of its own. The nodes scanned are those of nodelist or, without one, the node
		/// given (the scan's root for null) and, unless singlenode is set, every node below it. An unattended scan
		/// of a single node is refused (0) when the node already has configured devices below it. Returns the
		/// number of nodes queued: 0 when there is nothing to scan, -1 when a scan runs already or the engine is
		/// disposed.
		/// </summary>
		public int StartScan(clsTopologyNode node, bool singlenode, IList<clsTopologyNode> nodelist, enumScanMode scanmode = enumScanMode.Scan)
		{
			if (IsDisposed || m_ScanActive)
			{
				return -1;
			}
			var queue = new List<clsTopologyNode>();
			if (nodelist != null)
			{
				queue.AddRange(nodelist);
			}
			else
			{
				if (node == null)
				{
					node = GetNode(0);
				}
				if (node == null)
				{
					return 0;
				}
				if (singlenode && !IssueHandling && node.GetChildren(false).Exists(c => c.ProjectNode != null))
				{
					return 0;
				}
				queue.Add(node);
				if (!singlenode)
				{
					foreach (clsTopologyNode child in node.GetChildren(true))
					{
						if (child.ProjectNode != null && child.NodeType == enumTopologyNodeType.Connection)
						{
							queue.Add(child);
						}
					}
				}
			}
			if (queue.Count == 0)
			{
				return 0;
			}
			foreach (clsTopologyNode q in queue)
			{
				q.Reset();
				foreach (clsTopologyNode child in q.GetChildren(false))
				{
					if (child.ProjectNode == null)
					{
						RemoveNode(child);
					}
				}
			}
			ScanMode = scanmode;
			m_StopEvent.Reset();
			m_ScanActive = true;
			m_ScanThread = new Thread(() => RunScan(queue));
			m_ScanThread.IsBackground = true;
			m_ScanThread.Name = "TopologyScan";
			m_ScanThread.Start();
			return queue.Count;
		}

		/// <summary>Asks a running scan to stop after the node it scans.</summary>
		public void StopScan()
		{
			m_StopEvent.Set();
		}

		/// <summary>
		/// A message box the frame wants to show: during a scan it becomes an issue of the node being scanned
		/// (and is not shown); otherwise it goes through.
		/// </summary>
		public void AddMessageBox(QuaneVelEventShowMessageBoxValidArgs e)
		{
			clsTopologyNode node = m_CurrentNode;
			if (m_ScanActive && node != null && e != null)
			{
				var issue = new clsIssueMessageBox(node, e);
				node.AddIssue(issue);
				e.Cancel = true;
				OnStartIssue?.Invoke(this, issue);
			}
		}

		private void RunScan(List<clsTopologyNode> queue)
		{
			try
			{
				PWDebug.TraceIn();
				OnScanStarted?.Invoke(this);
				foreach (clsTopologyNode node in queue)
				{
					if (m_StopEvent.WaitOne(0) || IsDisposed)
					{
						break;
					}
					node.ScanState = enumTopologyNodeScanState.InScan;
				}
				foreach (clsTopologyNode node in queue)
				{
					if (m_StopEvent.WaitOne(0) || IsDisposed)
					{
						node.AddErrorLog(enumErrorLogClass.Warning, GetString(enumLanguageId.ScanStopped));
						node.ScanState = enumTopologyNodeScanState.NotScanned;
						continue;
					}
					m_CurrentNode = node;
					OnScanNodeStart?.Invoke(this, node);
					try
					{
						ScanNode(node);
					}
					catch (Exception ex)
					{
						node.AddErrorLog(enumErrorLogClass.Error, ex.Message);
						node.ScanState = enumTopologyNodeScanState.InternalError;
					}
					m_CurrentNode = null;
				}
				PWDebug.TraceOut();
			}
			catch (Exception ex)
			{
				PWDebug.ShowException(ex);
			}
			finally
			{
				m_CurrentNode = null;
				m_ScanActive = false;
				if (!IsDisposed)
				{
					OnScanFinished?.Invoke(this);
				}
			}
		}

		/// <summary>Scans one node: its DTM's scan channels are asked and the answers compared with the configuration.</summary>
		private void ScanNode(clsTopologyNode node)
		{
			node.RaiseScanProgress(0, node.DeviceName);
			// The project itself has no bus of its own: its configured devices are the result.
			if (node.ProjectNode == null || ScanMode == enumScanMode.ReadProjectData)
			{
				node.RaiseScanProgress(100, node.DeviceName);
				node.ScanState = ScanMode == enumScanMode.ReadProjectData ? enumTopologyNodeScanState.Check : enumTopologyNodeScanState.Finished;
				return;
			}

			// A channel (the scan's root when it starts from a channel) has no DTM of its own: its device's DTM scans that channel alone.
			IQuaneVelProjectNode channel = node.ProjectNode.NodeTyp == QuaneVelEnumProjectNodeTyp.Device ? null : node.ProjectNode;
			IQuaneVelProjectNode projectnode = channel == null ? node.ProjectNode : channel.Parents[0];
			object dtm = projectnode.EndGetObjectPointer(projectnode.BeginGetObjectPointer(clsGuid.GetGuid(false), null, null));
			if (dtm == null)
			{
				node.AddErrorLog(enumErrorLogClass.Error, GetString(enumLanguageId.ErrorReadPhysicalDevice));
				node.ScanState = enumTopologyNodeScanState.InternalError;
				return;
			}
			List<Jigfdt.Fdt100.IFdtChannelScan> channels = new clsComDtm(dtm).GetScanChannels();
			channels.RemoveAll(c => channel != null && (c as Jigfdt.Fdt100.IFdtChannel)?.GetChannelPath() != channel.DeviceName);
			if (channels.Count == 0)
			{
				node.AddIssue(new clsIssueScanNotSupported(node, GetString(enumLanguageId.ScanNotSupported), GetString(enumLanguageId.ScanNotSupportedReason)));
				node.ScanState = enumTopologyNodeScanState.Error;
				return;
			}

			var responses = new List<(IQuaneVelProjectNode, string)>();
			string protocolid = projectnode.CatalogueObject != null && projectnode.CatalogueObject.SupportedProtocols.Count > 0 ? projectnode.CatalogueObject.SupportedProtocols[0].Id : "";
			// The DTM answers its container; the node hands the answers on to the observers registered with it.
			projectnode.EndAddObjectCallbackObserver(projectnode.BeginAddObjectCallbackObserver(clsGuid.GetGuid(false), m_ScanEvents, null, null));
			try
			{
				ScanChannels(node, projectnode, channels, protocolid, responses);
			}
			finally
			{
				projectnode.EndRemoveObjectCallbackObserver(projectnode.BeginRemoveObjectCallbackObserver(clsGuid.GetGuid(false), m_ScanEvents, null, null));
			}
			if (responses.Count == 0)
			{
				node.ScanState = enumTopologyNodeScanState.ScanFailed;
				return;
			}
			ProcessScanResult(node, responses);
		}

		/// <summary>Asks each scan channel for its devices and collects the answers, each with the project channel of its path.</summary>
		private void ScanChannels(clsTopologyNode node, IQuaneVelProjectNode projectnode, List<Jigfdt.Fdt100.IFdtChannelScan> channels, string protocolid, List<(IQuaneVelProjectNode, string)> responses)
		{
			for (int i = 0; i < channels.Count; i++)
			{
				string invokeid = clsGuid.GetGuid(false);
				m_ScanEvents.Register(invokeid);
				if (!channels[i].ScanRequest(invokeid, clsComDtm.GetScanRequest(channels[i], protocolid)))
				{
					node.AddErrorLog(enumErrorLogClass.Error, GetString(enumLanguageId.NoScanResponse));
					continue;
				}
				string response = m_ScanEvents.WaitForResponse(invokeid, CSCANRESPONSE_TIMEOUT, m_StopEvent);
				if (response == null)
				{
					channels[i].CancelAction(invokeid);
					node.AddErrorLog(enumErrorLogClass.Error, GetString(enumLanguageId.NoScanResponse));
				}
				else
				{
					string path = (channels[i] as Jigfdt.Fdt100.IFdtChannel)?.GetChannelPath();
					responses.Add((new List<IQuaneVelProjectNode>(projectnode.Children).Find(c => c.DeviceName == path), response));
				}
				node.RaiseScanProgress((i + 1) * 100 / channels.Count, node.DeviceName);
			}
		}

		/// <summary>
		/// Compares the scan answers (FDT scan result documents: one DeviceIdentification element per device
		/// found) of a node with the devices configured below it: a configured device found at its address is
		/// checked against the device found there, a device found where none is configured becomes a node of its
		/// own with the catalogue DTMs that fit it and the project channel whose answer found it, a configured device
		/// not found gets an error log entry. The node ends Finished without issues, else Error.
		/// </summary>
		public void ProcessScanResult(clsTopologyNode node, IList<(IQuaneVelProjectNode, string)> responses)
		{
			QuaneVelProtocol protocol = null;
			if (node.ProjectNode != null && node.ProjectNode.CatalogueObject != null && node.ProjectNode.CatalogueObject.SupportedProtocols.Count > 0)
			{
				protocol = node.ProjectNode.CatalogueObject.SupportedProtocols[0];
			}
			var found = new List<(IQuaneVelProjectNode, clsSemanticIdList)>();
			foreach ((IQuaneVelProjectNode channel, string response) in responses)
			{
				if (string.IsNullOrEmpty(response))
				{
					continue;
				}
				XmlDocument doc = GetScanIdentification(response, protocol);
				foreach (XmlNode ident in doc.GetElementsByTagName("*"))
				{
					if (ident is XmlElement element && element.LocalName == "DeviceIdentification")
					{
						found.Add((channel, new clsSemanticIdList(element, protocol)));
					}
				}
			}

			var notplugged = node.GetChildren(false).FindAll(c => c.ProjectNode != null);
			var notconfigured = new List<clsTopologyNode>();
			foreach ((IQuaneVelProjectNode channel, clsSemanticIdList idlist) in found)
			{
				string address = idlist.GetItem(enumSemanticId.IdAddress)?.Value ?? "";
				List<clsCatalogueMatch> matches = GetCatalogueMatches(idlist);
				clsTopologyNode configured = address == "" ? null : notplugged.Find(c => c.DeviceAddress == address);
				if (configured != null)
				{
					notplugged.Remove(configured);
					configured.IdList = idlist;
					IQuaneVelCatalogueNode catnode = configured.ProjectNode.CatalogueObject;
					bool same = !DoHardwareIdent || !matches.Exists(m => m.MatchValue > 0) || matches.Exists(m => m.MatchValue >= 100 && catnode != null && m.CatalogueNode.Id == catnode.Id);
					if (same)
					{
						configured.ScanState = enumTopologyNodeScanState.Finished;
					}
					else
					{
						configured.AddIssue(new clsIssueOtherDeviceFound(configured, GetString(enumLanguageId.OtherDeviceFound),
							FillString(GetString(enumLanguageId.OtherDeviceFoundReason), configured.DeviceName, matches[0].CatalogueNode.Name), idlist, matches));
						configured.ScanState = enumTopologyNodeScanState.Error;
					}
					continue;
				}

				clsTopologyNode newnode = AddNode(node, enumTopologyNodeType.PhysicalDevice, null, idlist);
				newnode.Channel = channel;
				var issue = new clsIssueDeviceMatch(newnode, enumIssueType.NoDevice, GetString(enumLanguageId.NoDevice), matches.Count == 0 ? GetString(enumLanguageId.NoDeviceReason) : "", idlist, matches);
				newnode.AddIssue(issue);
				newnode.ScanState = enumTopologyNodeScanState.Scanned;
				notconfigured.Add(newnode);
				OnNodeAdded?.Invoke(this, newnode);
				if (m_Extension != null && m_Extension.Add100PercentMatch && issue.FullCatalogueMatchList.Count == 1 && node.MasterConfiguration != enumMasterConfiguration.UseConfigured)
				{
					AddDevice(newnode, issue, issue.FullCatalogueMatchList[0]);
				}
			}

			foreach (clsTopologyNode configured in notplugged)
			{
				configured.AddErrorLog(enumErrorLogClass.Warning, GetString(enumLanguageId.DeviceNotFound));
				configured.ScanState = enumTopologyNodeScanState.Error;
			}
			notconfigured.RemoveAll(n => n.ProjectNode != null);
			if (notplugged.Count > 0 && notconfigured.Count > 0 && node.MasterConfiguration != enumMasterConfiguration.Ignore)
			{
				var issue = new clsIssueMasterConfiguration(node, GetString(enumLanguageId.MasterConfiguration), GetString(enumLanguageId.MasterConfigurationReason), node.MasterConfiguration);
				node.AddIssue(issue);
			}
			node.ScanState = node.IssueList.Count == 0 ? enumTopologyNodeScanState.Finished : enumTopologyNodeScanState.Error;
		}

		/// <summary>
		/// The scan answer as FDT scan identification: an answer in a protocol-specific form (FDT 1.2.1, without
		/// DeviceIdentification elements) goes through the transformation of its protocol (the node's, else the bus
		/// category the answer names) when the program has one.
		/// </summary>
		private XmlDocument GetScanIdentification(string response, QuaneVelProtocol protocol)
		{
			var doc = new XmlDocument();
			doc.LoadXml(response);
			if (doc.GetElementsByTagName("DeviceIdentification", "*").Count > 0)
			{
				return doc;
			}
			IQuaneVelSystemInformation system = m_Addin.UIKernel.SystemInformation;
			string xsl = protocol != null ? clsActionScanFDT121.GetFDT121XslTransformationFile(protocol.Id, system) : "";
			if (xsl == "")
			{
				XmlNode category = doc.SelectSingleNode("//@*[local-name()='busCategory']");
				xsl = category != null ? clsActionScanFDT121.GetFDT121XslTransformationFile(category.Value, system) : "";
			}
			if (xsl == "")
			{
				return doc;
			}
			var transform = new System.Xml.Xsl.XslCompiledTransform();
			transform.Load(xsl);
			var result = new XmlDocument();
			using (XmlWriter writer = result.CreateNavigator().AppendChild())
			{
				transform.Transform(doc, writer);
			}
			return result;
		}

		/// <summary>Adds the DTM of a full match for a found device to the project below the scanned node.</summary>
		private void AddDevice(clsTopologyNode node, clsIssueDeviceMatch issue, clsCatalogueMatch match)
		{
			var action = new clsActionAddDeviceWithParameter(m_Addin, node, node.Parent.ProjectNode, match.CatalogueNode, issue.SemanticIdList, false, false);
			if (action.RunAction() && action.NewDevice != null)
			{
				node.ProjectNode = action.NewDevice;
				node.NodeType = enumTopologyNodeType.Device;
				node.NodeAddedByLastScan = true;
				issue.SelectedMatch = match;
				issue.State = enumIssueState.Done;
				node.Reset();
				node.NodeAddedByLastScan = true;
				node.ScanState = enumTopologyNodeScanState.Finished;
			}
			else if (action.Exception != null)
			{
				node.AddErrorLog(enumErrorLogClass.Error, action.Exception.Message);
			}
			action.Dispose();
		}

		/// <summary>
		/// The catalogue DTMs that fit a found device: the one the device assignment list names for it (a full,
		/// dedicated match), else each catalogue DTM for the device's protocol by the share of its identification
		/// values that match the device's; generic DTMs as the add-in's setting says.
		/// </summary>
		public List<clsCatalogueMatch> GetCatalogueMatches(clsSemanticIdList idlist)
		{
			var result = new List<clsCatalogueMatch>();
			IQuaneVelCatalogueNode assigned = m_Extension?.DeviceAssignmentList?.GetCatalogueNode(idlist);
			if (assigned != null)
			{
				result.Add(new clsCatalogueMatch(assigned, 100, enumSupportLevel.DedicatedSupport));
				return result;
			}
			var generic = new List<clsCatalogueMatch>();
			enumUseGenericDtm usegeneric = m_Extension != null ? m_Extension.UseGenericDTM : enumUseGenericDtm.UseIfAvailable;
			QuaneVelProtocol protocol = idlist.ProtocolList.Count > 0 ? idlist.ProtocolList[0] : null;
			foreach (IQuaneVelCatalogueNode catnode in m_Addin.UIKernel.QuaneVelKernel.Catalogue.Collection)
			{
				if (protocol != null && !new List<QuaneVelProtocol>(catnode.RequiredProtocols).Exists(p => p.Id == protocol.Id))
				{
					continue;
				}
				if (catnode.UseCaseSupported(QuaneVelEnumDeviceUseCase.ShowAsGeneric))
				{
					if (usegeneric != enumUseGenericDtm.DontUse)
					{
						generic.Add(new clsCatalogueMatch(catnode, 0, enumSupportLevel.GenericSupport));
					}
					continue;
				}
				int value = -1;
				IQuaneVelCatalogueNodeInfo info = catnode as IQuaneVelCatalogueNodeInfo;
				if (info != null)
				{
					object ident = info.EndGetIdentificationInformation(info.BeginGetIdentificationInformation(clsGuid.GetGuid(false), protocol != null ? protocol.Id : "", null, null));
					XmlElement element = ident as XmlElement;
					if (element == null && ident is string xml && xml != "")
					{
						var doc = new XmlDocument();
						doc.LoadXml(xml);
						element = doc.DocumentElement;
					}
					if (element != null)
					{
						value = GetMatchValue(idlist, new clsSemanticIdList(element, protocol));
					}
				}
				if (value > 0)
				{
					result.Add(new clsCatalogueMatch(catnode, value, value >= 100 ? enumSupportLevel.DedicatedSupport : enumSupportLevel.Untested));
				}
				else if (value < 0 && m_Extension != null && m_Extension.ShowAllDevices)
				{
					result.Add(new clsCatalogueMatch(catnode, 0, enumSupportLevel.Untested));
				}
			}
			if (usegeneric == enumUseGenericDtm.Use || usegeneric == enumUseGenericDtm.OverviewDTM || (usegeneric == enumUseGenericDtm.UseIfAvailable && !result.Exists(m => m.MatchValue >= 100)))
			{
				result.AddRange(generic);
			}
			result.Sort((a, b) => b.MatchValue.CompareTo(a.MatchValue));
			return result;
		}

		/// <summary>
		/// The share (0-100) of the compared identification values of the found device that the catalogue's
		/// identification accepts; 0 when one of them does not match or none could be compared.
		/// </summary>
		public static int GetMatchValue(clsSemanticIdList scanned, clsSemanticIdList catalogue)
		{
			int compared = 0;
			int matched = 0;
			foreach (clsSemanticId id in scanned.List)
			{
				enumSemanticMatch match = id.Compare(catalogue.GetItem(id));
				if (match == enumSemanticMatch.Match)
				{
					matched++;
					compared++;
				}
				else if (match == enumSemanticMatch.NoMatch)
				{
					return 0;
				}
			}
			return compared == 0 ? 0 : matched * 100 / compared;
		}

		private bool DoHardwareIdent => m_Extension == null || m_Extension.DoHardwareIdent;

		internal string GetString(enumLanguageId id)
		{
			string text = m_Extension != null ? m_Extension.GetString(id) : null;
			return string.IsNullOrEmpty(text) ? id.GetDescription() : text;
		}

		private static string FillString(string text, params string[] items)
		{
			for (int i = 0; i < items.Length; i++)
			{
				text = text.Replace("{" + i + "}", items[i] ?? "");
			}
			return text;
		}

		#endregion
	}
}
