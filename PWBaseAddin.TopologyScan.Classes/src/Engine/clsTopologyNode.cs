using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PWBaseAddin.BaseClasses;
using PWBaseAddin.TopologyScan.Classes.Issues;
using PWBaseAddin.TopologyScan.Interfaces;
using PWID.Interfaces;

namespace PWBaseAddin.TopologyScan.Classes
{
	/// <summary>
	/// One node of a topology scan: a device of the project (with its project node) or a device the scan found
	/// (with the identification it read), its scan state, the issues to resolve and the error log of its scan.
	/// </summary>
	public class clsTopologyNode : clsPWBaseClass
	{
		private readonly object m_LockObject = new object();
		private readonly List<clsIssueBase> m_IssueList = new List<clsIssueBase>();
		private readonly ObservableCollection<clsErrorLogEntry> m_ErrorLogList = new ObservableCollection<clsErrorLogEntry>();
		private clsScanEngine m_ScanEngine;
		private IQuaneVelProjectNode m_ProjectNode;
		private clsTopologyNode m_Parent;
		private enumTopologyNodeScanState m_ScanState = enumTopologyNodeScanState.NotScanned;
		private readonly string m_SystemTag;

		public event DelegateOnTopologyNodePropertyChange OnScanState;
		public event DelegateScanProgress ScanProgress;

		internal clsTopologyNode(clsScanEngine engine, clsTopologyNode parent, enumTopologyNodeType nodetype, IQuaneVelProjectNode projectnode, clsSemanticIdList idlist)
		{
			m_ScanEngine = engine;
			m_Parent = parent;
			NodeType = nodetype;
			m_ProjectNode = projectnode;
			IdList = idlist;
			// A found device has no project node: it gets a system tag of its own.
			m_SystemTag = projectnode != null ? projectnode.Id : (nodetype == enumTopologyNodeType.Project ? "" : Guid.NewGuid().ToString("B").ToUpper());
			TreeLevel = parent == null ? 1 : parent.TreeLevel + 1;
		}

		protected override bool Dispose(bool disposing)
		{
			OnScanState = null;
			ScanProgress = null;
			m_ScanEngine = null;
			return base.Dispose(disposing);
		}

		public clsScanEngine ScanEngine => m_ScanEngine;

		public IQuaneVelProjectNode ProjectNode
		{
			get { return m_ProjectNode; }
			internal set { m_ProjectNode = value; }
		}

		public clsTopologyNode Parent => m_Parent;

		/// <summary>The nearest node above that stands for a device of the project.</summary>
		public clsTopologyNode ParentDevice
		{
			get
			{
				clsTopologyNode node = m_Parent;
				while (node != null && node.ProjectNode == null)
				{
					node = node.Parent;
				}
				return node;
			}
		}

		public enumTopologyNodeType NodeType { get; internal set; }

		/// <summary>1 for the scan's root, one more per level below.</summary>
		public int TreeLevel { get; private set; }

		public string SystemTag => m_ProjectNode != null ? m_ProjectNode.Id : m_SystemTag;

		public string ParentSystemTag => m_Parent != null ? m_Parent.SystemTag : "";

		/// <summary>The identification the scan read from the device (null before a scan found it).</summary>
		public clsSemanticIdList IdList { get; internal set; }

		/// <summary>The project channel whose scan found the device (null for a device of the project).</summary>
		public IQuaneVelProjectNode Channel { get; internal set; }

		/// <summary>The tag the scan read from the device.</summary>
		public string Tag => GetIdValue(enumSemanticId.IdDeviceTag);

		public string DeviceTag
		{
			get
			{
				if (m_ProjectNode != null)
				{
					return m_ProjectNode.Tagname;
				}
				string tag = Tag;
				return tag != "" ? tag : DeviceName;
			}
		}

		public string DeviceName
		{
			get
			{
				if (m_ProjectNode != null)
				{
					return m_ProjectNode.DeviceName;
				}
				if (NodeType == enumTopologyNodeType.Project)
				{
					return "Project";
				}
				string name = GetIdValue(enumSemanticId.DTMName);
				return name != "" ? name : GetIdValue(enumSemanticId.SlaveProductText);
			}
		}

