/*
 * Sits between the state machine and the kernel. It keeps the catalogue split into communication,
 * gateway and device entries, the current communication, bridge and device project nodes, and the
 * saved scan templates and settings. Project changes such as creating, adding, removing,
 * connecting, downloading and uploading are built as kernel action lists and run through
 * StartAction, which shows a wait window and a modal action dialog and returns one success flag. A
 * typical run is SetCommunicationItem, then StartScan and SetDeviceTopologyNodeList, then a
 * catalogue match choice and DeviceDtmLoad. After communication or device changes the project is
 * re-saved as an auto-save template, which MyScanSave can copy into the template folder. Scan
 * engine and kernel events are re-raised as this class's own events, and handlers that touch the
 * UI re-post themselves to the UI thread first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PWBaseAddin.BaseClasses;
using PWBaseAddin.TopologyScan.Classes;
using PWBaseAddin.TopologyScan.Classes.Actions;
using PWDCWPF.Classes.Data;
using PWDCWPF.Classes.Data.DataFile;
using PWDCWPF.Classes.Data.DataItem;
using PWDCWPF.Classes.General;
using PWDCWPF.Forms;
using PWDCWPF.Windows;
using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Interfaces;
using IxmeLix.WPF.Interfaces;

namespace PWDCWPF.Classes
{
	public class clsModel : clsPWBaseClass
	{
		/// <summary>
		/// True only when the kernel returns control information for an edit UI and its type is not
		/// None; a null result counts as no edit UI.
		/// </summary>
		public static bool HasEditUi(clsPWAddin addin, IQuaneVelProjectNode node)
		{
			bool retval = false;
			var ui = clsQuaneVelHelpers.GetControlInformation(addin,node,QuaneVelEnumUserinterfaceType.Edit,"",false);
			if (ui != null)
			{
				if (ui.UiTyp != QuaneVelEnumUserinterfaceType.None)
				{
					retval = true;
				}
			}
			return retval;
		}

		private clsPWAddin m_Addin;
		/// <summary>
		/// Guards the writes to the bridge and communication node fields in SetBridgeItem and
		/// SetCommunicationItem.
		/// </summary>
		private object m_LockObject = new object();
		private IQuaneVelProjectNode m_BridgeProjectNode = null;
		private string m_TemplatePath = "";
		private List<clsCatalogueItemCommunication> m_CatalogueCommunicationList;
		private List<clsCatalogueItem> m_CatalogueDeviceList;
		private List<clsCatalogueItemCommunication> m_CatalogueGatewayList;
		private IQuaneVelClipboardNode m_ClipboardNode = null;
		private clsCatalogueItemCommunication m_CommunicationItem = null;
		private IQuaneVelProjectNode m_CommunicationProjectNode = null;
		private bool m_IsAdministrator;
		private bool m_IsMaintenance;
		private bool m_IsObserver;
		private bool m_IsOperator;
		private bool m_IsPlanningEngineer;
		private clsStateMachine m_StateMachine;
		private clsScanEngine m_ScanEngineDevice = null;
		private clsScanEngine m_ScanEngineBridge = null;
		private List<clsTopologyNodeItem> m_DeviceTopologyNodeList = new List<clsTopologyNodeItem>();
		/// <summary>
		/// Topology item chosen for the device; DeviceDtmLoad reads its topology node, parent
		/// project node and semantic ids when the catalogue match carries match data.
		/// </summary>
		private clsTopologyNodeItem m_SelectedDeviceTopologyNodeItem = null;
		private clsTopologyNodeItem m_SelectedBridgeDeviceTopologyNodeItem = null;
		private clsDCInfoList<clsDataFileTemplate> m_MyScanList;
		private clsDataFileTemplate m_MyScanTemplate;
		private clsCatalogueMatchItem m_SelectedDeviceCatalogMatchItem = null;
		private IQuaneVelProjectNode m_SelectedDeviceNode = null;
		/// <summary>
		/// Device node found in a loaded template. DeviceDtmRemove leaves a selected device with
		/// the same Id in place, and DeviceDtmLoad falls back to it when no catalogue match is
		/// chosen.
		/// </summary>
		private IQuaneVelProjectNode m_UserSelectedDeviceNode = null;
		private string m_ScanProgress = "";
		/// <summary>
		/// True when not in standalone mode. While no project exists yet, it decides whether the
		/// first communication setup starts with a new-project action.
		/// </summary>
		private bool m_InitialNewProject;
		/// <summary>
		/// Set once a project exists or has been adopted; ProjectShutdown clears the project only
		/// while this is set.
		/// </summary>
		private bool m_ProjectCreated;
		/// <summary>
		/// Set while an action list containing a new-project action runs, so menu-changed events
		/// raised by nodes being torn down are ignored.
		/// </summary>
		private bool m_ProjectShutdownActive;
		/// <summary>
		/// Descriptor of the auto-save project under the local application data folder; null when
		/// none could be loaded or the last save failed.
		/// </summary>
		private clsDataFileTemplate m_AutoSaveTemplate;
        private string m_DCDataPath;
        private string m_AutoSavePath;
		/// <summary>
		/// Extra named elements written into every saved template; cleared by ResetProject.
		/// </summary>
		private Dictionary<string,clsDataItemBase> m_AdditionalElementList = null;
		/// <summary>
		/// Named settings loaded at start, written into every template and saved back to the
		/// settings file on Dispose.
		/// </summary>
		private Dictionary<string,clsDataItemBase> m_SettingElementList = null;
		private clsTopologyNode m_ScanTopologyNode = null;
		/// <summary>
		/// Whether the current scan state has been stored as a template; removing a device resets
		/// it.
		/// </summary>
		private bool m_ScanSaved = false;

        public clsModel(clsStateMachine statemachine, bool standalonemode)
            : base()
		{
			this.m_Addin = statemachine.Addin;
			m_StateMachine = statemachine;
			// In standalone mode no new project is forced for the first communication setup, and
			// the project already loaded is adopted instead.
			m_InitialNewProject = !standalonemode;
            // The per-user auto-save folder is created here, because auto-save writes into it
            // without checking.
            m_AutoSavePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "QuaneVel Consortium e.V", "QuaneVel 6.0 DC");
            if (!Directory.Exists(m_AutoSavePath))
            {
                Directory.CreateDirectory(m_AutoSavePath);
            }
            m_DCDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "QuaneVel Consortium e.V", "QuaneVel 6.0 DC");
            m_TemplatePath = Path.Combine(m_DCDataPath, "PredefinedTemplates");
			m_AdditionalElementList = new Dictionary<string, clsDataItemBase>();
			m_SettingElementList = new Dictionary<string, clsDataItemBase>();
			// These handlers are removed again in Dispose; removing a new delegate works because
			// delegates compare equal by target and method.
			m_Addin.UIKernel.QuaneVelKernel.ErrorHandler.AddEvent += new EventHandler<QuaneVelEventActionErrorDescriptorArgs>(ErrorHandler_AddEvent);
			m_Addin.UIKernel.SetExternalControlEvent += new EventHandler<QuaneVelEventSetExternalControlArgs>(UIKernel_SetExternalControlEvent);
			var kernel = m_Addin.UIKernel.QuaneVelKernel;
			// Each flag is true when the kernel role compares at or above that role, so one role
			// can set several flags at once.
			m_IsObserver = kernel.UserRole >= QuaneVelEnumUserRoles.Observer;
			m_IsOperator = kernel.UserRole >= QuaneVelEnumUserRoles.Operator;
			m_IsMaintenance = kernel.UserRole >= QuaneVelEnumUserRoles.Maintenance;
			m_IsPlanningEngineer = kernel.UserRole >= QuaneVelEnumUserRoles.PlanningEngineer;
			m_IsAdministrator = kernel.UserRole >= QuaneVelEnumUserRoles.Administrator;
			this.Initialize();
		}

		protected override bool Dispose(bool disposing)
		{
			if (disposing)
			{
				if (m_Addin != null)
				{
					// The project is cleared before the kernel handlers are removed, so errors
					// raised while clearing still reach the state machine.
					this.ProjectShutdown();
					if (m_Addin.UIKernel != null)
					{
						m_Addin.UIKernel.QuaneVelKernel.ErrorHandler.AddEvent -= new EventHandler<QuaneVelEventActionErrorDescriptorArgs>(ErrorHandler_AddEvent);
						m_Addin.UIKernel.SetExternalControlEvent -= new EventHandler<QuaneVelEventSetExternalControlArgs>(UIKernel_SetExternalControlEvent);
					}
					// Settings are written back only on the disposing path and only while the
					// add-in is still set; m_Addin is cleared afterwards either way.
					var settingfile = new clsDataFileSettings();
					settingfile.SetSettingElementList(m_SettingElementList);
					settingfile.Save(Path.Combine(m_DCDataPath, "PWDCSettings.pwdc"));
				}
			}
			m_Addin = null;
			return base.Dispose(disposing);
		}

		public bool StartAction(string title, List<clsBaseAction> actionlist)
		{
			// Shorthand with no removal of the previous state on error and with errors cleared on
			// start.
			return this.StartAction(title, false, actionlist, true);
		}

		public bool StartAction(string title, bool removeprevstateonerror, List<clsBaseAction> actionlist)
		{
			return this.StartAction(title, removeprevstateonerror, actionlist, true);
		}

		/// <summary>
		/// A new-project action tears down the existing nodes, so the shutdown flag is raised first
		/// to mute their menu-changed events until the finally block clears it.
		/// </summary>
		public bool StartAction(string title, bool removeprevstateonerror, List<clsBaseAction> actionlist, bool clearerrosonstart)
		{
			bool retval = false;
			foreach (var action in actionlist)
			{
				if (action is PWBaseAddin.ActionClasses.clsActionNewProject)
				{
					m_ProjectShutdownActive = true;
					break;
				}
			}
			try
			{
				m_StateMachine.MainUi.ShowWaitWindow(title);
				// The dialog runs the actions in order and reports overall success; the flag it
				// returns is the only result callers see.
				if (frmTransparentAction.FactoryShowDialog(this.m_Addin, m_StateMachine, removeprevstateonerror,clearerrosonstart,  actionlist.ToArray()))
				{
					retval = true;
				}
				m_StateMachine.MainUi.HideWaitWindow();
			}
			catch (Exception e)
			{
				throw e;
			}
			finally
			{
				m_ProjectShutdownActive = false;
			}
			return retval;
		}
		private void Initialize()
		{
			// Catalogue lists are filled first, because later lookups such as GetCatalogueItem and
			// GetCommunicationItem walk them.
			RefreshCatalogLists();
            m_AutoSaveTemplate = new clsDataFileTemplate();
			// A missing or unreadable auto-save descriptor leaves IsValid false, and the field is
			// then set to null so MyScansCreateAutosaveTemplate builds a new one.
			m_AutoSaveTemplate.LoadData(Path.Combine(m_AutoSavePath, "~$PWDC.pwdc"));
			if (!m_AutoSaveTemplate.IsValid)
			{
				m_AutoSaveTemplate = null;
			}
			this.MyScanListReload();
            var settingfile = new clsDataFileSettings();
            settingfile.LoadData(Path.Combine(m_DCDataPath, "PWDCSettings.pwdc"));
            if (settingfile.IsValid)
            {
                // The settings dictionary is still empty here, so Add cannot hit a duplicate key
                // from an earlier load.
                foreach (KeyValuePair<string, clsDataItemBase> kvp in settingfile.SettingElementList)
                {
                    m_SettingElementList.Add(kvp.Key, kvp.Value);
                }
            }
		}

		/// <summary>
		/// Replaces any element of the same name with a new item built from the template's
		/// supported types and initialised from the data string.
		/// </summary>
		private void SetTemplateNodeElement(string name, string data)
		{
			if (this.m_AdditionalElementList.ContainsKey(name))
			{
				this.m_AdditionalElementList.Remove(name);
			}
			var templateitem = clsDataItemBase.FactoryGetDataItem(clsDataFileTemplate.SupportedTypeList, name);
			templateitem.InitializeData(data);
			this.m_AdditionalElementList.Add(name, templateitem);
		}

	    private void ResetProject()
		{
			// Marks a project as existing, drops everything tied to the old project, and disposes
			// both scan engines so their events stop.
			m_ProjectCreated = true;
			m_MyScanTemplate = null;
			m_ScanSaved = false;
			m_AdditionalElementList.Clear();
			m_CommunicationItem = null;
			m_CommunicationProjectNode = null;
			m_BridgeProjectNode = null;
			m_UserSelectedDeviceNode = null;
			m_SelectedDeviceTopologyNodeItem = null;
			m_SelectedBridgeDeviceTopologyNodeItem = null;
			m_SelectedDeviceNode = null;
			m_DeviceTopologyNodeList.Clear();
			m_SelectedDeviceCatalogMatchItem = null;
			if (m_ScanEngineDevice != null)
			{
				m_ScanEngineDevice.Dispose();
				m_ScanEngineDevice = null;
			}
			if (m_ScanEngineBridge != null)
			{
				m_ScanEngineBridge.Dispose();
				m_ScanEngineBridge = null;
			}
		}

		#region Dtm Actions

		/// <summary>
		/// Removal runs as one action list: a disconnect first when the node is connected or
		/// connecting, then the remove. The removeprevstate argument is not read here.
		/// </summary>
		private bool DtmRemove(IQuaneVelProjectNode node, bool removeprevstate)
		{
			bool retval = false;
			var actionlist = new List<clsBaseAction>();
			PWBaseAddin.ActionClasses.clsActionRemoveDevices removeaction = null;
			PWBaseAddin.ActionClasses.clsActionDisconnectNode disconnectaction = null;
			
			if (node.OnlineState == QuaneVelEnumNodeOnlineState.Connected
				|| node.OnlineState == QuaneVelEnumNodeOnlineState.Connecting)
			{
				disconnectaction = new PWBaseAddin.ActionClasses.clsActionDisconnectNode(m_Addin, node, false);
				actionlist.Add(disconnectaction);
			}
			removeaction = new PWBaseAddin.ActionClasses.clsActionRemoveDevices(m_Addin, new string[] {node.Id});
			actionlist.Add(removeaction);
			// The menu handler is taken off before the node goes away and put back only if the
			// removal fails, so a node that survives still drives the function list.
			node.MenuChangedEvent -= ProjectNode_MenuChangedEvent;
			if (StartAction(m_Addin.GetText(enumTextItem.RemoveDevice), actionlist))
			{
				m_SelectedDeviceNode = null;
				retval = true;
			}
			// Removing a device changes the project, so any loaded template is dropped, which
			// nulls m_MyScanTemplate, and the auto-save project is rewritten.
			if (retval)
			{
				m_ScanSaved = false;
				this.MyScanResetTemplate();
				MyScansCreateAutosaveTemplate();
			}
			else
			{
				node.MenuChangedEvent += ProjectNode_MenuChangedEvent;
			}
			return retval;
		}

		/// <summary>
		/// Removes the bridge node when one exists; when there is none, the call falls through to
		/// removing the selected device.
		/// </summary>
		public bool BridgeDtmRemove(bool removeprevstate)
		{
			bool retval = false;
			if (m_BridgeProjectNode != null)
			{
				if (DtmRemove(m_BridgeProjectNode, removeprevstate))
				{
					retval = true;
					m_BridgeProjectNode = null;
				}
			}
			else
			{
				retval = this.DeviceDtmRemove(removeprevstate);
			}
			return retval;
		}

		/// <summary>
		/// Returns true with nothing to do when no device is selected or it is already connected or
		/// connecting; otherwise the result of the connect action.
		/// </summary>
		public bool ConnectDevice()
		{
			bool retval = false;
			if (m_SelectedDeviceNode == null)
			{
				retval = true;
			}
			else if (m_SelectedDeviceNode.OnlineState == QuaneVelEnumNodeOnlineState.Disconnected || m_SelectedDeviceNode.OnlineState == QuaneVelEnumNodeOnlineState.Disconnecting)
			{
				var actionlist = new List<clsBaseAction>();
				PWBaseAddin.ActionClasses.clsActionConnectNode connectaction = null;
				connectaction = new PWBaseAddin.ActionClasses.clsActionConnectNode(m_Addin, m_SelectedDeviceNode, false);
				actionlist.Add(connectaction);
                retval = this.StartAction(m_Addin.GetText(enumTextItem.ConnectDevice), actionlist);
			}
			else
			{
				retval = true;
			}
			return retval;
		}

		/// <summary>
		/// Returns true when nothing needs removing. A device that is the template's user-selected
		/// node is kept, because DeviceDtmLoad reuses it.
		/// </summary>
		public bool DeviceDtmRemove(bool removeprevstate)
		{
			bool retval = true;
			if (m_SelectedDeviceNode != null)
			{
				if (m_UserSelectedDeviceNode == null
					|| m_UserSelectedDeviceNode.Id != m_SelectedDeviceNode.Id)
				{
					retval = DtmRemove(m_SelectedDeviceNode, removeprevstate);
				}
			}
			return retval;
		}

		/// <summary>
		/// Replaces the selected device and brings it online. It removes the old device, adds the
		/// new one from the chosen catalogue match, clipboard node or template node, connects it,
		/// downloads clipboard data when the catalogue matches, and otherwise uploads when the
		/// catalogue item asks for it. Any failing step sets the result to false and skips the
		/// steps after it.
		/// </summary>
		public bool DeviceDtmLoad()
		{
			bool retval = this.DeviceDtmRemove(true);
			if (retval)
			{
				bool differentdeviceexchange = false;
				if (m_SelectedDeviceCatalogMatchItem != null)
				{
					var actionlist = new List<clsBaseAction>();
					PWBaseAddin.BaseClasses.clsBaseAction addaction = null;
					if (m_ClipboardNode != null)
					{
						// A clipboard node from another catalogue entry cannot be exchanged
						// directly. The flag makes the code add a fresh device and later show a
						// mismatch message instead.
						if (m_ClipboardNode.CatalogueObject.Id != m_SelectedDeviceCatalogMatchItem.CatalogueNode.Id)
						{
							differentdeviceexchange = true;
						}
					}
					if (m_ClipboardNode != null && !differentdeviceexchange)
					{
						// With match data the topology node supplies address information. Without
						// it, the exchange works only under a non-scannable communication node,
						// because a scannable one needs that address.
						if (m_SelectedDeviceCatalogMatchItem.CatalogueMatch != null)
						{
							addaction = new clsActionAddClipboardNodeWithAddressInfo(m_Addin, this.m_SelectedDeviceTopologyNodeItem.TopologyNode, m_SelectedDeviceTopologyNodeItem.ParentProjectNode, m_ClipboardNode, this.m_SelectedDeviceTopologyNodeItem.DeviceMatch.SemanticIdList, false);
						}
						else
						{
							// m_CommunicationItem must be set here, because it is read without a
							// null check.
							if (!m_CommunicationItem.Scanable)
							{
								addaction = new clsActionAddClipboardNodeWithAddressInfo(m_Addin, null, m_CommunicationProjectNode, m_ClipboardNode, null, false);
							}
							else
							{
								m_StateMachine.SetStateError(true, m_Addin.GetText(enumTextItem.MsgExchangeDevicesNotPossibleNoAddressInfo), "");
								retval = false;
							}
						}
					}
					else
					{
						// A scanned match adds the device with the matched semantic ids under its
						// topology parent; otherwise the device is added plainly under the
						// communication node.
						if (m_SelectedDeviceCatalogMatchItem.CatalogueMatch != null)
						{
							addaction = new clsActionAddDeviceWithParameter(m_Addin, this.m_SelectedDeviceTopologyNodeItem.TopologyNode, m_SelectedDeviceTopologyNodeItem.ParentProjectNode, m_SelectedDeviceCatalogMatchItem.CatalogueNode, this.m_SelectedDeviceTopologyNodeItem.DeviceMatch.SemanticIdList, false, false);
						}
						else
						{
							addaction = new PWBaseAddin.ActionClasses.clsActionAddDevice(m_Addin, m_CommunicationProjectNode , m_SelectedDeviceCatalogMatchItem.CatalogueNode, true, false);
						}
					}
					if (retval)
					{
						actionlist.Add(addaction);
						// The new node is read back from whichever concrete action type was built,
						// because each exposes its own NewDevice.
						if (StartAction(m_Addin.GetText(enumTextItem.AddDevice), true, actionlist))
						{
							if (addaction is clsActionAddDeviceWithParameter)
							{
								m_SelectedDeviceNode = ((clsActionAddDeviceWithParameter)addaction).NewDevice;
							}
							else if (addaction is clsActionAddClipboardNodeWithAddressInfo)
							{
								m_SelectedDeviceNode = ((clsActionAddClipboardNodeWithAddressInfo)addaction).NewDevice;
							}
							else
							{
								m_SelectedDeviceNode = ((PWBaseAddin.ActionClasses.clsActionAddDevice)addaction).NewDevice;
							}
							if (m_SelectedDeviceNode == null)
							{
                                m_StateMachine.SetStateError(true, m_Addin.GetText(enumTextItem.NoDeviceFound), "");
								retval = false;
							}
                            else
                            {
                                m_SelectedDeviceNode.MenuChangedEvent += ProjectNode_MenuChangedEvent;
                            }
						}
						else
						{
							retval = false;
						}
					}
				}
				else if (m_UserSelectedDeviceNode != null)
				{
					// No catalogue match but a device from a loaded template: that existing node
					// becomes the selected device and nothing is added.
					m_SelectedDeviceNode = m_UserSelectedDeviceNode;
				}
				else
				{
					this.m_StateMachine.SetStateError(true, m_Addin.GetText(enumTextItem.NoDtmSelected), "");
					retval = false;
				}
				if (retval)
				{
					// Connect and download share one action list so they run in a single dialog;
					// the text shown switches to download when a download is included.
					var actionlist = new List<clsBaseAction>();
					enumTextItem actiontext = enumTextItem.ConnectDevice;
					if (m_SelectedDeviceNode.OnlineState == QuaneVelEnumNodeOnlineState.Disconnected
						|| m_SelectedDeviceNode.OnlineState == QuaneVelEnumNodeOnlineState.Disconnecting)
					{
						PWBaseAddin.ActionClasses.clsActionConnectNode connectaction = new PWBaseAddin.ActionClasses.clsActionConnectNode(m_StateMachine.Addin, m_SelectedDeviceNode, false);
						actionlist.Add(connectaction);
					}
					// Download happens only when the clipboard node's catalogue object has the
					// same Id as the new device's.
					if (m_ClipboardNode != null)
					{
						if (m_ClipboardNode.CatalogueObject.Id == m_SelectedDeviceNode.CatalogueObject.Id)
						{
							actionlist.Add(new PWBaseAddin.ActionClasses.clsActionDownloadNode(m_Addin, m_SelectedDeviceNode, false));
							actiontext = enumTextItem.DownloadDevice;
						}
					}
					if (actionlist.Count > 0)
					{
                        if (!StartAction(m_Addin.GetText(actiontext), true, actionlist))
						{
							retval = false;
						}
					}
				}
				if (retval)
				{
					// Upload applies to fresh devices, including the mismatched-exchange case; a
					// successful exchange instead clears the clipboard, which raises
					// ClipboardNodeChanged.
					if (m_ClipboardNode == null || differentdeviceexchange)
					{
						clsCatalogueItem catalogitem = this.GetCatalogueItem(m_SelectedDeviceNode.CatalogueObject);
						// Devices missing from the device catalogue list, or whose catalogue
						// settings do not ask for upload, skip the upload step.
						if (catalogitem != null && catalogitem.PWDCInfo.Upload)
						{
							var actionlist = new List<clsBaseAction>();
							PWBaseAddin.ActionClasses.clsActionUploadNode uploadaction = new PWBaseAddin.ActionClasses.clsActionUploadNode(m_StateMachine.Addin, m_SelectedDeviceNode, false);
							actionlist.Add(uploadaction);
                            retval = StartAction(m_Addin.GetText(enumTextItem.UploadDevice), true, actionlist);
						}
						if (differentdeviceexchange)
						{
							m_StateMachine.MainUi.MessageBox(m_Addin.GetText(enumTextItem.MsgExchangeDevicesDoNotMatch,m_SelectedDeviceCatalogMatchItem.CatalogueNode.Name,m_ClipboardNode.CatalogueObject.Name), enumMsgBoxButtons.Ok);
						}
					}
					else
					{
                        m_StateMachine.MainUi.MessageBox(m_Addin.GetText(enumTextItem.MsgExchangeDeviceDone), enumMsgBoxButtons.Ok);
						ClipboardNode = null;
					}
				}
			}
			return retval;
		}

		/// <summary>
		/// Mirrors ConnectDevice: returns true when there is no communication node or it is already
		/// disconnected or disconnecting.
		/// </summary>
		public bool DisconnectCommunication()
		{
			bool retval = false;
			if (m_CommunicationProjectNode == null)
			{
				retval = true;
			}
			else if (m_CommunicationProjectNode.OnlineState == QuaneVelEnumNodeOnlineState.Connected || m_CommunicationProjectNode.OnlineState == QuaneVelEnumNodeOnlineState.Connecting)
			{
				var actionlist = new List<clsBaseAction>();
				PWBaseAddin.ActionClasses.clsActionDisconnectNode disconnectaction = null;
				disconnectaction = new PWBaseAddin.ActionClasses.clsActionDisconnectNode(m_Addin, m_CommunicationProjectNode, false);
				actionlist.Add(disconnectaction);
                retval = this.StartAction(m_Addin.GetText(enumTextItem.DisconnectDevice), actionlist);
			}
			else
			{
				retval = true;
			}
			return retval;
		}

		#endregion

		#region Device Scan

		/// <summary>
		/// Linear search of the device catalogue by DTM id and name; returns the first hit or null.
		/// </summary>
		public clsCatalogueItem GetCatalogueItem(IQuaneVelCatalogueNode node)
		{
			clsCatalogueItem retval = null;
			foreach (var item in this.m_CatalogueDeviceList)
			{
				if (item.CatalogueNode.DTMId == node.DTMId && item.CatalogueNode.Name == node.Name)
				{
					retval = item;
					break;
				}
			}
			return retval;
		}

		/// <summary>
		/// Picks the best catalogue match for a topology item, which defaults to the selected one
		/// when null. The result is null when there are no matches or the best one is neither a
		/// full match nor of the highest support level. fullmatchcount reports how many leading
		/// non-generic candidates qualified.
		/// </summary>
		public clsCatalogueMatch GetCatalogueMatch(bool seterror,clsTopologyNodeItem topnode, out int fullmatchcount)
		{
			clsCatalogueMatch retval = null;
			fullmatchcount = 0;
			if (topnode == null)
			{
				topnode = this.m_SelectedDeviceTopologyNodeItem;
			}
			if (topnode.MatchList == null || topnode.MatchList.Count == 0)
			{
				if (seterror)
				{
                    this.m_StateMachine.SetStateError(true, m_Addin.GetText(enumTextItem.NoMatchFound), "");
				}
			}
			else
			{
				// The keys sort by descending match value, then by input order. For example,
				// inputs A at 80, B at 100 and C at 100 give keys 020_00001_A, 000_00002_B and
				// 000_00003_C, so the order is B, C, A. The running counter also keeps keys unique
				// when values and names repeat.
				SortedList<string, PWBaseAddin.TopologyScan.Classes.clsCatalogueMatch> matchitems = new SortedList<string, PWBaseAddin.TopologyScan.Classes.clsCatalogueMatch>();
				int counter = 1;
				foreach (clsCatalogueMatch match in topnode.MatchList)
				{
					matchitems.Add("" + (100 - match.MatchValue).ToString("000") + "_" + counter++.ToString("00000") + "_" + match.CatalogueNode.Name, match);
				}
				// Only the top entry decides the mode: at 100 or more, full matches are collected;
				// otherwise the highest support level is required.
				if (matchitems.Values[0].MatchValue >= 100 || matchitems.Values[0].SupportLevel == enumSupportLevel.LevelHighest)
				{
					List<clsCatalogueMatch> fullmatchitems = new List<clsCatalogueMatch>();
					bool fullmatch = (matchitems.Values[0].MatchValue >= 100) ? true : false;
					// The loop stops at the first entry that fails the chosen test, so only the
					// leading run in sort order is collected.
					foreach (KeyValuePair<string, clsCatalogueMatch> kvp in matchitems)
					{
						if (fullmatch == true)
						{
							if (kvp.Value.MatchValue < 100)
							{
								break;
							}
						}
						else
						{
							if (kvp.Value.SupportLevel != enumSupportLevel.LevelHighest)
							{
								break;
							}
						}
						clsCatalogueItem item = this.GetCatalogueItem(kvp.Value.CatalogueNode);
						// Generic catalogue entries are left out of the candidates; entries
						// missing from the device list are kept.
						if (item == null || !item.PWDCInfo.Generic)
						{
							fullmatchitems.Add(kvp.Value);
						}
					}
					fullmatchcount = fullmatchitems.Count;
					// When every candidate was generic, the top-sorted match is returned anyway
					// and the count stays 0.
					if (fullmatchitems.Count == 0)
					{
						retval = matchitems.Values[0];
					}
					else
					{
						retval = fullmatchitems[0];
					}
				}
			}
			return retval;
		}

		/// <summary>
		/// Linear search of the communication list by DTM id and name; returns the first hit or
		/// null.
		/// </summary>
		public clsCatalogueItemCommunication GetCommunicationItem(string dtmid, string dtmname)
		{
			clsCatalogueItemCommunication retval = null;
			foreach (var item in this.m_CatalogueCommunicationList)
			{
				if (item.CatalogueNode.DTMId == dtmid && item.CatalogueNode.Name == dtmname)
				{
					retval = item;
					break;
				}
			}
			return retval;
		}

		public clsCatalogueItemCommunication GetGatewayItem(string dtmid, string dtmname)
		{
			clsCatalogueItemCommunication retval = null;
			foreach (var item in this.m_CatalogueGatewayList)
			{
				if (item.CatalogueNode.DTMId == dtmid && item.CatalogueNode.Name == dtmname)
				{
					retval = item;
					break;
				}
			}
			return retval;
		}

		/// <summary>
		/// Returns the stored element's value, or defvalue when the name is not present.
		/// </summary>
		public string GetSettingElement(string name, string defvalue)
		{
			var retval = defvalue;
			if (m_SettingElementList.ContainsKey(name))
			{
				retval = m_SettingElementList[name].Value;
			}
			return retval;
		}

		/// <summary>
		/// Rebuilds all three lists from the kernel catalogue, replacing the list objects, so
		/// references taken earlier keep the old contents. A null or empty catalogue leaves the
		/// three lists empty.
		/// </summary>
		public void RefreshCatalogLists()
		{
			var catalognodelist = m_Addin.UIKernel.QuaneVelKernel.Catalogue.Collection;
			m_CatalogueCommunicationList = new List<clsCatalogueItemCommunication>();
			m_CatalogueDeviceList = new List<clsCatalogueItem>();
			m_CatalogueGatewayList = new List<clsCatalogueItemCommunication>();
			if (catalognodelist != null && catalognodelist.Count > 0)
			{
				var systeminfo = m_Addin.UIKernel.SystemInformation;
				// Per-DTM default settings are read from the shared data folder; an entry marked
				// as disabled there keeps that catalogue node out of every list.
				var settingfile = new clsDCInfoList<clsDataFileCatalogueItem>(Path.Combine(m_DCDataPath, "DtmDefaultSettings"), this);
				foreach (var cataloguenode in catalognodelist)
				{
					clsDataFileCatalogueItem catlogfile = clsDataFileCatalogueItem.GetCatalogueItem(settingfile, cataloguenode);
					bool catalogitemenable = true;
					if (catlogfile != null && catlogfile.DisabledInDc)
					{
						catalogitemenable = false;
					}
					if (catalogitemenable)
					{
						// Nodes requiring no protocol count as communication entries. All others
						// are devices, and those that also support protocols are gateways too, so
						// a gateway appears in both the gateway and device lists.
						if (cataloguenode.RequiredProtocols == null || cataloguenode.RequiredProtocols.Count == 0)
						{
							var communicationitem = new clsCatalogueItemCommunication(cataloguenode, catlogfile, systeminfo, m_StateMachine);
							this.m_CatalogueCommunicationList.Add(communicationitem);
						}
						else
						{
							if (cataloguenode.SupportedProtocols != null && cataloguenode.SupportedProtocols.Count > 0)
							{
								var gatewayitem = new clsCatalogueItemCommunication(cataloguenode, catlogfile, systeminfo, m_StateMachine);
								this.m_CatalogueGatewayList.Add(gatewayitem);
							}
							this.m_CatalogueDeviceList.Add(new clsCatalogueItem(cataloguenode, catlogfile));
						}
					}
				}
			}
		}

		/// <summary>
		/// Re-reads the templates in the template folder into a new list object.
		/// </summary>
		public void MyScanListReload()
		{
            m_MyScanList = new clsDCInfoList<clsDataFileTemplate>(m_TemplatePath, this);
		}

	    #endregion

		/// <summary>
		/// Replaces any setting of the same name with a new item built from the template's
		/// supported types; the change reaches disk on Dispose or the next template save.
		/// </summary>
		public void SetSettingElement(string name, string data)
		{
			if (m_SettingElementList.ContainsKey(name))
			{
				m_SettingElementList.Remove(name);
			}
			var settingitem = clsDataItemBase.FactoryGetDataItem(clsDataFileTemplate.SupportedTypeList, name);
			settingitem.InitializeData(data);
			m_SettingElementList.Add(name, settingitem);
		}

		/// <summary>
		/// Adds a bridge device under a scanned topology item while the state machine is blocked.
		/// With setselectedbridgeitem set, the previous bridge is removed first (or the device,
		/// when there is no bridge), and that removal's result is not checked.
		/// </summary>
		public bool SetBridgeItem(clsTopologyNodeItem node, clsCatalogueItemCommunication bridgeitem, bool setselectedbridgeitem)
		{
			bool retval = false;
			var actionlist = new List<clsBaseAction>();
			clsActionAddDeviceWithParameter bridgeaction = null;
            m_StateMachine.SetBlockState();
			if (setselectedbridgeitem)
			{
				this.BridgeDtmRemove(false);
				m_SelectedBridgeDeviceTopologyNodeItem = node;
			}
            // A null bridge item adds nothing and returns true, and on success the bridge node
            // field is then set to null.
            if (bridgeitem != null)
            {
                bridgeaction = new clsActionAddDeviceWithParameter(m_Addin, node.TopologyNode, node.ParentProjectNode, bridgeitem.CatalogueNode, node.DeviceMatch.SemanticIdList, false, false);
                actionlist.Add(bridgeaction);
            }
			if (actionlist.Count > 0)
			{
                retval = StartAction(m_Addin.GetText(enumTextItem.InitializeCommunication), actionlist);
			}
			else
			{
				retval = true;
			}
			if (retval)
			{
				lock (m_LockObject)
				{
					m_BridgeProjectNode = bridgeaction != null ? bridgeaction.NewDevice : null;
				}
			}
            m_StateMachine.ResetBlockState();
			return retval;
		}
		/// <summary>
		/// Sets up the communication node, first creating a new project when needed, while the
		/// state machine is blocked. On success it stores the item and node, hooks the node's menu
		/// handler and rewrites the auto-save project.
		/// </summary>
		public bool SetCommunicationItem(clsCatalogueItemCommunication communicationitem)
		{
			bool retval = false;
			var actionlist = new List<clsBaseAction>();
			PWBaseAddin.ActionClasses.clsActionAddDevice communicationaction = null;
			clsBaseAction newprojectaction = null;
            m_StateMachine.SetBlockState();
			lock (m_LockObject)
			{
				// A new project is created when a communication node already exists, or on the
				// first setup when not in standalone mode. For example, in standalone mode with no
				// project yet, the loaded project is adopted and only the add-device action runs.
				bool createnewproject = true;
				if (m_CommunicationProjectNode == null)
				{
					if (!m_ProjectCreated)
					{
						if (!m_InitialNewProject)
						{
							m_ProjectCreated = true;
							createnewproject = false;
						}
					}
					else
					{
						createnewproject = false;
					}
				}
				if (createnewproject)
				{
					newprojectaction = new PWBaseAddin.ActionClasses.clsActionNewProject(m_Addin, QuaneVelEnumSaveMode.Memory, QuaneVelEnumErrorMode.Default);
					actionlist.Add(newprojectaction);
				}
			}
			if (communicationitem != null)
			{
				communicationaction = new PWBaseAddin.ActionClasses.clsActionAddDevice(m_Addin, null, communicationitem.CatalogueNode, true, false);
				actionlist.Add(communicationaction);
			}
			if (actionlist.Count > 0)
			{
                retval = StartAction(m_Addin.GetText(enumTextItem.InitializeCommunication), actionlist);
				// ResetProject runs whenever the new-project action itself succeeded, even if the
				// add-device step failed, so the old per-project state never survives a new
				// project.
				if (newprojectaction != null)
				{
					if (newprojectaction.State == PWBaseAddin.BaseClasses.enumActionState.Ok)
					{
						this.ResetProject();
					}
				}
			}
			else
			{
				retval = true;
			}
			// communicationaction is non-null whenever communicationitem is, so NewDevice can be
			// read here; a null new node just skips the handler hookup.
			if (retval)
			{
				lock (m_LockObject)
				{
					if (communicationitem != null)
					{
						m_CommunicationItem = communicationitem;
						m_CommunicationProjectNode = communicationaction.NewDevice;
						if (m_CommunicationProjectNode != null)
						{
							m_CommunicationProjectNode.MenuChangedEvent += ProjectNode_MenuChangedEvent;
						}
						this.MyScansCreateAutosaveTemplate();
					}
				}
			}
            m_StateMachine.ResetBlockState();
			return retval;
		}

		/// <summary>
		/// Stores the scan result, treating null as empty, and preselects its first item or null
		/// when the list is empty.
		/// </summary>
		public void SetDeviceTopologyNodeList(List<clsTopologyNodeItem> nodelist)
		{
			m_DeviceTopologyNodeList = nodelist;
			if (m_DeviceTopologyNodeList == null)
			{
				m_DeviceTopologyNodeList = new List<clsTopologyNodeItem>();
			}
			if (m_DeviceTopologyNodeList.Count > 0)
			{
				m_SelectedDeviceTopologyNodeItem = this.m_DeviceTopologyNodeList[0];
			}
			else
			{
				m_SelectedDeviceTopologyNodeItem = null;
			}
		}

		public void SetSelectedDeviceCatalogMatchItem(clsCatalogueMatchItem item)
		{
			this.m_SelectedDeviceCatalogMatchItem = item;
		}

		/// <summary>
		/// Starts a fresh scan from either the bridge node or the communication node. Returns the
		/// root topology node being scanned, or null after reporting why the scan could not start.
		/// </summary>
		public clsTopologyNode StartScan(bool bridge)
		{
			clsTopologyNode topologyNode = null;
			clsScanEngine scanengine = null;
			IQuaneVelProjectNode scanprojectnode = null;
			if (bridge)
			{
				scanengine = m_ScanEngineBridge;
				scanprojectnode = m_BridgeProjectNode;
			}
			else
			{
				scanengine = m_ScanEngineDevice;
				scanprojectnode = m_CommunicationProjectNode;
			}
			// The previous results and any old engine for this side are dropped first, so only one
			// engine per side exists and stale progress is cleared.
			m_DeviceTopologyNodeList.Clear();
			if (scanengine != null)
			{
				scanengine.Dispose();
				scanengine = null;
			}
			m_ScanProgress = "";
			m_ScanTopologyNode = null;
			// The new engine is stored before its events are hooked, so ScanEngineBridge or
			// ScanEngineDevice already return it when the events arrive.
			scanengine = new clsScanEngine(m_Addin, scanprojectnode,false, false, QuaneVelEnumProjectViewSort.TopologyIndependent);
			if (bridge)
			{
				m_ScanEngineBridge = scanengine;
			}
			else
			{
				m_ScanEngineDevice = scanengine;
			}
			scanengine.OnScanFinished += new DelegateOnScanFinished(ScanEngine_OnScanFinished);
			scanengine.OnScanStarted += new DelegateOnScanStarted(ScanEngine_OnScanStarted);
			scanengine.OnScanStarted += new DelegateOnScanStarted(ScanEngine_OnScanStarted);
			scanengine.OnScanNodeStart += new DelegateOnNodeAction(ScanEngine_OnScanNodeStart);
			topologyNode = scanengine.GetNode(scanprojectnode);
			if (topologyNode != null)
			{
				topologyNode.ScanProgress += new DelegateScanProgress(Node_ScanProgress);
				int startret = scanengine.StartScan(topologyNode, true, null);
				// A start result of 0 means the engine was in an invalid state and a negative one
				// means the start failed; in both cases the node is disposed and null is returned.
				if (startret <= 0)
				{
					topologyNode.Dispose();
					topologyNode = null;
					if (startret == 0)
					{
                        m_StateMachine.SetStateError(false, m_Addin.GetText(enumTextItem.ScanEngineInvalidState), "");
					}
					else
					{
                        m_StateMachine.SetStateError(false, m_Addin.GetText(enumTextItem.StartScanFailed), "");
					}
				}
			}
			else
			{
                m_StateMachine.SetStateError(false, m_Addin.GetText(enumTextItem.NoTopologyNode), "");
			}
			return topologyNode;
		}

		/// <summary>
		/// Clears the project by running a new-project action; m_ProjectCreated is reset even if
		/// that action fails.
		/// </summary>
		public void ProjectShutdown()
		{
            m_StateMachine.SetBlockState();
			if (m_ProjectCreated)
			{
				var actionlist = new List<clsBaseAction>();
				actionlist.Add(new PWBaseAddin.ActionClasses.clsActionNewProject(m_Addin, QuaneVelEnumSaveMode.Memory, QuaneVelEnumErrorMode.Default));
                StartAction(m_Addin.GetText(enumTextItem.Shutdown), actionlist);
				m_ProjectCreated = false;
			}
            m_StateMachine.ResetBlockState();
		}

        public void MyScanResetTemplate()
		{
			m_MyScanTemplate = null;
			m_UserSelectedDeviceNode = null;
		}

        /// <summary>
        /// Saves the current project as the auto-save template, and does nothing while a user
        /// template is loaded. It creates the descriptor on first use, replaces an older project
        /// file after first saving the project to a temporary file, then saves to the auto-save
        /// folder and updates the descriptor. Any exception leaves no auto-save template.
        /// </summary>
        public void MyScansCreateAutosaveTemplate(enumTemplateSaveMode templatesavemode = enumTemplateSaveMode.Communication)
        {
            if (m_MyScanTemplate == null)
            {
                bool saveresult = true;
                var projectpath = Path.Combine(m_AutoSavePath, "PWDC.tp5");
                string tempfilename = "";
                // A new descriptor needs m_CommunicationItem, so this path must only run after a
                // communication item is set.
                if (m_AutoSaveTemplate == null)
                {
                    m_AutoSaveTemplate = new clsDataFileTemplate();
                    m_AutoSaveTemplate.CommunicationDtmId = this.m_CommunicationItem.CatalogueNode.DTMId;
                    m_AutoSaveTemplate.CommunicationDtmName = this.m_CommunicationItem.CatalogueNode.Name;
                    m_AutoSaveTemplate.Save(Path.Combine(m_AutoSavePath, "~$PWDC.pwdc"));
                }
                try
                {
                    // The old project and descriptor files are deleted only after the temporary
                    // save succeeded; errors while deleting are ignored.
                    if (System.IO.File.Exists(m_AutoSaveTemplate.TemplateFile))
                    {
                        tempfilename = System.IO.Path.GetTempFileName();
                        IAsyncResult result = this.m_Addin.UIKernel.QuaneVelKernel.Action.BeginSaveProject(Guid.NewGuid().ToString(), tempfilename, true, null, null);
                        if (result != null)
                        {
                            saveresult = this.m_Addin.UIKernel.QuaneVelKernel.Action.EndSaveProject(result);
                            if (saveresult)
                            {
                                IxmeLix5.clsFile.AllowAllAccess(tempfilename);
                            }
                        }
                        if (saveresult)
                        {
                            try
                            {
                                System.IO.File.Delete(m_AutoSaveTemplate.TemplateFile);
                                System.IO.File.Delete(m_AutoSaveTemplate.Filename);
                            }
                            catch
                            {
                            }
                        }
                    }
                    // A null async result from the final save counts as failure, and the
                    // descriptor files are then deleted and the field cleared.
                    if (saveresult)
                    {
                        IAsyncResult result = this.m_Addin.UIKernel.QuaneVelKernel.Action.BeginSaveProject(Guid.NewGuid().ToString(), projectpath, true, null, null);
                        if (result != null)
                        {
                            saveresult = this.m_Addin.UIKernel.QuaneVelKernel.Action.EndSaveProject(result);
                            if (saveresult)
                            {
                                IxmeLix5.clsFile.AllowAllAccess(Path.Combine(m_AutoSavePath, "~$PWDC.tp5"));
                            }
                        }
                        else
                        {
                            saveresult = false;
                        }
                        // The caption names the communication node's catalogue object, and the
                        // current settings and additional elements are copied into the descriptor
                        // before it is saved.
                        if (saveresult)
                        {
                            m_AutoSaveTemplate.TemplateSaveMode = templatesavemode;
                            m_AutoSaveTemplate.Caption = m_Addin.GetText(enumTextItem.LastScan, m_CommunicationProjectNode.CatalogueObject.Name);
                            m_AutoSaveTemplate.SetSettingElementList(this.m_SettingElementList);
                            m_AutoSaveTemplate.SetAdditionalElementList(m_AdditionalElementList);
                            m_AutoSaveTemplate.Save(null);
                        }
                        else
                        {
                            File.Delete(m_AutoSaveTemplate.TemplateFile);
                            File.Delete(m_AutoSaveTemplate.Filename);
                            m_AutoSaveTemplate = null;
                        }
                    }
                    // The temporary project and its "~$"-prefixed sibling in the temp folder are
                    // removed only after a full success; errors are ignored.
                    if (saveresult)
                    {
                        if (tempfilename != "")
                        {
                            try
                            {
                                System.IO.File.Delete(tempfilename);
                                System.IO.File.Delete(Path.Combine(Path.GetDirectoryName(tempfilename), "~$" + Path.GetFileName(tempfilename)));
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                catch
                {
                    m_AutoSaveTemplate = null;
                }
            }
        }

		/// <summary>
		/// Loads a saved template as the project, or resets to an empty project when template is
		/// null. The communication node is disconnected first, every action must end in the Ok
		/// state, and per-project state is reset before loading.
		/// </summary>
		public bool MyScanSetTemplate(clsDataFileTemplate template)
		{
			bool retval = false;
			var actionlist = new List<clsBaseAction>();
			if (m_CommunicationProjectNode != null)
			{
				if (m_CommunicationProjectNode.OnlineState == QuaneVelEnumNodeOnlineState.Connected || m_CommunicationProjectNode.OnlineState == QuaneVelEnumNodeOnlineState.Connecting)
				{
					actionlist.Add(new PWBaseAddin.ActionClasses.clsActionDisconnectNode(m_Addin, m_CommunicationProjectNode, false));
				}
			}
			// With no template, a new project is created under the same rule as in
			// SetCommunicationItem.
			if (template == null)
			{
				bool createnewproject = true;
				if (m_CommunicationProjectNode == null)
				{
					if (!m_ProjectCreated)
					{
						if (!m_InitialNewProject)
						{
							m_ProjectCreated = true;
							createnewproject = false;
						}
					}
					else
					{
						createnewproject = false;
					}
				}
				if (createnewproject)
				{
					actionlist.Add(new PWBaseAddin.ActionClasses.clsActionNewProject(m_Addin, QuaneVelEnumSaveMode.Memory, QuaneVelEnumErrorMode.Default));
				}
			}
			if (actionlist.Count > 0)
			{
				retval = StartAction(m_Addin.GetText(enumTextItem.ResetProjectData), actionlist);
				// The dialog's success alone is not trusted; any action not ending in Ok turns the
				// result to false.
				if (retval)
				{
					foreach (var action in actionlist)
					{
						if (action.State != PWBaseAddin.BaseClasses.enumActionState.Ok)
						{
							retval = false;
							break;
						}
					}
				}
			}
			else
			{
				retval = true;
			}
			if (retval)
			{
				ResetProject();
				if (template != null)
				{
					actionlist.Clear();
					actionlist.Add(new PWBaseAddin.ActionClasses.clsActionLoadProject(m_Addin, template.TemplateFile, QuaneVelEnumSaveMode.Memory, QuaneVelEnumErrorMode.Default));
					retval = StartAction(m_Addin.GetText(enumTextItem.LoadProjectData), actionlist);
					if (retval)
					{
						foreach (var action in actionlist)
						{
							if (action.State != PWBaseAddin.BaseClasses.enumActionState.Ok)
							{
								retval = false;
								break;
							}
						}
					}
					// A failed load falls back to a fresh empty project with errors left visible,
					// and the result is set back to true so the empty-project check below reports
					// the problem.
					if (!retval)
					{
						m_StateMachine.SetBlockState();
						actionlist.Clear();
						actionlist.Add(new PWBaseAddin.ActionClasses.clsActionNewProject(m_Addin, QuaneVelEnumSaveMode.Memory, QuaneVelEnumErrorMode.Default));
						StartAction(m_Addin.GetText(enumTextItem.ResetProjectData), false, actionlist, false);
						m_StateMachine.ResetBlockState();
						retval = true;
					}
				}
			}
			if (retval && template != null)
			{
				// The first project node is taken as the communication node, so a template with no
				// nodes is rejected.
				if (m_Addin.UIKernel.QuaneVelKernel.Project.Collection.Count == 0)
				{
                    m_StateMachine.SetStateError(false, m_Addin.GetText(enumTextItem.EmptyTemplateNotSupported), "");
					retval = false;
				}
				else
				{
					m_CommunicationProjectNode = m_Addin.UIKernel.QuaneVelKernel.Project.Collection[0];
					m_CommunicationProjectNode.MenuChangedEvent += ProjectNode_MenuChangedEvent;
					m_CommunicationItem = this.GetCommunicationItem(m_CommunicationProjectNode.CatalogueObject.DTMId,m_CommunicationProjectNode.CatalogueObject.Name);
					if (m_CommunicationItem == null)
					{
                        m_StateMachine.SetStateError(false, m_Addin.GetText(enumTextItem.CommunicationDtmNotFound,m_CommunicationProjectNode.CatalogueObject.Name), "");
						retval = false;
					}
					else
					{
						// Finds the device to reuse by descending two levels at a time. It starts
						// at the first child of the first communication child that has children,
						// then moves on while some child of the current node has children. For
						// example, communication, gateway G, device D, where D has no
						// grandchildren, selects D.
						IQuaneVelProjectNode userselecteddescripednode = null;
						if (m_CommunicationProjectNode.Children != null && m_CommunicationProjectNode.Children.Count > 0)
						{
							foreach (var child in m_CommunicationProjectNode.Children)
							{
								if (child.Children != null && child.Children.Count > 0)
								{
									userselecteddescripednode = child.Children[0];
									break;
								}
							}
						}
						if (userselecteddescripednode != null)
						{
							do
							{
								bool foundchild = false;
								if (userselecteddescripednode.Children != null && userselecteddescripednode.Children.Count > 0)
								{
									foreach (var child in userselecteddescripednode.Children)
									{
										if (child.Children != null && child.Children.Count > 0)
										{
											userselecteddescripednode = child.Children[0];
											foundchild = true;
											break;
										}
									}
								}
								if (!foundchild)
								{
									// The found node becomes the user-selected device, so
									// DeviceDtmRemove keeps it; the clipboard is cleared because
									// its content no longer applies.
									m_UserSelectedDeviceNode = userselecteddescripednode;
									m_UserSelectedDeviceNode.MenuChangedEvent += ProjectNode_MenuChangedEvent;
									this.ClipboardNode = null;
									userselecteddescripednode = null;
								}
							} while (userselecteddescripednode != null);
						}
					}
				}
				// The loaded template becomes the current one and counts as saved; the auto-save
				// call is passed the template's own save mode.
				if (retval)
				{
					m_MyScanTemplate = template;
					m_ScanSaved = template != null;
					if (template != null)
					{
						this.MyScansCreateAutosaveTemplate(template.TemplateSaveMode);
					}
				}
			}
			return retval;
		}

		/// <summary>
		/// Deletes each template's descriptor and project file, ignoring failures, then re-reads
		/// the folder so the list shows what remains on disk.
		/// </summary>
		public void MyScanDelete(List<clsDataFileTemplate> deletlist)
		{
			foreach (var item in deletlist)
			{
				try
				{
					File.Delete(item.Filename);
					File.Delete(item.TemplateFile);
				}
				catch
				{
				}
			}
            m_MyScanList =  new clsDCInfoList<clsDataFileTemplate>(m_TemplatePath, this);
		}

		/// <summary>
		/// Asks for a description and save mode, then saves. Returns true only when a new template
		/// object was stored, and needs an auto-save template to exist.
		/// </summary>
		public bool MyScanSave()
		{
			bool retval = false;
			if (m_AutoSaveTemplate != null)
			{
				string description = "";
                enumTemplateSaveMode savemode = m_AutoSaveTemplate.TemplateSaveMode;
                // A cancelled dialog or an empty description saves nothing.
                if (wndSaveMyScan.FactoryShowDialog(m_StateMachine.MainUi.Parent, m_StateMachine, out description, ref savemode) && description != "")
                {
                    var previoustemplate = m_MyScanTemplate;
                    MyScanSave(description, savemode);
                    retval = m_MyScanTemplate != null && m_MyScanTemplate != previoustemplate;
                }
			}
			return retval;
		}

        /// <summary>
        /// Writes a template pair named by a new GUID into the template folder: a project file and
        /// a descriptor. In Communication mode the auto-save project file is copied; otherwise the
        /// live project is saved. The descriptor is written only when that step succeeded.
        /// </summary>
        public void MyScanSave(string description, enumTemplateSaveMode savemode)
        {
            if (m_AutoSaveTemplate != null)
            {
                string fileprefix = Path.Combine(m_TemplatePath, Guid.NewGuid().ToString());
                string fileprojectumentpath = fileprefix + ".tp5";
                bool saveresult = false;
                if (savemode == enumTemplateSaveMode.Communication)
                {
                    try
                    {
                        File.Copy(m_AutoSaveTemplate.TemplateFile, fileprojectumentpath);
                        saveresult = true;
                    }
                    catch
                    {
                    }
                }
                else
                {
                    IAsyncResult result = m_Addin.UIKernel.QuaneVelKernel.Action.BeginSaveProject(Guid.NewGuid().ToString(), fileprojectumentpath, false, null, null);
                    if (result != null)
                    {
                        saveresult = m_Addin.UIKernel.QuaneVelKernel.Action.EndSaveProject(result);
                        if (saveresult)
                        {
                            IxmeLix5.clsFile.AllowAllAccess(fileprojectumentpath);
                        }
                    }
                }
                if (saveresult)
                {

                    // The descriptor takes the current communication DTM, additional elements and
                    // settings, joins the template list without duplicates and becomes the
                    // current, saved template.
                    clsDataFileTemplate templatefile = new clsDataFileTemplate();
                    templatefile.Caption = description;
                    templatefile.TemplateSaveMode = savemode;
                    templatefile.CommunicationDtmId = m_CommunicationItem.CatalogueNode.DTMId;
                    templatefile.CommunicationDtmName = m_CommunicationItem.CatalogueNode.Name;
                    templatefile.SetAdditionalElementList(m_AdditionalElementList);
                    templatefile.SetSettingElementList(m_SettingElementList);
                    templatefile.Save(fileprefix + ".pwdc");
                    m_MyScanList.AddUnique(templatefile);
                    m_MyScanTemplate = templatefile;
                    this.m_ScanSaved = true;
                }
            }
        }

        public clsScanEngine ScanEngineBridge
		{
			get
			{
				return m_ScanEngineBridge;
			}
		}

		public clsScanEngine ScanEngineDevice
		{
			get { return m_ScanEngineDevice; }
		}

		public event EventHandler ClipboardNodeChanged;

		/// <summary>
		/// ClipboardNodeChanged fires only when a different reference is set, so assigning the same
		/// node or null twice raises nothing.
		/// </summary>
		public IQuaneVelClipboardNode ClipboardNode
		{
			get { return m_ClipboardNode; }
			set
			{
				if (m_ClipboardNode != value)
				{
					m_ClipboardNode = value;
					if (this.ClipboardNodeChanged != null)
					{
						this.ClipboardNodeChanged(this, new EventArgs());
					}
				}
			}
		}

		public List<clsCatalogueItemCommunication> CatalogueCommunicationList
		{
			get
			{
				return m_CatalogueCommunicationList;
			}
		}

		public List<clsCatalogueItem> CatalogueDeviceList
		{
			get
			{
				return m_CatalogueDeviceList;
			}
		}

		public clsCatalogueItemCommunication CommunicationItem
		{
			get { return m_CommunicationItem; }
		}

		public IQuaneVelProjectNode CommunicationProjectNode
		{
			get
			{
				return m_CommunicationProjectNode;
			}
		}

		public IQuaneVelProjectNode BridgeProjectNode
		{
			get
			{
				return m_BridgeProjectNode;
			}
		}

		public string CurrentScanProgress
		{
			get
			{
				return m_ScanProgress;
			}
		}

		public clsTopologyNode CurrentScanTopologyNode
		{
			get
			{
				return m_ScanTopologyNode;
			}
		}

        public clsDataFileTemplate MyScanTemplate
        {
            get
            {
                return m_MyScanTemplate;
            }
        }

		public clsDCInfoList<clsDataFileTemplate> MyScanList
		{
			get
			{
				return m_MyScanList;
			}
		}

		public List<clsTopologyNodeItem> DeviceTopologyNodeList
		{
			get
			{
				return m_DeviceTopologyNodeList;
			}
		}

		public clsTopologyNodeItem SelectedDeviceToplogyNodeItem
		{
			get { return m_SelectedDeviceTopologyNodeItem; }
			set
			{
				m_SelectedDeviceTopologyNodeItem = value;
			}
		}

        public event EventHandler ScanStarted;
	    
        /// <summary>
        /// The node is cached before the event is raised, so handlers and CurrentScanTopologyNode
        /// agree.
        /// </summary>
        protected void OnScanNodeStart(clsReadonlyEventArgs<clsTopologyNode> e)
        {
            m_ScanTopologyNode = e.Parameter;
            if (this.ScanNodeStart != null)
            {
                this.ScanNodeStart(this, e);
            }
        }

        /// <summary>
        /// The message is cached for CurrentScanProgress before subscribers are told.
        /// </summary>
        protected void OnScanProgress(clsReadonlyEventArgs<string> e)
        {
            m_ScanProgress = e.Parameter;
            if (this.ScanProgress != null)
            {
                this.ScanProgress(this, e);
            }
        }

        protected void OnScanStarted(EventArgs e)
        {
            if (this.ScanStarted != null)
            {
                ScanStarted(this, e);
            }}

        public event EventHandler ScanFinished;

        protected void OnScanFinished(EventArgs e)
        {
            if (this.ScanFinished != null)
            {
                ScanFinished(this, e);
            }
        }

        public event EventHandler<clsReadonlyEventArgs<string>> ScanProgress;

        public event EventHandler<clsReadonlyEventArgs<clsTopologyNode>> ScanNodeStart;

		private void Node_ScanProgress(object source, clsTopologyNode node, int progress, string msg)
		{
            OnScanProgress(new clsReadonlyEventArgs<string>(msg));
		}

		private void ScanEngine_OnScanStarted(object source)
		{
            OnScanStarted(new EventArgs());
		}

		/// <summary>
		/// Scan engine callbacks may come from another thread; the handler re-posts itself to the
		/// UI and returns, so the state change and the event happen on the UI thread.
		/// </summary>
		private void ScanEngine_OnScanFinished(object source)
		{
			if (m_StateMachine.MainUi.InvokeRequired)
			{
				m_StateMachine.MainUi.BeginInvoke(new Action<object>(ScanEngine_OnScanFinished), new object[] {source});
				return;
			}
            // The state machine moves on before subscribers hear that the scan finished.
            m_StateMachine.SetNextState(null);
			OnScanFinished(new EventArgs());
		}

		private void ScanEngine_OnScanNodeStart(object source, clsTopologyNode node)
		{
			OnScanNodeStart(new clsReadonlyEventArgs<clsTopologyNode>(node));
		}

		/// <summary>
		/// Role flags are fixed in the constructor from the kernel user role and do not follow
		/// later role changes.
		/// </summary>
		public bool IsAdministrator
		{
			get { return m_IsAdministrator; }
		}

		public bool IsMaintenance
		{
			get { return m_IsMaintenance; }
		}

		public bool IsObserver
		{
			get { return m_IsObserver; }
		}

		public bool IsOperator
		{
			get { return m_IsOperator; }
		}

		public bool IsPlanningEngineer
		{
			get { return m_IsPlanningEngineer; }
		}

		public string TemplatePath
		{
			get { return m_TemplatePath; }
		}

		public IQuaneVelProjectNode UserSelectedDeviceNode
		{
			get
			{
				return m_UserSelectedDeviceNode;
			}
		}

		public IQuaneVelProjectNode SelectedDeviceProjectNode
		{
			get
			{
				return m_SelectedDeviceNode;
			}
		}

        public clsDataFileTemplate AutoSaveTemplate
        {
            get { return m_AutoSaveTemplate; }
        }

		/// <summary>
		/// Updates the state machine's function list for the node whose menu changed, unless a new
		/// project is tearing nodes down.
		/// </summary>
		private void ProjectNode_MenuChangedEvent(object sender, PWID.EventArgs.QuaneVelEventBaseArgs e)
		{
			if (!m_ProjectShutdownActive)
			{
				// BeginInvoke queues the call and returns at once; the shutdown flag is checked
				// again when the queued call runs.
				if (m_Addin.UIKernel.GUIThreadInvoker.InvokeRequired)
				{
					m_Addin.UIKernel.GUIThreadInvoker.BeginInvoke(new Action<object, QuaneVelEventBaseArgs>(ProjectNode_MenuChangedEvent), new object[] { sender, e });
					return;
				}
				var node = sender as IQuaneVelProjectNode;
				if (node != null)
				{
					m_StateMachine.SetFunctionList(node);
				}
			}
		}
		private void ErrorHandler_AddEvent(object sender, QuaneVelEventActionErrorDescriptorArgs e)
		{
			//kom nicht auf den MsgLog Handler, sondern den ActionErrorHandler direkt verwenden. Dann wird Info und Warnung auch nachher nicht als Fehler Angezeigt
			if (m_Addin.UIKernel.GUIThreadInvoker.InvokeRequired)
			{
				m_Addin.UIKernel.GUIThreadInvoker.BeginInvoke(new Action<object, QuaneVelEventActionErrorDescriptorArgs>(ErrorHandler_AddEvent), new object[] { sender, e });
				return;
			}
			// Device errors from the kernel are passed to the state machine with the device error
			// text and the error's description, on the GUI thread.
			m_StateMachine.SetStateError(false,m_Addin.GetText(enumTextItem.DeviceError),e.Error.Description);
		}

		/// <summary>
		/// Only maintenance property forms are taken over; they are marked handled and passed to
		/// the state machine as a user window, and every other source is left alone.
		/// </summary>
		private void UIKernel_SetExternalControlEvent(object sender, PWID.EventArgs.QuaneVelEventSetExternalControlArgs e)
		{
			if (e.Source.ObjectTyp == QuaneVelEnumObjectTyp.frmMaintenanceProperty)
			{
				e.Handled = true;
				m_StateMachine.SetStateUserWindow(e.Source, e.QuaneVelControl);
			}
		}
	}
}
