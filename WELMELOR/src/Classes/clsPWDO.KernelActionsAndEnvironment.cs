/*
 * Implements the device's asynchronous operations (moving a project node, registering a type,
 * setting the language, terminating, building the device menu and starting the FDT3 install) and
 * the FDT environment callbacks. Each Begin method packs its arguments and a new AsyncResult into
 * an action parameter object and hands it, with the matching Action worker, to
 * AsyncResultFactory.StartAction. The End method reads the outcome back through
 * AsyncResultFactory. Each worker unpacks the state, does the work, and completes the AsyncResult
 * with either the captured exception or the value. The workers share the frame project topology,
 * the m_TopologyAddActive flag, the action lock with m_LockedAction, and the per-DTM container
 * cache.
 */
using System;

using System.Windows.Forms;
using PWID.Enumerations;
using PWID.EventArgs;
using IxmeLix5;
using WELMELOR.DbAdapter;
using WELMELOR.Controls;
using System.Threading;
using PWID.Classes;
using PWID.Exceptions;
using PWID;
using WELMELOR.Classes.Helpers;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.Callbacks;
using PWID.Interfaces;
using System.Xml.Serialization;
using PWID.Intern.Interfaces;

namespace WELMELOR.Classes
{
	public partial class clsPWDO : clsPWBase, IDTMCallbackInterceptor, IQuaneVelDeviceInt, IEnvironmentFdt1, IEnvironmentGui
	{
		/// <summary>
		/// Moves node under newparentnode in three steps: it picks the channel node that becomes
		/// the communication parent, it removes and re-adds the DTM in the frame topology with the
		/// chosen device name, and it then notifies the old and new parent nodes. The first failing
		/// step sets res to false, and every later step is skipped.
		/// </summary>
		void ActionMoveNode(object state)
		{
			// Exceptions thrown outside the inner try, such as a failed cast of state, are only
			// shown through PWDebug.ShowException, and result is not completed on that path.
			try
			{
				PWDebug.TraceIn();

				bool res = false;

				ActionParameterResult2<IQuaneVelProjectNode, IQuaneVelProjectNode> param = (ActionParameterResult2<IQuaneVelProjectNode, IQuaneVelProjectNode>)state;
				AsyncResult<bool> result = (AsyncResult<bool>)param.AsyncResult;

				Exception exRes = null;

				try
				{
					IQuaneVelProjectNode node = param.Result1;
					IQuaneVelProjectNode newparentnode = param.Result2;

					// Remove children from DBAdapters (--> container node)
					IQuaneVelProjectNode parentnode = GetParentNode(node);
					IQuaneVelProjectNode oldparentnode = null;

					IQuaneVelProjectNode communicationparentnode = null;
					string deviceName = null;

					// If node has no parent or no target is given, nothing changes and the result
					// completes with false and no exception.
					res = (parentnode != null) && (newparentnode != null);

					if (res)
					{
						// oldparentnode (the first entry of node.Parents) is the node that
						// receives the remove notification, while parentnode from GetParentNode
						// supplies the Id for the topology calls.
						oldparentnode = node.Parents[0];

						// When the target is itself an FDT2 channel node, it becomes the
						// communication parent, and its first parent becomes newparentnode.
						if (newparentnode.NodeTyp == QuaneVelEnumProjectNodeTyp.FDT2Channelnode)
						{
							deviceName = newparentnode.DeviceName;
							communicationparentnode = newparentnode;
							newparentnode = newparentnode.Parents[0];
						}
						else
						{
							ReadOnlyCollection<IQuaneVelProjectNode> channelNodeList = newparentnode.Children;

							// A target with exactly one child uses that child as the channel
							// without any protocol check.
							if (channelNodeList.Count == 1)
							{
								deviceName = channelNodeList[0].DeviceName;
								communicationparentnode = channelNodeList[0];
							}
							else
							{
								// Keeps only the channels whose supported protocols share at least
								// one Id with the protocols node requires. For example, with
								// required {A}, a channel supporting {A, B} is kept and a channel
								// supporting {C} is not, so a single kept channel is used
								// directly.
								List<IQuaneVelProjectNode> arrMatchingChannelNodes = new List<IQuaneVelProjectNode>();

								ReadOnlyCollection<QuaneVelProtocol> requiredProtocols = node.CatalogueObject.RequiredProtocols;

								foreach (IQuaneVelProjectNode channelNode in channelNodeList)
								{
									ReadOnlyCollection<QuaneVelProtocol> supportedProtocols = channelNode.CatalogueObject.SupportedProtocols;

									bool protocolsMatch = false;

									foreach (QuaneVelProtocol supportedProtocol in supportedProtocols)
									{
										foreach (QuaneVelProtocol requiredProtocol in requiredProtocols)
										{
											if (supportedProtocol.Id == requiredProtocol.Id)
											{
												protocolsMatch = true;
												break;
											}
										}

										if (protocolsMatch)
											break;
									}

									if (protocolsMatch)
									{
										arrMatchingChannelNodes.Add(channelNode);
									}
								}

								// With no matching channel, including a target with no children,
								// deviceName and communicationparentnode stay null while res stays
								// true.
								if (arrMatchingChannelNodes.Count > 0)
								{
									if (arrMatchingChannelNodes.Count == 1)
									{
										deviceName = arrMatchingChannelNodes[0].DeviceName;
										communicationparentnode = arrMatchingChannelNodes[0];
									}
									else
									{
										// With several matching channels the user picks one, and
										// the selector is disposed right after the choice. A null
										// or empty name counts as a cancel and is recorded as
										// QuaneVelExceptionUserCancel.
										using (var dlg = new clsDTMChannelSelector(this, arrMatchingChannelNodes.AsReadOnly()))
											deviceName = dlg.SelectChannel();

										res = !string.IsNullOrEmpty(deviceName);

										if (!res)
										{
											exRes = new QuaneVelExceptionUserCancel();
										}
										else
										{
											// Maps the chosen device name back to its channel
											// node. The first node with an equal DeviceName wins.
											foreach (IQuaneVelProjectNode selectedChannelNode in arrMatchingChannelNodes)
											{
												if (selectedChannelNode.DeviceName == deviceName)
												{
													communicationparentnode = selectedChannelNode;
													break;
												}
											}
										}
									}
								}
							}
						}
					}

					if (res)
					{
						try
						{
							// The removal must succeed before the add is attempted. If it throws,
							// the exception becomes the result and the topology is not touched
							// again.
							m_CCFrameProject.Topology.RemoveDTM(node.Id, parentnode.Id, false, true);
						}
						catch (Exception exc)
						{
							exRes = exc;
							res = false;
						}
					}

					if (res)
					{
						// m_TopologyAddActive is true only while AddDTM runs. Because AddDTM's
						// exception is caught inside, the flag is reset after both success and
						// failure.
						m_TopologyAddActive = true;

						try
						{
							// AddDTM counts as successful only when it returns a non-null value.
							res = m_CCFrameProject.Topology.AddDTM(node.Id, parentnode.Id, deviceName, true) != null;
						}
						catch (Exception exc)
						{
							exRes = exc;
							res = false;
						}

						m_TopologyAddActive = false;
					}

					if (res)
					{
						IAsyncResult asyncResult;

						// The parent nodes are told only after both topology calls succeed. Each
						// Begin is followed at once by its End, so the old parent has finished
						// removing and the channel node has finished adding before SetParentNode
						// links node to the channel node.
						asyncResult = ((IQuaneVelProjectNodeInt)oldparentnode).BeginOnRemoveChild(node, null, null);
						((IQuaneVelProjectNodeInt)oldparentnode).EndOnRemoveChild(asyncResult);

						asyncResult = ((IQuaneVelProjectNodeInt)communicationparentnode).BeginOnAddChild(node, null, null);
						((IQuaneVelProjectNodeInt)communicationparentnode).EndOnAddChild(asyncResult);

						((clsProjectNode)node).SetParentNode(communicationparentnode);
					}
				}
				catch (Exception exc)
				{
					// Any other failure during the move is captured here, so result is still
					// completed with that exception.
					exRes = exc;
				}

				if (exRes != null)
				{
					// A set exception takes priority over res, so a user cancel reaches
					// EndMoveNode as QuaneVelExceptionUserCancel.
					result.SetAsCompleted(exRes, false);
				}
				else
				{
					result.SetAsCompleted(res, false);
				}

				PWDebug.TraceOut();
			}
			catch (Exception exc)
			{
				PWDebug.ShowException(exc);
			}
		}