		/// <summary>The device name with its address, e.g. "Sensor (12)".</summary>
		public string ExtendedDeviceName
		{
			get
			{
				string address = DeviceAddress;
				return string.IsNullOrEmpty(address) ? DeviceName : DeviceName + " (" + address + ")";
			}
		}

		public string DeviceAddress
		{
			get
			{
				if (m_ProjectNode != null)
				{
					return m_ProjectNode.Address;
				}
				return GetIdValue(enumSemanticId.IdAddress);
			}
		}

		public System.Drawing.Icon DeviceIcon => m_ProjectNode != null ? m_ProjectNode.Icon : null;

		public ReadOnlyCollection<clsIssueBase> IssueList
		{
			get
			{
				lock (m_LockObject)
				{
					return m_IssueList.AsReadOnly();
				}
			}
		}

		public ObservableCollection<clsErrorLogEntry> ErrorLogList => m_ErrorLogList;

		public enumMasterConfiguration MasterConfiguration { get; set; }

		/// <summary>The last scan added this node's device to the project.</summary>
		public bool NodeAddedByLastScan { get; internal set; }

		public enumTopologyNodeScanState ScanState
		{
			get { return m_ScanState; }
			internal set
			{
				if (m_ScanState != value)
				{
					m_ScanState = value;
					OnScanState?.Invoke(this);
					if (value == enumTopologyNodeScanState.NotScanned && m_ScanEngine != null)
					{
						m_ScanEngine.RaiseNodeStateChangedToNotScanned(this);
					}
				}
			}
		}

		/// <summary>The nodes directly below this one (recursive: the whole subtree).</summary>
		public List<clsTopologyNode> GetChildren(bool recursive)
		{
			var children = new List<clsTopologyNode>();
			if (m_ScanEngine != null)
			{
				foreach (clsTopologyNode node in m_ScanEngine.NodeList)
				{
					if (recursive ? node.IsBelow(this) : node.Parent == this)
					{
						children.Add(node);
					}
				}
			}
			return children;
		}

		internal bool IsBelow(clsTopologyNode node)
		{
			for (clsTopologyNode parent = m_Parent; parent != null; parent = parent.Parent)
			{
				if (parent == node)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Resets the node to not scanned: its issues and log go, and so do the nodes below it that the scan
		/// added to the engine only (all nodes below it when removechildren is set). With rescan the node is
		/// scanned again in the given mode. False when a scan is running.
		/// </summary>
		public bool BeginSetNotScanned(bool rescan, enumScanMode scanmode, bool removechildren)
		{
			if (m_ScanEngine == null || m_ScanEngine.IsScanActive)
			{
				return false;
			}
			foreach (clsTopologyNode child in GetChildren(false))
			{
				if (!rescan || removechildren || child.ProjectNode == null)
				{
					m_ScanEngine.RemoveNode(child);
				}
			}
			Reset();
			if (rescan)
			{
				return m_ScanEngine.StartScan(this, true, null, scanmode) > 0;
			}
			return true;
		}

		internal void Reset()
		{
			lock (m_LockObject)
			{
				m_IssueList.Clear();
			}
			m_ErrorLogList.Clear();
			NodeAddedByLastScan = false;
			ScanState = enumTopologyNodeScanState.NotScanned;
		}

		internal void AddIssue(clsIssueBase issue)
		{
			lock (m_LockObject)
			{
				m_IssueList.Add(issue);
			}
		}

		internal void AddErrorLog(enumErrorLogClass errorclass, string text)
		{
			m_ErrorLogList.Add(new clsErrorLogEntry(errorclass, text));
		}

		internal void RaiseScanProgress(int progress, string msg)
		{
			ScanProgress?.Invoke(this, this, progress, msg);
		}

		private string GetIdValue(enumSemanticId id)
		{
			clsSemanticId item = IdList?.GetItem(id);
			return item != null && item.Value != null ? item.Value : "";
		}
	}
}
