using System.Collections.Generic;
using System.Xml;

namespace PWDB
{
	/// <summary>
	/// One imported entry of a PW4 project file (a device or a channel), as clsLoadProjectPW4
	/// collects and links them before the device object creates the persistent items.
	/// </summary>
	internal class clsPW4NodeDesc
	{
		private XmlElement m_NodeXmlElement;
		private string m_NodeId;
		private string m_ParentChannelNodeId;
		private string m_ParentNodeId;
		private string m_NodeCaption;
		private string m_ChannelName;
		private List<string> m_ChildrenChannelList;
		private List<string> m_ChildrenList;

		/// <param name="parentnodeid">The entry's parent in the PW4 file: the device of a channel, the
		/// channel of a device, or "" at the top.</param>
		public clsPW4NodeDesc(XmlElement nodexmlelement, string nodeid, string parentnodeid, string nodecaption)
		{
			m_NodeXmlElement = nodexmlelement;
			m_NodeId = nodeid;
			m_ParentChannelNodeId = parentnodeid;
			m_ParentNodeId = "";
			m_NodeCaption = nodecaption;
			m_ChannelName = "";
			m_ChildrenChannelList = new List<string>();
			m_ChildrenList = new List<string>();
		}

		public XmlElement NodeXmlElement => m_NodeXmlElement;

		public string NodeId => m_NodeId;

		public string NodeCaption => m_NodeCaption;

		/// <summary>
		/// The parent entry as stored in the PW4 file.
		/// </summary>
		public string ParentChannelNodeId => m_ParentChannelNodeId;

		/// <summary>
		/// The parent device of a device below a channel, set when the channels are flattened.
		/// </summary>
		public string ParentNodeId
		{
			get { return m_ParentNodeId; }
			set { m_ParentNodeId = value; }
		}

		/// <summary>
		/// The caption of the parent entry, for a channel.
		/// </summary>
		public string ChannelName
		{
			get { return m_ChannelName; }
			set { m_ChannelName = value; }
		}

		/// <summary>
		/// The entries whose parent in the file is this one.
		/// </summary>
		public List<string> ChildrenChannelList => m_ChildrenChannelList;

		/// <summary>
		/// The devices below this device's channels.
		/// </summary>
		public List<string> ChildrenList => m_ChildrenList;
	}
}