		/// <summary>
		/// Wraps both nodes in an ActionParameterResult2 with a bool AsyncResult, so ActionMoveNode
		/// reads node as Result1 and the target as Result2.
		/// </summary>
		IAsyncResult IQuaneVelDeviceInt.BeginMoveNode(IQuaneVelProjectNode node, IQuaneVelProjectNode newparentnode, AsyncCallback callback, object state)
		{
			return AsyncResultFactory.StartAction(
				new ActionParameterResult2<IQuaneVelProjectNode, IQuaneVelProjectNode>(
				new AsyncResult<bool>(callback, state), "", node, newparentnode),
				ActionMoveNode);
		}

		/// <summary>
		/// Returns the bool that ActionMoveNode stored, read through
		/// AsyncResultFactory.EndActionBool.
		/// </summary>
		bool IQuaneVelDeviceInt.EndMoveNode(IAsyncResult asyncResult)
		{
			return AsyncResultFactory.EndActionBool(asyncResult);
		}

		event EventHandler<QuaneVelEventActionMoveProjectNodeArgs> IQuaneVelDeviceInt.MovedNodeEvent
		{
			// Locking on this serializes handler subscription and removal on m_MovedNodeEvent.
			add { lock (this) { m_MovedNodeEvent += value; } }
			remove { lock (this) { m_MovedNodeEvent -= value; } }
		}

