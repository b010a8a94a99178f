/*
 * Acts as the central kernel object: the constructor registers it in the shared modGlobalVariables
 * fields, and Dispose clears them again. It holds the device catalogue, persistent user data,
 * error and log collections and the current selections. The catalogue is written to QUANEVEL.CAT
 * under the common settings path by CatalogueSave and rebuilt from XML by LoadDeviceCatalogue,
 * with each device object recreating its own nodes. A device catalogue scan runs asynchronously,
 * one device at a time: each pass through ReadNextDeviceCatalogue asks the next device and finally
 * saves and completes the pending result. PrepareUnloadProject closes project windows, disconnects
 * the project and asks whether to save.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using PWID;
using IxmeLix5;
using PWID.EventArgs;
using PWID.Classes;
using PWID.Enumerations;
using PWID.Interfaces;
using System.IO;
using System.Xml;
using PWID.Intern.Interfaces;
using SOLRIREL.UpdateManager;

#nullable enable
namespace SOLRIREL
{
	public partial class clsSOLRIREL : clsPWBase, IQuaneVelKernel, IQuaneVelKernel2, IQuaneVelKernelInt, IQuaneVelErrorHandler, IQuaneVelLog, IQuaneVelControlInformation, IQuaneVelLoadAction, IQuaneVelAction2, IQuaneVelDiagnosis2, IQuaneVelCatalogue
	{

		// ***************************************************************************
		//  constants
		// ***************************************************************************
		private const string LANGDESFILE = "PWBOLNG";
		/// <summary>
		/// Written as the Version attribute of the QuaneVel header element, while CreatorVersion
		/// carries the kernel's own Version.
		/// </summary>
		private const string CCATALOGUE_VERSION = "53";
		private const string CCAT_ROOT = "QuaneVelCatalogue";
		private const string CCAT_MAIN = "QuaneVel";
		private const string CCAT_VERSION = "Version";
		private const string CCAT_CREATORVERSION = "CreatorVersion";
		private const string CCAT_CREATOR = "Creator";
		/// <summary>
		/// Attribute that ties a saved catalogue node to its device; LoadDeviceCatalogue reads the
		/// same name as a literal and matches it ordinally against m_DOCol ids.
		/// </summary>
		private const string CXML_DEVICEOBJECTID = "DeviceObjectId";

		// ***************************************************************************
		//  private variables
		// ***************************************************************************
		private string m_LastDirectory;
		private object m_LockObject;
		/// <summary>
		/// Key/value pairs saved under AdditionalNodes, with the key as Id and the value as
		/// NodeData/Data; locked while saving and null after Dispose.
		/// </summary>
		private Dictionary<string, string>? m_PersDataCol;

		private List<QuaneVelLogDescriptor>? m_LogCol;

		private List<clsErrorItem> m_OpenErrorList;
		/// <summary>
		/// Cleared under a lock on the list itself in Dispose.
		/// </summary>
		private List<QuaneVelErrorDescriptor> m_ErrorCol;

		private IQuaneVelClipboardNode? m_SelectedClipboardNode;
		private IQuaneVelProjectNode? m_SelectedProjectNode;
		private IQuaneVelPlantNode? m_SelectedPlantNode;
		/// <summary>
		/// Set only through BlockSelectedProjectNode, whose setter revalidates the selection when
		/// it goes back to false.
		/// </summary>
		private bool m_SelectedProjectNodeBlocked;

		private IQuaneVelCatalogueNode? m_SelectedCatalogueNode;
		private IQuaneVelCatalogueNode? m_SelectedUpdateManagerCatalogueNode;
		private IQuaneVelClipboard? m_Clipboard;

		private IQuaneVelProject? m_Project;

		private IQuaneVelPlant? m_Plant;

		private QuaneVelEnumUserRole m_UserRole;

		/// <summary>
		/// Device objects; their order is the scan order, since ReadNextDeviceCatalogue requests
		/// device m_DoColPos - 1. Must be set before loading or scanning, as both dereference it
		/// with the null-forgiving operator.
		/// </summary>
		private List<IQuaneVelDevice>? m_DOCol;
		/// <summary>
		/// Current catalogue, guarded by locking the list itself; after a load or a completed scan
		/// its contents are replaced as a whole.
		/// </summary>
		private List<IQuaneVelCatalogueNode> m_CatalogueCol;
		/// <summary>
		/// Reset to false at the end of CatalogueSave.
		/// </summary>
		private bool m_CatalogueChanged;

		/// <summary>
		/// Number of scan steps already taken, incremented at the start of each
		/// ReadNextDeviceCatalogue call. With 3 devices, calls with positions 1, 2 and 3 request
		/// devices 0, 1 and 2; the fourth call sees 4 &gt; 3 and finishes the scan.
		/// </summary>
		private int m_DoColPos = 0;
		/// <summary>
		/// Collects the nodes returned during a scan; moved into m_CatalogueCol and set to null
		/// when the scan completes without cancel.
		/// </summary>
		private List<IQuaneVelCatalogueNode>? m_CatalogueScanCol;

		/// <summary>
		/// Pending scan result, completed once with !cancel or with an exception and then set to
		/// null.
		/// </summary>
		private AsyncResult<bool>? m_ScanDevCatResult;
		private object m_ScanLockObject;
		/// <summary>
		/// Invoke id reported with the ScanDeviceCatalogue event at the end of a scan.
		/// </summary>
		private string m_ScanInvokeId;
		/// <summary>
		/// Passed to every device's BeginGetCatalogueNodes call so that a scan can be cancelled.
		/// </summary>
		private CancellationToken m_ScanDevCatCancelToken;

		private List<IQuaneVelAsyncActionProvider> m_LoadActionCol;
		private string m_LoadActionReference;

		private clsCatalogueStateRestore? m_CatStateRestore;

		private List<IQuaneVelProjectNode> m_DiagnosisProjectNodeList;
		private bool m_DiagnosisUpdateCancel;
		private bool m_DiagnosisUpdateCancelDisconnectNodes;

		private EventHandler<QuaneVelEventLogDescriptorArgs>? m_LogEvent;

		private clsPWUpdateManager? m_UpdateManager;

		/// <summary>
		/// When true, OpenFileDialog also offers *.PW4 projects and *.TPW templates.
		/// </summary>
		private bool m_LoadPW4ProjectFiles;


		// ***************************************************************************
		//  Events
		// ***************************************************************************
		#region Events
		private EventHandler<QuaneVelEventActionProjectArgs>? KillSaveCopyEventEvent;
		private EventHandler<QuaneVelEventActionProjectArgs>? OpenProjectEventEvent;
		private EventHandler<QuaneVelEventActionProjectArgs>? OpenTemplateEventEvent;
		private EventHandler<QuaneVelEventBeforeActionProjectArgs>? BeforeOpenProjectEventEvent;
		private EventHandler<QuaneVelEventActionProjectArgs>? NewProjectEventEvent;
		private EventHandler<QuaneVelEventBeforeActionProjectArgs>? BeforeNewProjectEventEvent;
		private EventHandler<QuaneVelEventBeforeActionProjectSaveArgs>? BeforeSaveProjectEventEvent;
		private EventHandler<QuaneVelEventActionProjectSaveArgs>? SaveProjectEventEvent;
		private EventHandler<QuaneVelEventBeforeActionBaseArgs>? BeforeScanDeviceCatalogueEventEvent;
		private EventHandler<QuaneVelEventActionBaseArgs>? ScanDeviceCatalogueEventEvent;
		private EventHandler<QuaneVelEventCancelBaseArgs>? ScanDeviceCatalogueValidEventEvent;
		private EventHandler<QuaneVelEventBaseArgs>? ActiveEventEvent;
		private EventHandler<QuaneVelEventProjectNodeArgs>? BeforeStartProjectnodeDiagnosisUpdateEventEvent;
		private EventHandler<QuaneVelEventActionDiagnosisUpdateArgs>? DiagnosisUpdateEventEvent;
		private EventHandler<QuaneVelEventActionUpdateCyleFinishArgs>? DiagnosisUpdateCycleFinishedEventEvent;
		private EventHandler<QuaneVelEventDiagnosisDataItemArgs>? ProjectNodeDiagnosisUpdateEventEvent;
		private EventHandler<QuaneVelEventActionBaseArgs>? CancelDiagnosisUpdateEventEvent;
		private EventHandler<QuaneVelEventActionLogDescriptorArgs>? AddEventEvent;
		private EventHandler<QuaneVelEventActionBaseArgs>? ClearEventEvent;
		private EventHandler<QuaneVelEventBaseArgs>? LogActiveEventEvent;
		private EventHandler<QuaneVelEventActionCatalogueNodeArgs>? SetSelectedUpdateManagerCatalogueNodeEventEvent;
		private EventHandler<QuaneVelEventActionCatalogueNodeArgs>? SetSelectedCatalogueNodeEventEvent;
		private EventHandler<QuaneVelEventActionClipboardNodeArgs>? SetSelectedClipboardNodeEventEvent;
		private EventHandler<QuaneVelEventActionPlantNodeArgs>? SetSelectedPlantNodeEventEvent;
		private EventHandler<QuaneVelEventActionProjectNodeArgs>? SetSelectedProjectNodeEventEvent;
		private EventHandler<QuaneVelEventActionBaseArgs>? TransactionEndEventEvent;
		private EventHandler<QuaneVelEventBeforeActionBaseArgs>? TransactionStartEventEvent;
		private EventHandler<QuaneVelEventActionBaseArgs>? ErrorLog_AcknowledgeEventEvent;
		private EventHandler<QuaneVelEventActionErrorDescriptorArgs>? ErrorLog_AddEventEvent;
		private EventHandler<QuaneVelEventActionBaseArgs>? ErrorLog_ClearEventEvent;
		private EventHandler<QuaneVelEventActionBaseArgs>? AddActionProviderEventEvent;
		private EventHandler<QuaneVelEventActionBaseArgs>? RemoveActionProviderEventEvent;
		private EventHandler<QuaneVelEventActionPersistentDataArgs>? GetPersistentDataEventEvent;
		private EventHandler<QuaneVelEventActionBaseArgs>? SetPersistentDataEventEvent;
		#endregion

		// ***************************************************************************
		//  constructor
		// ***************************************************************************
		public clsSOLRIREL() : base()
		{
			m_LockObject = new object();
			m_PersDataCol = null;
			m_OpenErrorList = new();
			m_ErrorCol = new();
			m_ScanDevCatResult = null;
			m_ScanLockObject = new object();
			m_ScanInvokeId = "";
			m_CatStateRestore = null;
			m_DiagnosisProjectNodeList = null!;
			m_DiagnosisUpdateCancel = false;
			m_DiagnosisUpdateCancelDisconnectNodes = false;
			m_LogEvent = null;
			m_UpdateManager = null;
			m_LoadPW4ProjectFiles = false;

			m_PersDataCol = new Dictionary<string, string>();

			m_DiagnosisProjectNodeList = new();

			m_LoadActionCol = new();

			m_LogCol = new();

			// Publishes this instance through five global fields so other code reaches the kernel
			// without a reference; a later instance overwrites them, and Dispose sets them back to
			// null.
			modGlobalVariables.SOLRIREL = this;
			modGlobalVariables.SOLRIRELError = this;
			modGlobalVariables.SOLRIRELInt = this;
			modGlobalVariables.SOLRIRELAction = this;
			modGlobalVariables.SOLRIRELPriv = this;

			m_CatalogueCol = new();
			// Start folder of the open dialog, updated there after a non-template file is chosen.
			m_LastDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

		}

		// ***************************************************************************
		//  function Dispose
		// ***************************************************************************
		protected override bool Dispose(bool disposing)
		{
			// Only clearing the error list depends on disposing; every reference below is dropped
			// on both paths.
			if (disposing)
			{

				// ***************************************************************************
				//  errorstuff
				// ***************************************************************************
				lock (m_ErrorCol)
				{
					m_ErrorCol.Clear();
				}
			}


			// ***************************************************************************
			//  logstuff
			// ***************************************************************************
			m_LogCol = null!;


			// ***************************************************************************
			//  destroy referenced objects
			// ***************************************************************************
			m_Project = null;
			m_Plant = null;
			m_Clipboard = null;

			modGlobalVariables.SOLRIREL = null;
			modGlobalVariables.SOLRIRELError = null;
			modGlobalVariables.SOLRIRELInt = null;
			modGlobalVariables.SOLRIRELAction = null;
			modGlobalVariables.SOLRIRELPriv = null;

			m_DOCol = null;
			// From here on m_CatalogueCol and m_PersDataCol are null, so members that lock or
			// enumerate them must not run after Dispose.
			m_CatalogueCol = null!;

			m_PersDataCol = null;

			return base.Dispose(disposing);
		}


		// ***************************************************************************
		//  internals
		// ***************************************************************************
		internal string DoTransactionStart()
		{
			// A fresh id per transaction; listeners receive it in TransactionStart before the
			// caller gets it, and the caller must hand the same id to DoTransactionEnd so that
			// start and end can be paired.
			string Result = clsGuid.GetGuid(false);

			QuaneVelEventBeforeActionBaseArgs ee = new(Result);
			TransactionStartEventEvent?.Invoke(this, ee);

			return Result;
		}

		internal void DoTransactionEnd(string invokeid, bool success)
		{

			// Reports the outcome for the id created by DoTransactionStart, with no extra data
			// object.
			QuaneVelEventActionBaseArgs ee = new(invokeid, success, null);
			TransactionEndEventEvent?.Invoke(this, ee);

		}

		/// <summary>
		/// Write-only. Setting the current value again does nothing and setting true only records
		/// the block; setting false checks that the selected node still exists and then announces
		/// the selection.
		/// </summary>
		internal bool BlockSelectedProjectNode
		{
			set
			{
				if (m_SelectedProjectNodeBlocked != value)
				{
					m_SelectedProjectNodeBlocked = value;
					if (!value)
					{
						int i;
						System.Collections.ObjectModel.ReadOnlyCollection<IQuaneVelProjectNode> Coll = Project.Collection;
						// Linear search by reference; when the node is absent the loop runs out
						// with i equal to Count. Example: with 3 nodes and no match, i ends at 3,
						// so the selection is cleared.
						for (i = 0; i <= Coll.Count - 1; i += 1)
						{
							if (Coll[i] == m_SelectedProjectNode)
							{
								break;
							}
						}
						if (i >= Coll.Count)
						{
							m_SelectedProjectNode = null;
						}

						// Raised even when the selection became null, so listeners also learn that
						// the node was removed.
						QuaneVelEventActionProjectNodeArgs Args = new("", true, null, m_SelectedProjectNode);
						try
						{
							SetSelectedProjectNodeEventEvent?.Invoke(this, Args);
						}
						catch (Exception ex)
						{
							//ohne Hauptform Fehler!!!
							ProjectData.SetProjectError(ex);
							// Handler exceptions are recorded in the VB error state and cleared at
							// once, so the setter never throws to its caller.
							ProjectData.ClearProjectError();
						}
					}
				}

			}

		}





		// ***************************************************************************
		//  private functions
		// ***************************************************************************
		//

		/// <summary>
		/// Saves the catalogue file.
		/// </summary>
		private void CatalogueSave()
		{
			PWDebug.TraceIn();

			IQuaneVelDescriptor Solrirel = modGlobalVariables.SOLRIREL!;
			// The whole catalogue is built in memory as an XmlDocument and written in one call at
			// the end: a QuaneVel header, then AdditionalNodes with persistent data, then Nodes
			// with the catalogue.
			XmlTextWriter Writer = new XmlTextWriter(modGlobalVariables.QuaneVelSystemInformation.CommonAppSettingsPath + "QUANEVEL.CAT", null);
			Writer.Formatting = Formatting.Indented;
			Writer.Indentation = 2;

			XmlDocument XmlDoc = new XmlDocument();

			// VERSION HEADER:
			//<QuaneVelCatalogue>
			XmlElement XmlRootNode = XmlDoc.CreateElement(CCAT_ROOT);
			XmlDoc.AppendChild(XmlRootNode);

			//	<QuaneVel>
			XmlElement XmlContentElement = XmlDoc.CreateElement(CCAT_MAIN);
			XmlAttribute XmlAttr = XmlDoc.CreateAttribute("Id");
			XmlAttr.Value = Solrirel.Id;
			XmlContentElement.Attributes.Append(XmlAttr);
			XmlAttr = XmlDoc.CreateAttribute(CCAT_CREATORVERSION);
			XmlAttr.Value = Solrirel.Version!;
			XmlContentElement.Attributes.Append(XmlAttr);
			XmlAttr = XmlDoc.CreateAttribute(CCAT_VERSION);
			XmlAttr.Value = CCATALOGUE_VERSION;
			XmlContentElement.Attributes.Append(XmlAttr);
			XmlRootNode.AppendChild(XmlContentElement);
			//</QuaneVel>

			XmlElement XmlNodesNode = XmlDoc.CreateElement("AdditionalNodes");
			XmlRootNode.AppendChild(XmlNodesNode);

			// PERSISTENT USER DATA
			int nodeIndex = 0;
			lock (m_PersDataCol!)
			{
				foreach ( KeyValuePair<string,string> item in m_PersDataCol)
				{
					XmlContentElement = XmlDoc.CreateElement("Node" + Conversions.ToString(nodeIndex + 1));
					XmlNodesNode.AppendChild(XmlContentElement);
					XmlAttr = XmlDoc.CreateAttribute("Id");
					XmlAttr.Value = item.Key;
					XmlContentElement.Attributes.Append(XmlAttr);

					XmlElement xmlPersistenceDataElement = XmlDoc.CreateElement("NodeData");
					XmlAttr = XmlDoc.CreateAttribute("Data");
					XmlAttr.Value = item.Value;
					xmlPersistenceDataElement.Attributes.Append(XmlAttr);
					XmlContentElement.AppendChild(xmlPersistenceDataElement);
				}
			}
			// 	<Nodes>
			XmlNodesNode = XmlDoc.CreateElement("Nodes");
			XmlRootNode.AppendChild(XmlNodesNode);

			// NODES (EDD catalogue)
			nodeIndex = 1;
			lock (m_CatalogueCol)
			{
				// Refresh checksum of all nodes to the state of saving
				CatStateRestore.UpdateStateListe(m_CatalogueCol);
				foreach (IQuaneVelCatalogueNode catalogueItem in m_CatalogueCol)
				{
					// The descriptor variable is reused, first for the node and then for its
					// device object, so that Id and Version are read through the same interface.
					Solrirel = catalogueItem;
					XmlContentElement = XmlDoc.CreateElement("Node" + nodeIndex);
					XmlNodesNode.AppendChild(XmlContentElement);
					// Node elements are numbered from 1 in catalogue order: three nodes give
					// Node1, Node2 and Node3. The checked increment throws on overflow.
					nodeIndex = checked(nodeIndex + 1);
					XmlAttr = XmlDoc.CreateAttribute("Id");
					XmlAttr.Value = Solrirel.Id;
					XmlContentElement.Attributes.Append(XmlAttr);
					XmlAttr = XmlDoc.CreateAttribute(CCAT_VERSION);
					XmlAttr.Value = Solrirel.Version!;
					XmlContentElement.Attributes.Append(XmlAttr);
					Solrirel = catalogueItem.DeviceObject;
					XmlAttr = XmlDoc.CreateAttribute(CXML_DEVICEOBJECTID);
					XmlAttr.Value = Solrirel.Id;
					XmlContentElement.Attributes.Append(XmlAttr);

					// EDD  blob
					IQuaneVelCatalogueNodeInt CatNode = (IQuaneVelCatalogueNodeInt)catalogueItem;
					// The node's blob is fetched synchronously by calling End straight after
					// Begin; when Begin returns null the node element is written without NodeData.
					IAsyncResult asr = CatNode.BeginGetPersistentData(null, null);
					if (asr != null)
					{
						string data = CatNode.EndGetPersistentData(asr);
						XmlElement xmlEDDElement = XmlDoc.CreateElement("NodeData");
						XmlAttr = XmlDoc.CreateAttribute("Data");
						XmlAttr.Value = data;
						xmlEDDElement.Attributes.Append(XmlAttr);
						XmlContentElement.AppendChild(xmlEDDElement);
					}
				}

			}
			// 	</Nodes>


			// END OF XML CATALOG FILE
			//</QuaneVelCatalogue>
			XmlDoc.Save(Writer);
			Writer.Close();
			// Once the file is closed its access rights are opened up; only then is the changed
			// flag reset, so an exception earlier leaves it set.
			clsFile.AllowAllAccess(modGlobalVariables.QuaneVelSystemInformation.CommonAppSettingsPath + "QUANEVEL.CAT");
			m_CatalogueChanged = false;

			PWDebug.TraceOut();
		}

		/// <summary>
		/// Loads the device catalogue file.
		/// </summary>
		private void LoadDeviceCatalogue(clsXml? devcatxml)
		{

			// Nodes are first collected in a local list and swapped into m_CatalogueCol only at
			// the end, so the shared list is locked only briefly. If devcatxml is null the list
			// stays empty, devices are still notified and the catalogue ends up cleared.
			List<IQuaneVelCatalogueNode> catalogueCol = new();
			if (devcatxml != null)
			{
				XmlElement? xmlNodesElement = devcatxml.GetFirstElement("QuaneVelCatalogue/Nodes", null);
				XmlElement? xmlDeviceElement = devcatxml.GetFirstChildElement(xmlNodesElement);
				int nodeIndex = 0;
				while (xmlDeviceElement != null)
				{
					nodeIndex = nodeIndex + 1;
					// A node whose DeviceObjectId matches no device in m_DOCol is skipped, so
					// entries of devices that are no longer present are dropped.
					string deviceId = devcatxml.GetInformationByElement(xmlDeviceElement, "DeviceObjectId", "");
					IQuaneVelDeviceInt? device = null;
					for (int i = 0; i <= m_DOCol!.Count - 1; i += 1)
					{
						if (string.CompareOrdinal(m_DOCol[i].Id, deviceId) == 0)
						{
							device = (IQuaneVelDeviceInt)m_DOCol[i];
							break;
						}
					}
					if (device != null)
					{
						XmlElement xmlEDDElement = devcatxml.GetFirstElement("NodeData", xmlDeviceElement);
						String data = devcatxml.GetInformation("Data", xmlEDDElement, "");
						// Each device recreates its own node from the stored blob; a null async
						// result or a null node leaves that entry out.
						IAsyncResult? asr = device.BeginCreateCatalogueNodeFromBlob(data, null, null);
						if (asr != null)
						{
							IQuaneVelCatalogueNode catalogueNode = device.EndCreateCatalogueNodeFromBlob(asr);
							if (catalogueNode != null)
							{
								catalogueCol.Add(catalogueNode);
							}
						}
					}
					xmlDeviceElement = devcatxml.GetNextElement(xmlDeviceElement);
				}
				devcatxml = null;
			}

			// Create the Node Objects
			// Each device is executing an own operation for this
			foreach (IQuaneVelDeviceInt device in m_DOCol!)
			{
				IAsyncResult? asr = device.BeginCatalogueLoadFinished(null, null, catalogueCol);
				if (asr != null)
				{
					device.EndCatalogueLoadFinished(asr);
				}
			}


			// fill into new (old) liste
			lock (m_CatalogueCol)
			{
				m_CatalogueCol.Clear();

				foreach (IQuaneVelCatalogueNode catalogueNode in catalogueCol)
				{
					// Each node loaded is wired to CatalogueNode_Changed before it becomes visible
					// in m_CatalogueCol.
					catalogueNode.ChangedEvent += CatalogueNode_Changed!;
					m_CatalogueCol.Add(catalogueNode);
				}
			}

		}

		private string OpenFileDialog()
		{
			// Returns the chosen path, or "" when the dialog is not confirmed.
			string Result = "";
			IWin32Window? x = null;
			// The dialog is owned by the UI kernel's main window only when that kernel exposes
			// IQuaneVelUIKernelInt; otherwise it opens without an owner.
			if (modGlobalVariables.PWPOUiKernel is IQuaneVelUIKernelInt)
			{
				x = ((IQuaneVelUIKernelInt)modGlobalVariables.PWPOUiKernel).MainWindow;
			}

			using (OpenFileDialog OpenDialog = new OpenFileDialog())
			{
				OpenFileDialog? tempLocalVar = OpenDialog;
				tempLocalVar.InitialDirectory = m_LastDirectory;
				// With PW4 loading on, the filter becomes "QuaneVel|*.PW6;*.PW5;*.PW4|QuaneVel
				// Template|*.TP6;*.TP5;*.TPW"; without it, both PW4 parts are left out.
				string filter = "QuaneVel|*.PW6;*.PW5";
				if (m_LoadPW4ProjectFiles)
				{
					filter = filter + ";*.PW4";
				}
				filter = filter + "|QuaneVel Template|*.TP6;*.TP5";
				if (m_LoadPW4ProjectFiles)
				{
					filter = filter + ";*.TPW";
				}
				tempLocalVar.Filter = filter;
				if (tempLocalVar.ShowDialog(x) == DialogResult.OK)
				{
					Result = OpenDialog.FileName;
					// Templates do not change the remembered folder, so the next dialog still
					// opens where the last project was.
					if (string.CompareOrdinal(Result, "") != 0 && !clsFile.IsTemplateExtension(clsFile.GetExtension(Result)))
					{
						m_LastDirectory = clsFile.GetPath(Result);
					}
				}
				tempLocalVar = null;

			}
			return Result;
		}

		private bool PrepareUnloadProject(QuaneVelEnumSaveMode mode, bool verbose)
		{
			// Returns whether the project may be unloaded. For Service and higher roles, three
			// stages run in order: unload windows, disconnect, then ask whether to save; each
			// stage runs only when the one before succeeded.
			IEnumerator<IQuaneVelWindow>? tmpEnum = null;
			bool Result = false;
			if (modGlobalVariables.PWUA!.UserRole >= QuaneVelEnumUserRole.Service)
			{
				System.Collections.ObjectModel.ReadOnlyCollection<IQuaneVelWindow> Coll = modGlobalVariables.PWPOUiKernel!.WindowCollection;
				IAsyncResult? asr = null;
				Result = true;
				try
				{
					tmpEnum = Coll.GetEnumerator();
					while (tmpEnum.MoveNext())
					{
						IQuaneVelWindow Wnd = tmpEnum.Current;
						// Only windows showing a project node are asked; the first refusal shows
						// message 217 with its caption and stops the loop with false.
						if (Wnd.Source is IQuaneVelProjectNode)
						{
							if (! AsyncActionHelper.UnloadWindow(Wnd))
							{
								modMessage.ShowMessage(217, QuaneVelEnumMessageTypes.Information, 0L, Wnd.Caption);
								Result = false;
								break;
							}
						}
					}
				}
				finally
				{
					if (tmpEnum != null)
					{
						tmpEnum.Dispose();
					}
				}

				if (Result)
				{
					Result = false;
					// Disconnects under a new id; an exception from EndDisconnectNode is
					// swallowed, and Result stays false.
					asr = ((IQuaneVelKernel)modGlobalVariables.SOLRIREL)!.Project!
					.BeginDisconnectNode(clsGuid.GetGuid(false), "", verbose, null, null);
					if (asr != null)
					{
						try
						{
							Result = modGlobalVariables.SOLRIREL.Project!.EndDisconnectNode(asr);
						}
						catch (Exception exc)
						{
							ProjectData.SetProjectError(exc);
							ProjectData.ClearProjectError();
						}
					}
				}

				if (Result)
				{
					// teste auf Parameter-Änderung
					((clsProject)((IQuaneVelKernel)modGlobalVariables.SOLRIREL)!.Project).TriggerChange();
					// The non-short-circuit | reads both flags, so Plant must not be null at this
					// point.
					if (modGlobalVariables.SOLRIREL.Project!.Changed | modGlobalVariables.SOLRIREL.Plant!.Changed)
					{
						// Only AskUser prompts; with any other mode, unsaved changes leave Result
						// true and the unload goes ahead without saving.
						if (mode == QuaneVelEnumSaveMode.AskUser)
						{
							QuaneVelEnumMessageReturn dr = ((IQuaneVelUIKernelInt)modGlobalVariables.PWPOUiKernel!).ShowParameterChangedDialog();
							if (dr == QuaneVelEnumMessageReturn.Yes)
							{
								string FileName;
								// The Service role saves with an empty file name, while other
								// roles save under the project's current Name.
								if (modGlobalVariables.PWUA.UserRole == QuaneVelEnumUserRole.Service)
								{
									FileName = "";
								}
								else
								{
									FileName = ((IQuaneVelKernel)modGlobalVariables.SOLRIREL)!.Project!.Name;
								}
								asr = BeginSaveProject(clsGuid.GetGuid(false), FileName, false, null, null);
								if (asr != null)
								{
									Result = EndSaveProject(asr);
								}
							}
							else if (dr == QuaneVelEnumMessageReturn.No)
							{
								Result = true;
							}
							else
							{
								// Any answer other than Yes or No stops the unload.
								Result = false;
							}
						}
					}
				}
			}
			else
			{
				// Roles below Service skip every stage and may always unload.
				Result = true;
			}
			return Result;
		}

		private void ReadNextDeviceCatalogue(System.Collections.ObjectModel.ReadOnlyCollection<IQuaneVelCatalogueNode>? nodes, bool cancel)
		{

			// One step of the chained scan: it stores the nodes from the previous device, then
			// either requests the next device or, after the last one or on cancel, completes the
			// scan. Any exception completes the pending result with that exception.
			try
			{
				IEnumerator<IQuaneVelCatalogueNode>? tmpEnum = null;

				PWDebug.TraceIn();

				// Incremented before the end check, so the first call (with nodes null) requests
				// device 0.
				m_DoColPos += 1;
				if (nodes != null)
				{
					try
					{
						tmpEnum = nodes.GetEnumerator();
						while (tmpEnum.MoveNext())
						{
							IQuaneVelCatalogueNode Node = tmpEnum.Current;
							// Scanned nodes are wired to CatalogueNode_Changed as they arrive and
							// are kept in the scan list until the scan completes.
							Node.ChangedEvent += CatalogueNode_Changed!;
							m_CatalogueScanCol!.Add(Node);
						}
					}
					finally
					{
						if (tmpEnum != null)
						{
							tmpEnum.Dispose();
						}
					}
				}
				// The non-short-circuit | evaluates both operands; the scan ends once every device
				// has answered, or at once on cancel.
				if ((m_DoColPos > m_DOCol!.Count) | cancel)
				{
					// compare new catalogue with previous catalogue and make changes collection
					if (!cancel)
					{
						lock (m_CatalogueCol)
						{
							// Refresh checksum of all nodes to the state of saving
							CatStateRestore.UpdateStateListe(m_CatalogueCol);
						}
						CatStateRestore.UpdateDeviceCatalogue(m_CatalogueScanCol!);


						// Create the Node Objects
						// Each device is executing an own operation for this
						foreach (IQuaneVelDeviceInt device in m_DOCol)
						{
							IAsyncResult? asr = device.BeginCatalogueLoadFinished(null, null, m_CatalogueScanCol!);
							if (asr != null)
							{
								device.EndCatalogueLoadFinished(asr);
							}
						}

						// The scan list replaces the catalogue under lock and is then released; a
						// cancelled scan leaves the previous catalogue and file untouched.
						lock (m_CatalogueCol)
						{
							m_CatalogueCol.Clear();
							foreach (IQuaneVelCatalogueNode Node in m_CatalogueScanCol!)
							{
								m_CatalogueCol.Add(Node);
							}
							m_CatalogueScanCol = null;
						}


						CatalogueSave();

					}

					// Delete the "scan not canceled/finished" file
					System.IO.File.Delete(modGlobalVariables.QuaneVelSystemInformation.CommonAppSettingsPath + "QUANEVELCATALOGUESCANACTIVE.TXT");

					// Order matters: finish, then the event, then the async result is completed
					// and cleared last, so waiting callers resume only after listeners have run.
					FinishDeviceCatalogueScan(! cancel);
					try
					{
						ScanDeviceCatalogueEventEvent?.Invoke(this, new QuaneVelEventActionBaseArgs(m_ScanInvokeId, ! cancel, null));
					}
					catch (Exception ex)
					{
						//ohne Hauptform Fehler!!!
						ProjectData.SetProjectError(ex);
						ProjectData.ClearProjectError();
					}
					m_ScanDevCatResult!.SetAsCompleted(! cancel, false);
					m_ScanDevCatResult = null;

				}
				else
				{
					checked
					{
						((IQuaneVelDeviceInt)m_DOCol[m_DoColPos - 1]).BeginGetCatalogueNodes(m_ScanDevCatCancelToken, Device_GetCatalogueNodes!, m_DOCol[m_DoColPos - 1]);
					}
				}

				PWDebug.TraceOut();

			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				PWDebug.ShowException(ex);
				((AsyncResultNoResult)m_ScanDevCatResult!).SetAsCompleted(ex, false);
				m_ScanDevCatResult = null;
				ProjectData.ClearProjectError();
			}
		}

	}
}
