/*
 * Loads an XML project file into the project database through a device interface that is found by
 * a fixed descriptor id. OpenProjectDatabase checks these in order: the device exists, the file
 * loads, the creator id matches, and the version is accepted. It then reads each node of type 7,
 * links channel nodes to their devices, and has PrepareDataNode create one persistent item per
 * node. After one more create call with the root node ids, LoadDataNode builds each item, loading
 * its parent first. Any failure removes every created item and resets persistent data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using PWDB.Classes.Data;
using PWID.Enumerations;
using PWID.Exceptions;
using PWID.Interfaces;
using PWID.Intern.Interfaces;
using IxmeLix5;
using IxmeLix5.Resources;
namespace PWDB
{
	internal class clsLoadProjectPW4 : clsLoadProject
	{
		private const string CPROJ_HEAD = "QuaneVelProject";

		private const string CPROJ_MAIN = "QuaneVel";

		private const string CPROJ_VERSION = "Version";

		private const string CPROJ_CREATORID = "CreatorId";

		private const string CPROJ_NODES = "ProjectNodes";

		private const string CPROJ_NODE = "ProjectNode";

		private const string CPROJ_NODEID = "NodeId";

		private const string CPROJ_NODETYPE = "NodeTypeId";

		private const string CPROJ_NODEBASETYPE = "BaseNodeTypeId";

		private const string CPROJ_PARENTNODE = "ParentNode";

		private const string CPROJ_NODECAPTION = "NodeCaption";

		private const string CPROJ_DATAELEMENT = "NodeData";

		private const string CPROJ_DATAATTRIBUTE = "Data";

		/// <summary>
		/// Parent id that marks a top-level node: a node whose ParentNode equals it gets an empty
		/// parent id and is added to the root list.
		/// </summary>
		private const string CDESCRIPTOR_ID_WELMELOR_PW4 = "{CB6A241B-5376-4394-A6E3-EA0CEB7A5223}";

		protected override bool OpenProjectDatabase(string filename, ref Exception exception)
		{
			float progress = 0f;
			float progressStep = 0f;
			bool result = false;
			// Keyed by node id, this holds only the items that PrepareDataNode created
			// successfully. It feeds the load loop and is also the list rolled back at the end
			// when loading fails.
			Dictionary<string, clsPersistentDataItem> persistentcol = new Dictionary<string, clsPersistentDataItem>();
			try
			{
				clsXml xml = new clsXml();
				clsCollection loadcol = new clsCollection();
				clsCollection failcol = new clsCollection();
				XmlElement nodesElement = null;
				IQuaneVelDeviceInt pwdoint = null;
				string rootParentId = CDESCRIPTOR_ID_WELMELOR_PW4;
				string loadNodeText = modGlobalVariables.MainLanguage.GetString("clsLoadProject", "ProjectLoadNode", "Lade Knoten");
				string validateFileText = modGlobalVariables.MainLanguage.GetString("clsLoadProject", "ProjectValidateFile", "Überprüfe Projektdatei");
				// If no descriptor carries the fixed id, result stays false and the load fails as
				// an invalid datafile before the file is opened.
				foreach (IQuaneVelDescriptor descriptor in modGlobalVariables.SOLRIREL.DeviceObjectCollection)
				{
					if (Operators.CompareString(descriptor.Id, "{D9E8F758-745C-4729-B2A4-27BB838FA48D}", false) == 0)
					{
						pwdoint = (IQuaneVelDeviceInt)descriptor;
						result = true;
						break;
					}
				}
				if (result)
				{
					progress = 1f;
					try
					{
						xml.Load(filename);
						result = true;
					}
					catch (Exception ex)
					{
						exception = ex;
						result = false;
					}
				}
				else
				{
					exception = new QuaneVelException("Unexpected error: Invalid datafile");
				}
				if (result)
				{
					progress += 1f;
					result = OnProgress(progress, validateFileText, ref exception);
				}
				if (result)
				{
					// Binary comparison, so the creator id in the file must match the database's
					// own descriptor Id exactly, including letter case.
					result = Operators.CompareString(xml.GetInformation("QuaneVelProject/QuaneVel/CreatorId", null, ""), ((IQuaneVelDescriptor)PWDB).Id, false) == 0;
					if (!result)
					{
						exception = new QuaneVelException("Unexpected error: Invalid datafile creator");
					}
				}
				if (result)
				{
					progress += 1f;
					result = OnProgress(progress, validateFileText, ref exception);
				}
				if (result)
				{
					// Only format version "3" is accepted. Any other value gives MSG_INVALID_PROJECTFILE.
					result = Operators.CompareString(xml.GetInformation("QuaneVelProject/QuaneVel/Version", null, ""), "3", false) == 0;
					if (!result)
					{
						exception = new QuaneVelExceptionUserMessage(modMessage.GetMessage(modMessage.MSG_INVALID_PROJECTFILE, ""));
					}
				}
				if (result)
				{
					nodesElement = xml.GetFirstElement("QuaneVelProject/ProjectNodes", null);
					// One step per XML child for the node loop, one per persistent item for the
					// load loop, plus spare. With 4 children, (4+1)*2 = 10 steps, and progress 3
					// gives steps of (100-3)/10 = 9.7. A missing ProjectNodes element throws here
					// and is caught by the outer catch.
					long stepCount = checked((nodesElement.ChildNodes.Count + 1) * 2);
					progressStep = (100f - progress) / (float)stepCount;
					progress += progressStep;
					result = OnProgress(progress, loadNodeText, ref exception);
				}
				if (result)
				{
					List<clsPW4NodeDesc> nodeDescs = new List<clsPW4NodeDesc>();
					List<string> rootNodeIds = new List<string>();
					IAsyncResult asyncResult = null;
					// Every child element advances progress, even those skipped by the type test.
					// A false from OnProgress aborts the whole load.
					for (XmlElement nodeElement = xml.GetFirstChildElement(nodesElement); nodeElement != null; nodeElement = xml.GetNextElement(nodeElement))
					{
						progress += progressStep;
						if (!OnProgress(progress, loadNodeText, ref exception))
						{
							result = false;
							break;
						}
						// Only nodes with NodeTypeId 7 are kept. Val turns non-numeric text into
						// 0, so such nodes are skipped.
						if (Conversion.Val(xml.GetInformation(CPROJ_NODETYPE, nodeElement, "")) == 7.0)
						{
							string nodeId = xml.GetInformation(CPROJ_NODEID, nodeElement, "");
							string parentNodeId = xml.GetInformation(CPROJ_PARENTNODE, nodeElement, "");
							string nodeCaption = xml.GetInformation(CPROJ_NODECAPTION, nodeElement, "");
							if (Operators.CompareString(parentNodeId, rootParentId, false) == 0)
							{
								parentNodeId = "";
							}
							// The node's Data text is reparsed from its UTF-8 bytes to read its
							// NodeType value.
							string nodeData = xml.GetInformation("NodeData/Data", nodeElement, "");
							using (MemoryStream stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(nodeData)))
							{
								object reader = new PWDataReader(stream, true);
								try
								{
									object nodeType = "";
									object[] arguments = new object[3]
									{
										"NodeType",
										nodeType,
										"NODE"
									};
									bool[] copyBack = new bool[3]
									{
										false,
										true,
										false
									};
									NewLateBinding.LateCall(reader, null, "GetValue", arguments, null, null, copyBack, true);
									if (copyBack[1])
									{
										nodeType = RuntimeHelpers.GetObjectValue(arguments[1]);
									}
									// For a "NODE" entry the node's own id is normalized; for any
									// other entry its parent id is. Both are stripped of their
									// first and last characters and lowercased, so "{AB-CD}"
									// becomes "ab-cd", matching the form of the ids they are
									// compared with later.
									if (Operators.ConditionalCompareObjectEqual(nodeType, "NODE", false))
									{
										if (nodeId.StartsWith("{"))
										{
											nodeId = nodeId.Substring(1, checked(nodeId.Length - 2)).ToLower();
										}
									}
									else if (parentNodeId.StartsWith("{"))
									{
										parentNodeId = parentNodeId.Substring(1, checked(parentNodeId.Length - 2)).ToLower();
									}
								}
								finally
								{
									if (reader != null)
									{
										((IDisposable)reader).Dispose();
									}
								}
							}
							nodeDescs.Add(new clsPW4NodeDesc(nodeElement, nodeId, parentNodeId, nodeCaption));
							if (Operators.CompareString(parentNodeId, "", false) == 0)
							{
								rootNodeIds.Add(nodeId);
							}
						}
					}
					// First link pass: each node with a parent channel id is registered in the
					// first node whose NodeId matches, and takes that node's caption as its
					// ChannelName. A node with no match stays unlinked.
					foreach (clsPW4NodeDesc channelNode in nodeDescs)
					{
						if (Operators.CompareString(channelNode.ParentChannelNodeId, "", false) != 0)
						{
							foreach (clsPW4NodeDesc parentNode in nodeDescs)
							{
								if (Operators.CompareString(parentNode.NodeId, channelNode.ParentChannelNodeId, false) == 0)
								{
									parentNode.ChildrenChannelList.Add(channelNode.NodeId);
									channelNode.ChannelName = parentNode.NodeCaption;
									break;
								}
							}
						}
					}
					// Second pass skips the channel level. If device D lists channel C, and C
					// lists X, then X is added to D.ChildrenList and X.ParentNodeId becomes D.
					// This relies on the first pass having filled ChildrenChannelList.
					foreach (clsPW4NodeDesc deviceNode in nodeDescs)
					{
						foreach (string channelId in deviceNode.ChildrenChannelList)
						{
							foreach (clsPW4NodeDesc channelNode in nodeDescs)
							{
								if (Operators.CompareString(channelNode.NodeId, channelId, false) == 0)
								{
									foreach (string childId in channelNode.ChildrenChannelList)
									{
										deviceNode.ChildrenList.Add(childId);
										foreach (clsPW4NodeDesc childNode in nodeDescs)
										{
											if (Operators.CompareString(childNode.NodeId, childId, false) == 0)
											{
												childNode.ParentNodeId = deviceNode.NodeId;
											}
										}
									}
								}
							}
						}
					}
					// The return value is ignored. A node that fails to prepare is simply left out
					// of persistentcol and never loaded.
					foreach (clsPW4NodeDesc node in nodeDescs)
					{
						PrepareDataNode(pwdoint, xml, node, persistentcol);
					}
					// Final create call with no item and only the root id list. A null
					// IAsyncResult counts as failure, as does an exception from the End call.
					asyncResult = pwdoint.BeginCreatePersistentObjectFromPW4Data(null, "", "", "", "", rootNodeIds.AsReadOnly(), "", null, null);
					if (asyncResult != null)
					{
						try
						{
							result = pwdoint.EndCreatePersistentObjectFromPW4Data(asyncResult);
						}
						catch (Exception ex)
						{
							exception = ex;
							result = false;
						}
					}
					else
					{
						exception = new QuaneVelException("Unexpected error BeginCreatePersistentObjectFromPW4Data does not return a result");
						result = false;
					}
					if (result)
					{
						// Items load in dictionary order. LoadDataNode handles parent-first order
						// itself, and the first failure stops the loop.
						foreach (clsPersistentDataItem item in persistentcol.Values)
						{
							progress += progressStep;
							if (!OnProgress(progress, loadNodeText, ref exception))
							{
								result = false;
								break;
							}
							result = LoadDataNode(pwdoint, item, persistentcol, loadcol, failcol, ref exception);
							if (!result)
							{
								break;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				exception = ex;
				result = false;
			}
			// Rollback covers only items in persistentcol; items that failed in PrepareDataNode
			// were already removed there.
			if (!result)
			{
				foreach (clsPersistentDataItem item in persistentcol.Values)
				{
					PWDB.RemovePersistentObject(item.Name);
				}
				PWDB.ResetPersistentData();
			}
			return result;
		}

		private bool PrepareDataNode(IQuaneVelDeviceInt pwdoint, clsXml xml, clsPW4NodeDesc node, Dictionary<string, clsPersistentDataItem> persistentcol)
		{
			bool success = false;
			string nodeData = xml.GetInformation("NodeData/Data", node.NodeXmlElement, "");
			string parentChannelNodeId;
			if (Operators.CompareString(node.ParentChannelNodeId, "", false) != 0)
			{
				parentChannelNodeId = node.ParentChannelNodeId;
			}
			else
			{
				parentChannelNodeId = "{D9E8F758-745C-4729-B2A4-27BB838FA48D}";
			}
			clsPersistentDataItem persistentItem = PWDB.GetOrAddPersistentObject(node.NodeId, node.NodeId, parentChannelNodeId, QuaneVelEnumObjectTyp.ProjectDevice, "{D9E8F758-745C-4729-B2A4-27BB838FA48D}", null, false, 0);
			IAsyncResult asyncResult = pwdoint.BeginCreatePersistentObjectFromPW4Data(persistentItem, node.NodeId, node.ParentChannelNodeId, node.ParentNodeId, node.ChannelName, node.ChildrenList.AsReadOnly(), nodeData, null, null);
			if (asyncResult != null)
			{
				try
				{
					success = pwdoint.EndCreatePersistentObjectFromPW4Data(asyncResult);
				}
				catch (Exception ex)
				{
					PWDebug.ShowData(1, "CreatePersistentObjectFromPW4Data failed. Error: " + ex.Message);
					success = false;
				}
			}
			if (success)
			{
				persistentcol.Add(node.NodeId, persistentItem);
			}
			else
			{
				PWDB.RemovePersistentObject(node.NodeId);
			}
			return success;
		}

		/// <summary>
		/// Loads one item after making sure its parent is loaded. loadcol and failcol record
		/// results by name across calls, so each item is built at most once. An item whose parent
		/// is empty or the fixed device id has no parent to wait for. Otherwise loading stops if
		/// failcol marks the parent. A parent not yet loaded but present in persistentcol is loaded
		/// recursively first. A parent absent from persistentcol is not waited for.
		/// </summary>
		private bool LoadDataNode(IQuaneVelDeviceInt pwdoint, clsPersistentDataItem item, Dictionary<string, clsPersistentDataItem> persistentcol, clsCollection loadcol, clsCollection failcol, ref Exception exception)
		{
			bool success = false;
			success = Conversions.ToBoolean(loadcol.Item(item.Name, false));
			if (!success)
			{
				if (Operators.CompareString(item.ParentId, "", false) != 0 & Operators.CompareString(item.ParentId, "{D9E8F758-745C-4729-B2A4-27BB838FA48D}", false) != 0)
				{
					success = Conversions.ToBoolean(Operators.NotObject(failcol.Item(item.ParentId, false)));
					if (success && Conversions.ToBoolean(Operators.NotObject(loadcol.Item(item.ParentId, false))) && persistentcol.ContainsKey(item.ParentId))
					{
						success = LoadDataNode(pwdoint, persistentcol[item.ParentId], persistentcol, loadcol, failcol, ref exception);
					}
				}
				else
				{
					success = true;
				}
			}
			else
			{
				return true;
			}
			if (success)
			{
				// The project node for ParentId is looked up here and passed as the parent for
				// creating the node from the item's stored data.
				IQuaneVelProjectNode node = modGlobalVariables.SOLRIREL.Project.GetProjectNode(item.ParentId);
				success = false;
				IAsyncResult asyncResult = pwdoint.BeginCreateNodeFromBlob(node, item, null, null);
				if (asyncResult != null)
				{
					try
					{
						success = pwdoint.EndCreateNodeFromBlob(asyncResult) != null;
					}
					catch (Exception ex)
					{
						success = false;
						exception = ex;
					}
				}
				if (!success)
				{
					// On failure the item's Value, if it is a non-empty string, is the failure
					// key; otherwise the item's Name is used.
					string failKey = "";
					if (item != null)
					{
						failKey = (item.Value as string);
					}
					if (string.IsNullOrEmpty(failKey))
					{
						failKey = item.Name;
					}
					failcol.Add(true, failKey);
				}
				else
				{
					loadcol.Add(true, item.Name);
				}
			}
			else
			{
				failcol.Add(true, item.Name);
			}
			return success;
		}

		/// <summary>
		/// Passes the database to the base loader, which OpenProjectDatabase and the helpers reach
		/// through PWDB.
		/// </summary>
		public clsLoadProjectPW4(IQuaneVelDatabase pwdb)
			: base(pwdb)
		{
		}
	}
}