		/// <summary>
		/// Registers the GUID of the given Type as a private interface with the runtime frame
		/// through its FDT1 interface. The result is true, or the exception thrown by the
		/// registration.
		/// </summary>
		void ActionRegisterType(object state)
		{
			try
			{
				PWDebug.TraceIn();

				bool res = false;

				ActionParameterResult1<Type> param = (ActionParameterResult1<Type>)state;
				AsyncResult<bool> result = (AsyncResult<bool>)param.AsyncResult;

				Exception exRes = null;

				try
				{
					((IRuntimeFrameFdt1)m_CCRuntimeFrame).RegisterPrivateInterface(param.Result1.GUID);

					res = true;
				}
				catch (Exception exc)
				{
					exRes = exc;
				}

				if (exRes != null)
				{
					result.SetAsCompleted(exRes, false);
				}
				else
				{
					result.SetAsCompleted(res, false);
				}

				PWDebug.TraceOut();
			}
			catch (Exception exc)
			{
				PWDebug.ShowException(exc);
			}
		}

		IAsyncResult IQuaneVelDeviceInt.BeginRegisterType(Type type, AsyncCallback callback, object state)
		{
			return AsyncResultFactory.StartAction(
				new ActionParameterResult1<Type>(
				new AsyncResult<bool>(callback, state), "", type),
				ActionRegisterType);
		}

		bool IQuaneVelDeviceInt.EndRegisterType(IAsyncResult asyncResult)
		{
			return AsyncResultFactory.EndActionBool(asyncResult);
		}

		/// <summary>
		/// Forwards the language id to SetLanguage. The result is true unless SetLanguage throws.
		/// </summary>
		void ActionSetLanguage(object state)
		{
			try
			{
				PWDebug.TraceIn();

				bool res = false;

				ActionParameterResult1<int> param = (ActionParameterResult1<int>)state;
				AsyncResult<bool> result = (AsyncResult<bool>)param.AsyncResult;

				Exception exRes = null;

				try
				{
					SetLanguage(param.Result1);

					res = true;
				}
				catch (Exception exc)
				{
					exRes = exc;
				}

				if (exRes != null)
				{
					result.SetAsCompleted(exRes, false);
				}
				else
				{
					result.SetAsCompleted(res, false);
				}

				PWDebug.TraceOut();
			}
			catch (Exception exc)
			{
				PWDebug.ShowException(exc);
			}
		}

		IAsyncResult IQuaneVelDeviceInt.BeginSetLanguage(int languageid, AsyncCallback callback, object state)
		{
			return AsyncResultFactory.StartAction(
				new ActionParameterResult1<int>(
				new AsyncResult<bool>(callback, state), "", languageid),
				ActionSetLanguage);
		}

		bool IQuaneVelDeviceInt.EndSetLanguage(IAsyncResult asyncResult)
		{
			return AsyncResultFactory.EndActionBool(asyncResult);
		}


		/// <summary>
		/// Detaches this object from the database before shutting down. Removal of the persistent
		/// object is only begun here and its completion is not awaited. Both database event
		/// handlers are unhooked before TerminateCommonComponent runs, and that call's return value
		/// becomes the result.
		/// </summary>
		void ActionTerminate(object state)
		{
			try
			{
				PWDebug.TraceIn();

				bool res = false;

				ActionParameter param = (ActionParameter)state;
				AsyncResult<bool> result = (AsyncResult<bool>)param.AsyncResult;

				Exception exRes = null;

				try
				{
					m_SOLRIREL.Database.BeginRemovePersistentObject(this, null, null);
					m_SOLRIREL.Database.BeforeSaveEvent -= Database_BeforeSaveEvent;
					m_SOLRIREL.Database.UpdatedEvent -= Database_UpdatedEvent;

					res = TerminateCommonComponent();
				}
				catch (Exception exc)
				{
					exRes = exc;
				}

				if (exRes != null)
				{
					result.SetAsCompleted(exRes, false);
				}
				else
				{
					result.SetAsCompleted(res, false);
				}

				PWDebug.TraceOut();
			}
			catch (Exception exc)
			{
				PWDebug.ShowException(exc);
			}
		}

		IAsyncResult IQuaneVelDeviceInt.BeginTerminate(AsyncCallback callback, object state)
		{
			// AsyncResultFactory.Terminate is called before the terminate action itself is started
			// through the same factory.
			AsyncResultFactory.Terminate();

			return AsyncResultFactory.StartAction(
				new ActionParameter(
				new AsyncResult<bool>(callback, state), ""),
				ActionTerminate);
		}

		/// <summary>
		/// Waits for ActionTerminate through EndActionBool and discards its bool.
		/// </summary>
		void IQuaneVelDeviceInt.EndTerminate(IAsyncResult asyncResult)
		{
			AsyncResultFactory.EndActionBool(asyncResult);
		}

		/// <summary>
		/// Builds the device menu. Only MenuPWDevice yields a list, and that list holds the FDT3
		/// install item only when clsPWDOFactory.FDT3Support is set, so it may be empty. Every
		/// other menu type completes with null.
		/// </summary>
		void ActionGetMenu(object state)
		{
			try
			{
				PWDebug.TraceIn();

				bool res = false;

				ActionParameterResult2<QuaneVelEnumMenuTyp, IQuaneVelProjectNode> param = (ActionParameterResult2<QuaneVelEnumMenuTyp, IQuaneVelProjectNode>)state;
				AsyncResult<ReadOnlyCollection<QuaneVelMenuItem>> result = (AsyncResult<ReadOnlyCollection<QuaneVelMenuItem>>)param.AsyncResult;

				Exception exRes = null;

				List<QuaneVelMenuItem> list = new List<QuaneVelMenuItem>();

				try
				{
					if (param.Result1 == QuaneVelEnumMenuTyp.MenuPWDevice)
					{
						if (clsPWDOFactory.FDT3Support)
						{
							// The item's action string CACTION_INSTALLFDT3DTM, together with the
							// undefined user-interface type, is the exact pair
							// ActionStartApplication reacts to.
							list.Add(new QuaneVelMenuItem(false, GetLabel("InstallFdt3DtmMenue", false, ""), false, true, null, null, QuaneVelEnumUserinterfaceType.undefined, CACTION_INSTALLFDT3DTM));
						}

						res = true;
					}
				}
				catch (Exception exc)
				{
					exRes = exc;
				}

				if (exRes != null)
				{
					result.SetAsCompleted(exRes, false);
				}
				else
				{
					if (!res)
					{
						result.SetAsCompleted(null, false);
					}
					else
					{
						result.SetAsCompleted(list.AsReadOnly(), false);
					}
				}

				PWDebug.TraceOut();
			}
			catch (Exception exc)
			{
				PWDebug.ShowException(exc);
			}
		}

		IAsyncResult IQuaneVelDevice.BeginGetMenu(QuaneVelEnumMenuTyp typ, IQuaneVelProjectNode node, AsyncCallback callback, object state)
		{
			return AsyncResultFactory.StartAction(
				new ActionParameterResult2<QuaneVelEnumMenuTyp, IQuaneVelProjectNode>(
				new AsyncResult<ReadOnlyCollection<QuaneVelMenuItem>>(callback, state), "", typ, node),
				ActionGetMenu);
		}

		ReadOnlyCollection<QuaneVelMenuItem> IQuaneVelDevice.EndGetMenu(IAsyncResult asyncResult)
		{
			return AsyncResultFactory.EndAction<ReadOnlyCollection<QuaneVelMenuItem>>(asyncResult);
		}

		/// <summary>
		/// Starts the FDT3 driver install action. Only one locked action runs at a time. A second
		/// request within CLOCKTIMEOUT fails with QuaneVelExceptionFunctionAlreadyRunning, naming
		/// the running action.
		/// </summary>
		void ActionStartApplication(object state)
		{
			try
			{
				PWDebug.TraceIn();

				bool res = false;

				ActionParameterResult2<QuaneVelEnumUserinterfaceType, string> param = (ActionParameterResult2<QuaneVelEnumUserinterfaceType, string>)state;
				AsyncResult<string> result = (AsyncResult<string>)param.AsyncResult;

				QuaneVelEnumUserinterfaceType typ = param.Result1;
				string typinfo = param.Result2;

				Exception exRes = null;

				// Any other type and action-string pair does nothing and completes with null.
				if ((typ == QuaneVelEnumUserinterfaceType.undefined) && (typinfo == CACTION_INSTALLFDT3DTM))
				{
					// Waits up to CLOCKTIMEOUT for m_ActionLockObject. m_LockedAction records the
					// holder's name so that a blocked caller's exception can name it.
					if (Monitor.TryEnter(m_ActionLockObject, CLOCKTIMEOUT))
					{
						m_LockedAction = "Install FDT3 DTM";
						try
						{
							clsActionInstallFDT3Dtm action = new clsActionInstallFDT3Dtm(PWPOUiKernel, this, result, null);

							action.StateChanged += delegate(object sender, enumPWActionState newstate)
							{
								if (newstate == enumPWActionState.errored)
								{
									PWDebug.ShowError(this, action.ErrorText);
								}
							};

							// result is handed to clsActionInstallFDT3Dtm, and this method does
							// not complete it when the start succeeds. It is completed here only
							// on failure, and a failed action is disposed at once.
							res = action.StartAction();

							if (!res)
							{
								action.Dispose();
							}
						}
						catch (Exception exc)
						{
							exRes = exc;
						}
						// The lock is released as soon as StartAction returns, not when the
						// install finishes. The release also runs when starting threw, because
						// that exception is caught above.
						Monitor.Exit(m_ActionLockObject);
					}
					else
					{
						exRes = new QuaneVelExceptionFunctionAlreadyRunning("Function <" + m_LockedAction + "> currently active.");
					}
				}

				if (exRes != null)
				{
					result.SetAsCompleted(exRes, false);
				}
				else
				{
					// A start that returns false without an exception completes with a null
					// string.
					if (!res)
					{
						result.SetAsCompleted(null, false);
					}
				}

				PWDebug.TraceOut();
			}
			catch (Exception exc)
			{
				PWDebug.ShowException(exc);
			}
		}

		IAsyncResult IQuaneVelDevice.BeginStartApplication(QuaneVelEnumUserinterfaceType typ, string typinfo, AsyncCallback callback, object state)
		{
			return AsyncResultFactory.StartAction(
				new ActionParameterResult2<QuaneVelEnumUserinterfaceType, string>(
				new AsyncResult<string>(callback, state), "", typ, typinfo),
				ActionStartApplication);
		}

		string IQuaneVelDevice.EndStartApplication(IAsyncResult asyncResult)
		{
			return AsyncResultFactory.EndAction<string>(asyncResult);
		}

		/// <summary>
		/// Keeps one clsFDTContainer per dtmId in m_FDTContainerList under its lock. A repeated
		/// call for the same DTM reuses the cached wrapper and points it at the newly passed
		/// container instead of creating a second one.
		/// </summary>
		Jigfdt.Fdt100.IFdtContainer IDTMCallbackInterceptor.GetEnvironment(string dtmId, Jigfdt.Fdt100.IFdtContainer fdtContainer)
		{
			clsFDTContainer res = null;

			lock (m_FDTContainerList)
			{
				if (m_FDTContainerList.ContainsKey(dtmId))
				{
					res = m_FDTContainerList[dtmId];

					res.SetFdtContainer(fdtContainer);
				}
				else
				{
					res = new clsFDTContainer(dtmId, this, fdtContainer);

					m_FDTContainerList.Add(dtmId, res);
				}
			}

			return res;
		}

		void IDTMCallbackInterceptor.SetStatemachine(IDTMStatemachineManipulator stateMachineManipulator)
		{
			m_StateMachine = stateMachineManipulator;
		}

		IDBAdapter2 IEnvironment.Database
		{
			get { return m_CCDbAdapter; }
		}

		public IEnvironmentGui EnvironmentGui
		{
			get { return this; }
		}

		IMultiUserEnvironment IEnvironment.MultiUserEnvironment
		{
			// No multi-user environment is offered, and the FDT1 comm-channel and bus-address
			// providers below are likewise null.
			get { return null; }
		}

		IEnvironmentCommChannelsFdt1 IEnvironmentFdt1.EnvironmentCommChannelsFdt1
		{
			get { return null; }
		}

		ICustomBusAddressProviderFdt1 IEnvironmentFdt1.CustomBusAddressProviderFdt1
		{
			get { return null; }
		}

		IDTMCallbackInterceptor IEnvironmentFdt1.CallbackInterceptor
		{
			get { return this; }
		}

		string IEnvironmentGui.GetWindowCaption(string dtmId, string defaultCaption, bool defaultCaptionIsApplicationId)
		{
			// Returns defaultCaption unchanged and ignores the other arguments.
			return defaultCaption;
		}

		/// <summary>
		/// Opens a DTM dialog as a modal window of the UI kernel for the project node registered
		/// under dtmId. EndShowModalWindow is called right away, so this method waits for the
		/// window id. The project node is told the window id and any exception even when opening
		/// failed.
		/// </summary>
		IEnvironmentDialog IEnvironmentGui.OpenDialog(string dtmId, string caption, bool captionIsApplicationId, bool sizable, IEnvironmentWindowCallback callback)
		{
			ctrlFDTUserControl dlg = null;

			try
			{
				PWDebug.TraceIn();

				clsProjectNode projectnode = m_SOLRIREL.Project.GetProjectNode(dtmId) as clsProjectNode;
				QuaneVelEnumUserinterfaceType uitype = QuaneVelEnumUserinterfaceType.undefined;
				string uitypeinfo = "";

				if (projectnode != null)
				{
					IAsyncResult asyncResult = null;
					string windowid = "";
					Exception exRes = null;
					dlg = new ctrlFDTUserControl(projectnode, callback, sizable, "");

					asyncResult = m_PWPOUiKernel.BeginShowModalWindow(clsGuid.GetGuid(false), projectnode,
						uitype, uitypeinfo, null, dlg, true,
						new AsyncCallback(projectnode.QuaneVelUIKernel_OpenWindowCallback), null);

					if (asyncResult != null)
					{
						try
						{
							windowid = m_PWPOUiKernel.EndShowModalWindow(asyncResult);
						}
						catch (QuaneVelException exc)
						{
							exRes = exc;
						}
						catch (Exception exc)
						{
							PWDebug.ShowException(exc);
							exRes = exc;
						}

						// windowid is still empty when EndShowModalWindow threw. An empty id, or
						// an id with no matching window, disposes the control.
						if (windowid == "")
						{
							dlg.Dispose();
							dlg = null;
						}
						else
						{
							IQuaneVelWindow wnd = m_PWPOUiKernel.GetWindow(windowid);

							if (wnd == null)
							{
								dlg.Dispose();
								dlg = null;
							}
							else
							{
								dlg.SetModalWnd(wnd);
							}
						}

						if (dlg != null)
						{
							// The dialog trigger count is raised only for a control that is
							// attached to a modal window.
							TriggerDialogTriggerCount();
						}
					}
					else
					{
						dlg.Dispose();
						dlg = null;
					}

					projectnode.OnOpenWindow(windowid, exRes);
				}

				PWDebug.TraceOut();
			}
			catch (Exception exc)
			{
				PWDebug.ShowException(exc);
			}

			// Returns null when no project node matches dtmId or when no window could be obtained
			// for the control.
			return dlg;
		}
	}
}
