/*
 * Runs diagnosis updates and their cancellation as asynchronous actions started through
 * AsyncResultFactory. ActionDiagnosisUpdate fills the shared m_DiagnosisProjectNodeList to mark a
 * run as active. It then makes one pass, or repeated cycles, over the nodes: it connects each
 * offline node along with its offline ancestors, fetches the node's diagnosis data and reports
 * progress through per-node, per-cycle and final events. ActionCancelDiagnosisUpdate only sets
 * m_DiagnosisUpdateCancel and m_DiagnosisUpdateCancelDisconnectNodes while that list is non-empty,
 * and the running update polls the cancel flag. Nodes the run connected are disconnected deepest
 * first, both as the walk moves on and at the end, unless a cancel turned disconnection off.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using IxmeLix5;
using PWID.Interfaces;
using PWID.EventArgs;
using PWID.Enumerations;
using PWID.Classes;
using PWID.Exceptions;
using PWID.Intern.Interfaces;

namespace SOLRIREL
{
    public partial class clsSOLRIREL:clsPWBase,
		IQuaneVelKernel,
		IQuaneVelKernel2,
		IQuaneVelKernelInt,
		IQuaneVelErrorHandler,
		IQuaneVelLog,
		IQuaneVelControlInformation,
		IQuaneVelLoadAction,
		IQuaneVelAction2,
		IQuaneVelDiagnosis2,
		IQuaneVelCatalogue
    {
		#region Action Functions

		/// <summary>
		/// Worker started by BeginDiagnosisUpdate. It reports only through events and by completing
		/// the AsyncResult&lt;bool&gt; carried in state.
		/// </summary>
		private void ActionDiagnosisUpdate(object state)
		{
			try { PWDebug.TraceIn();
				Exception exception	                    = null;
				ActionParameterResult3<ReadOnlyCollection<IQuaneVelProjectNode>, bool, int> actionparameter	= (ActionParameterResult3<ReadOnlyCollection<IQuaneVelProjectNode>, bool, int>)state;
				AsyncResult<bool> asyncresult	            = (AsyncResult<bool>)actionparameter.AsyncResult;
				bool listchanged	                        = false;
				// Result1, Result2 and Result3 follow the order in which BeginDiagnosisUpdate
				// packs nodes, cyclicUpdate and minCycleTime.
				ReadOnlyCollection<IQuaneVelProjectNode> nodes = actionparameter.Result1;
				bool cyclicupdate                           = actionparameter.Result2;
				int mincycletime                            = actionparameter.Result3;
				// Holds the nodes this run connected, with ancestors before descendants, so the
				// last entry is always the deepest node and the first to be disconnected.
				List<IQuaneVelProjectNode> onlinenodelist	= new List<IQuaneVelProjectNode>();
                // One transaction id is shared by every connect and disconnect call this run
                // makes.
                string transactionguid                      = clsGuid.GetGuid();

                try
                {
                    // A non-empty list marks a run as active for both a second start and
                    // ActionCancelDiagnosisUpdate. Only the run that filled it (listchanged)
                    // clears it again.
                    lock (m_DiagnosisProjectNodeList)
                    {
                        if (m_DiagnosisProjectNodeList.Count == 0)
                        {
                            m_DiagnosisProjectNodeList.AddRange(nodes);
                            // Resetting here keeps a cancel left over from an earlier run from
                            // stopping this one.
                            m_DiagnosisUpdateCancel             = false;
                            listchanged                         = true;
                        }
                        else
                        {
                            // A rejected start skips all work and leaves the list alone. It still
                            // raises DiagnosisUpdateEvent and completes asyncresult with this
                            // exception.
                            exception                           = new QuaneVelExceptionFunctionAlreadyRunning();
                        }
                    }

                    if (exception == null)
					{
						// ActiveEventEvent is raised here and again after the list is cleared,
						// bracketing the run.
						if (ActiveEventEvent != null)
						{
							ActiveEventEvent(this, new QuaneVelEventBaseArgs());
						}

						// History is cleared once per run, not once per cycle.
						foreach (IQuaneVelProjectNode searchnode in nodes)
						{
							if (searchnode is IQuaneVelProjectNodeDiagnosisInt)
							{
								((IQuaneVelProjectNodeDiagnosisInt)searchnode).ClearHistoryList();
							}
						}

						// Each pass is one cycle. The loop stops after the first pass when
						// cyclicupdate is false, and otherwise on an error or a cancel.
						do
						{
							int calccycletimeInt            = 0;
							DateTime cycletimestart	        = DateTime.Now;

							try
							{
							foreach (IQuaneVelProjectNode searchnode in nodes)
							{
								IQuaneVelProjectNodeDiagnosisInt searchdiagnosis	    = searchnode as IQuaneVelProjectNodeDiagnosisInt;
                                QuaneVelDiagnosisDataItem diagnosisdataitem     = null;
								bool connect 					= true;

								if (BeforeStartProjectnodeDiagnosisUpdateEventEvent != null)
								{
									BeforeStartProjectnodeDiagnosisUpdateEventEvent(this, new QuaneVelEventProjectNodeArgs(searchnode));
								}

								// Before handling the next node, nodes connected for earlier nodes
								// that are not this node or its parent are disconnected.
								if (onlinenodelist.Count > 0)
								{
									IQuaneVelProjectNode tmpnode;
									IQuaneVelProjectNode2 removenode;

									tmpnode	                = null;
									// The parent is Parents[0]. A Protocol-typed parent is skipped
									// in favour of its own parent, matching the ancestor walk
									// below.
									if (searchnode.Parents.Count > 0)
									{
										tmpnode             = searchnode.Parents[0];
										if (tmpnode.NodeTyp == QuaneVelEnumProjectNodeTyp.Protocol)
										{
											tmpnode         = tmpnode.Parents[0];
										}
									}
									// Works from the deepest entry upward and stops at the parent
									// or the node itself. Example: the list [R, D, X] and a node
									// whose parent is D disconnects X and keeps [R, D]. If the
									// parent is not in the list, every entry is disconnected.
									for (int index = onlinenodelist.Count - 1; index >= 0; index--)
									{
										removenode          = (IQuaneVelProjectNode2)onlinenodelist[index];
										if (tmpnode == removenode || searchnode == removenode)
										{
											break;
										}
										// The entry is removed before disconnecting, so a failed
										// disconnect is only logged and is never retried.
										onlinenodelist.Remove(removenode);
										try
										{
											IAsyncResult ar = m_Project.BeginDisconnectNode(transactionguid, removenode.Id, false, null, null);
											if (ar != null)
											{
												m_Project.EndDisconnectNode(ar);
											}
										}
										catch (Exception ex)
										{
											PWDebug.ShowData(this, 1, "Diagnosis DisconnectNode failed: " + ex.Message);
										}
									}
								}

								if (exception == null)
								{
									// Only nodes that are Off or in Error are connected. Nodes in
									// any other online state are queried as they are.
									if (searchnode.OnlineState == QuaneVelEnumNodeOnlineState.Off ||
										searchnode.OnlineState == QuaneVelEnumNodeOnlineState.Error)
									{
										List<IQuaneVelProjectNode> templist	        = new List<IQuaneVelProjectNode>();
										IQuaneVelProjectNode2 tmpnode               = (IQuaneVelProjectNode2)searchnode;
										// Walks from the node up through Parents[0], skipping
										// Protocol nodes, and collects Off or Error nodes not yet
										// in onlinenodelist. Insert(0) keeps them root first.
										// Example: node N under protocol P under device D, with D
										// and N Off, gives [D, N].
										while (tmpnode != null)
										{
											if ((tmpnode.OnlineState == QuaneVelEnumNodeOnlineState.Off ||
												tmpnode.OnlineState == QuaneVelEnumNodeOnlineState.Error) && !onlinenodelist.Contains(tmpnode))
											{
												templist.Insert(0, tmpnode);
											}
											if (tmpnode.Parents.Count > 0)
											{
												tmpnode                                 = (IQuaneVelProjectNode2)tmpnode.Parents[0];
												if (tmpnode.NodeTyp == QuaneVelEnumProjectNodeTyp.Protocol)
												{
													tmpnode                             = (IQuaneVelProjectNode2)tmpnode.Parents[0];
												}
											}
											else
											{
												tmpnode                                 = null;
											}
										}
										foreach (IQuaneVelProjectNode2 addnode in templist)
										{
											onlinenodelist.Add(addnode);
										}
										
										// Only searchnode's Id is passed to BeginConnectNode. The
										// ancestors recorded above are there so they are
										// disconnected later, and searchnode stays listed even if
										// this connect fails.
										IAsyncResult ar     = m_Project.BeginConnectNode(transactionguid, searchnode.Id, false, false, null, null);
										if (ar != null)
										{
											connect         = m_Project.EndConnectNode(ar);
										}
										else
										{
											// A null handle from BeginConnectNode counts as a
											// failed connection.
											connect         = false;
										}
									}

									if (connect == true)
									{
										// A node without IQuaneVelProjectNodeDiagnosisInt is
										// reported as Undefined with the current time.
										if (searchdiagnosis == null)
										{
											diagnosisdataitem = new QuaneVelDiagnosisDataItem(searchnode, QuaneVelEnumProjectNodeDiagnosisState.Undefined, DateTime.Now);
										}
										else
										{
											IAsyncResult historyar	       = searchdiagnosis.BeginUpdateDiagnosisData(cyclicupdate, null, null);
											if (historyar != null)
											{
												// Polls with Sleep(0) until the update completes or
												// a cancel arrives. Checking the flag on each spin
												// lets a cancel abandon an update that never
												// completes.
												while (!historyar.IsCompleted && m_DiagnosisUpdateCancel == false)
												{
													System.Threading.Thread.Sleep(0);	//Release Timeslice
												}
												if (historyar.IsCompleted)
												{
													try
													{
														// If EndUpdateDiagnosisData returns null, the check
														// below raises no per-node event.
														diagnosisdataitem = searchdiagnosis.EndUpdateDiagnosisData(historyar);
													}
													catch(Exception ex)
											    	{
														// When the update fails, the node's last known State
														// and TimeStamp are reported, or Undefined with the
														// current time if the node lacks
														// IQuaneVelProjectNodeDiagnosis.
														IQuaneVelProjectNodeDiagnosis diagnosis	    = searchnode as IQuaneVelProjectNodeDiagnosis;
														PWDebug.ShowData(searchnode, 1, "UpdateDiagnosisData Error: " + ex.Message);
														if (diagnosis != null)
														{
															diagnosisdataitem = new QuaneVelDiagnosisDataItem(searchnode, diagnosis.State, diagnosis.TimeStamp);
														}
														else
														{
															diagnosisdataitem = new QuaneVelDiagnosisDataItem(searchnode, QuaneVelEnumProjectNodeDiagnosisState.Undefined, DateTime.Now);
														}
													}
												}
												else if (m_DiagnosisUpdateCancel)
												{
	                                                // After a cancel the node's last known state and
	                                                // timestamp are reported, or Undefined with the
	                                                // current time when the node has no
	                                                // IQuaneVelProjectNodeDiagnosis.
	                                                searchdiagnosis.CancelUpdateDiagnosisData(historyar);
													IQuaneVelProjectNodeDiagnosis diagnosis	    = searchnode as IQuaneVelProjectNodeDiagnosis;
													if (diagnosis != null)
													{
														diagnosisdataitem           = new QuaneVelDiagnosisDataItem(searchnode, diagnosis.State, diagnosis.TimeStamp);
													}
													else
													{
														diagnosisdataitem           = new QuaneVelDiagnosisDataItem(searchnode, QuaneVelEnumProjectNodeDiagnosisState.Undefined, DateTime.Now);
													}
												}
											}
											else
											{
												// A null handle from BeginUpdateDiagnosisData is
												// reported as FAILURE, whereas a failed connection
												// is reported as Undefined.
												diagnosisdataitem   = new QuaneVelDiagnosisDataItem(searchnode, QuaneVelEnumProjectNodeDiagnosisState.FAILURE, DateTime.Now);
											}
										}
										
                                    }
                                    else
                                    {
                                        // A failed connection is logged and reported as Undefined,
                                        // and the run carries on with the next node.
                                        PWDebug.ShowData(searchnode, 1, "UpdateDiagnosisData Error: Connect failed");
	                                    diagnosisdataitem   = new QuaneVelDiagnosisDataItem(searchnode, QuaneVelEnumProjectNodeDiagnosisState.Undefined, DateTime.Now);
                                    }

									// Every path above except a null return from
									// EndUpdateDiagnosisData produces an item.
									if (diagnosisdataitem != null)
									{
                                        if (ProjectNodeDiagnosisUpdateEventEvent != null)
										{
											ProjectNodeDiagnosisUpdateEventEvent(this, new QuaneVelEventDiagnosisDataItemArgs(diagnosisdataitem));
										}
									}

									// The cancel flag is checked after the node's event, so the
									// node in progress is still reported before the loop stops.
									if (m_DiagnosisUpdateCancel)
									{
										exception	    = new QuaneVelExceptionActionCancelled();
										break;
									}
								}
								if (exception != null)
								{
									break;
								}
							} //foreach

							// Breaking here leaves the do loop before
							// DiagnosisUpdateCycleFinishedEvent, so a cycle stopped by a cancel
							// raises no cycle-finished event.
							if (exception != null)
							{
								break;
							}

							// Elapsed milliseconds, rounded. The checked cast throws
							// OverflowException once a cycle exceeds int.MaxValue ms, roughly 24.8
							// days, and the catch below treats that as a cycle error.
							calccycletimeInt            = (checked((int)Math.Round((DateTime.Now - cycletimestart).TotalMilliseconds)));
							}
							catch (Exception ex)
							{
								// Any exception inside a cycle ends the whole run. The
								// cycle-finished event below still reports it, with
								// calccycletimeInt left at 0.
								PWDebug.ShowData(this, 1, "UpdateDiagnosisData Cycle Error: " + ex.Message);
								exception                   = ex;
							}

							// Raised for each cycle that completes or fails, with the measured
							// time and the requested minimum.
							if (DiagnosisUpdateCycleFinishedEventEvent != null)
							{
								DiagnosisUpdateCycleFinishedEventEvent(this, new QuaneVelEventActionUpdateCyleFinishArgs(actionparameter.InvokeId, exception == null, exception, nodes, calccycletimeInt, mincycletime));
							}
							if (exception != null || cyclicupdate == false)
							{
								break;
							}
							else if (cyclicupdate == true)
							{
								// Pads the cycle to mincycletime, checking for a cancel about
								// every millisecond. Example: with 500 and a 120 ms cycle it waits
								// about 380 ms. A cycle longer than 500 ms, or a zero or negative
								// minimum, starts the next cycle at once.
								while ((DateTime.Now - cycletimestart).TotalMilliseconds < mincycletime)
								{
									if (m_DiagnosisUpdateCancel == true)
									{
										exception	        = new QuaneVelExceptionActionCancelled();
										break;
									}
									System.Threading.Thread.Sleep(1);	//Release Timeslice
								}
								if (exception != null)
								{
									break;
								}
							}
						} while (true); //Do outer
                    }
                }
                catch(Exception ex)
                {
                    // Catches errors outside the cycle's own try, such as those thrown by the
                    // start event or the history clearing.
                    exception                               = ex;
                }

                // Disconnects after a normal end, an error, or a cancel that asked for
                // disconnection. Only a cancel with disconnectnodes false leaves the run's nodes
                // connected.
                if (m_DiagnosisUpdateCancel == false || m_DiagnosisUpdateCancelDisconnectNodes == true)
                {
				    // Disconnects from the end of the list, deepest node first. A failed
				    // disconnect is logged and the node is dropped, so the loop always empties the
				    // list.
				    while (onlinenodelist.Count > 0)
				    {
					    IQuaneVelProjectNode2 removenode	        = (IQuaneVelProjectNode2)onlinenodelist[onlinenodelist.Count - 1];
					    onlinenodelist.Remove(removenode);
					    try
					    {
						    IAsyncResult ar                 = m_Project.BeginDisconnectNode(transactionguid, removenode.Id, false, null, null);
						    if (ar != null)
						    {
							    m_Project.EndDisconnectNode(ar);
						    }
					    }
					    catch (Exception ex)
					    {
						    PWDebug.ShowData(this, 1, "Diagnosis DisconnectNode failed: " + ex.Message);
					    }
				    }
                }

				try
				{
					// Exceptions from handlers are swallowed so that clearing the list and
					// completing asyncresult below still happen.
					if (DiagnosisUpdateEventEvent != null)
					{
						DiagnosisUpdateEventEvent(this, new QuaneVelEventActionDiagnosisUpdateArgs(actionparameter.InvokeId, exception == null, exception, nodes, cyclicupdate, mincycletime));
					}
				}
				catch (Exception)
				{
				}

				// Until this clear, a new start is rejected and a cancel reports handled.
				// Afterwards a new run may start.
				if (listchanged == true)
				{
					lock (m_DiagnosisProjectNodeList)
					{
						m_DiagnosisProjectNodeList.Clear();
					}
					
					if (ActiveEventEvent != null)
					{
						ActiveEventEvent(this, new QuaneVelEventBaseArgs());
					}
				}

				// The action completes with the stored exception, including a cancel or rejection
				// exception, and otherwise with true.
				if (exception != null)
				{
					asyncresult.SetAsCompleted(exception, false);
				}
				else
				{
					asyncresult.SetAsCompleted(true, false);
				}
				PWDebug.TraceOut();
			}
			catch(Exception ex){ PWDebug.ShowException(ex); }
		}

		#endregion Action Functions

		#region IQuaneVelDiagnosis2 Implementation
        #region Async with Events
        /// <summary>
        /// Runs ActionDiagnosisUpdate through AsyncResultFactory. While a run is active, a second
        /// start completes with QuaneVelExceptionFunctionAlreadyRunning.
        /// </summary>
        public IAsyncResult BeginDiagnosisUpdate(string invokeid, ReadOnlyCollection<IQuaneVelProjectNode> nodes, bool cyclicUpdate, int minCycleTime, AsyncCallback callback, object state)
        {
            // Packs nodes, cyclicUpdate and minCycleTime as Result1 to Result3, in the order
            // ActionDiagnosisUpdate unpacks them.
            return AsyncResultFactory.StartAction(new ActionParameterResult3<ReadOnlyCollection<IQuaneVelProjectNode>, bool, int>(new AsyncResult<bool>(callback, state), invokeid, nodes, cyclicUpdate, minCycleTime), this.ActionDiagnosisUpdate);
        }

        public bool EndDiagnosisUpdate(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionBool(asyncResult);
        }

        /// <summary>
        /// Raised before each node is handled, in every cycle.
        /// </summary>
        public event EventHandler<QuaneVelEventProjectNodeArgs> BeforeStartProjectnodeDiagnosisUpdateEvent
        {
            // Lock-free add: read the current delegate, combine it with the new handler and swap
            // it in with Interlocked.CompareExchange. If another thread changed the field in the
            // meantime, retry with the value it left.
            add
            {
                EventHandler<QuaneVelEventProjectNodeArgs> handler1;
                EventHandler<QuaneVelEventProjectNodeArgs> eventevent	= this.BeforeStartProjectnodeDiagnosisUpdateEventEvent;
                do
                {
                    handler1        = eventevent;
                    EventHandler<QuaneVelEventProjectNodeArgs> handler2	= (EventHandler<QuaneVelEventProjectNodeArgs>)Delegate.Combine(handler1, value);
                    eventevent		= System.Threading.Interlocked.CompareExchange(ref BeforeStartProjectnodeDiagnosisUpdateEventEvent, handler2, handler1);
                }while ((eventevent != handler1));
            }
            // The same compare-and-swap loop, using Delegate.Remove. Removing a handler that was
            // never added leaves the list unchanged.
            remove
            {
                EventHandler<QuaneVelEventProjectNodeArgs> handler1;
                EventHandler<QuaneVelEventProjectNodeArgs> eventevent	= this.BeforeStartProjectnodeDiagnosisUpdateEventEvent;
                do
                {
                    handler1        = eventevent;
                    EventHandler<QuaneVelEventProjectNodeArgs> handler2	= (EventHandler<QuaneVelEventProjectNodeArgs>)Delegate.Remove(handler1, value);
                    eventevent		= System.Threading.Interlocked.CompareExchange(ref BeforeStartProjectnodeDiagnosisUpdateEventEvent, handler2, handler1);
                }while ((eventevent != handler1));
            }
        }

		/// <summary>
		/// Raised once at the end of every run, including a rejected start. It carries success, the
		/// exception, the nodes and the cycle settings.
		/// </summary>
		public event EventHandler<QuaneVelEventActionDiagnosisUpdateArgs> DiagnosisUpdateEvent
        {
            add
            {
                EventHandler<QuaneVelEventActionDiagnosisUpdateArgs> handler1;
                EventHandler<QuaneVelEventActionDiagnosisUpdateArgs> eventevent		= this.DiagnosisUpdateEventEvent;
                do
                {
                    handler1        = eventevent;
                    EventHandler<QuaneVelEventActionDiagnosisUpdateArgs> handler2	= (EventHandler<QuaneVelEventActionDiagnosisUpdateArgs>)Delegate.Combine(handler1, value);
                    eventevent		= System.Threading.Interlocked.CompareExchange(ref DiagnosisUpdateEventEvent, handler2, handler1);
                }while ((eventevent != handler1));
            }
            remove
            {
                EventHandler<QuaneVelEventActionDiagnosisUpdateArgs> handler1;
                EventHandler<QuaneVelEventActionDiagnosisUpdateArgs> eventevent		= this.DiagnosisUpdateEventEvent;
                do
                {
                    handler1        = eventevent;
                    EventHandler<QuaneVelEventActionDiagnosisUpdateArgs> handler2	= (EventHandler<QuaneVelEventActionDiagnosisUpdateArgs>)Delegate.Remove(handler1, value);
                    eventevent		= System.Threading.Interlocked.CompareExchange(ref DiagnosisUpdateEventEvent, handler2, handler1);
                }while ((eventevent != handler1));
            }
        }

		/// <summary>
		/// Raised once per completed or failed cycle, but not for a cycle stopped by a cancel.
		/// </summary>
		public event EventHandler<QuaneVelEventActionUpdateCyleFinishArgs> DiagnosisUpdateCycleFinishedEvent
        {
            add
            {
                EventHandler<QuaneVelEventActionUpdateCyleFinishArgs> handler1;
                EventHandler<QuaneVelEventActionUpdateCyleFinishArgs> eventevent		= this.DiagnosisUpdateCycleFinishedEventEvent;
                do
                {
                    handler1        = eventevent;
                    EventHandler<QuaneVelEventActionUpdateCyleFinishArgs> handler2	= (EventHandler<QuaneVelEventActionUpdateCyleFinishArgs>)Delegate.Combine(handler1, value);
                    eventevent		= System.Threading.Interlocked.CompareExchange(ref DiagnosisUpdateCycleFinishedEventEvent, handler2, handler1);
                }while ((eventevent != handler1));
            }
            remove
            {
                EventHandler<QuaneVelEventActionUpdateCyleFinishArgs> handler1;
                EventHandler<QuaneVelEventActionUpdateCyleFinishArgs> eventevent		= this.DiagnosisUpdateCycleFinishedEventEvent;
                do
                {
                    handler1        = eventevent;
                    EventHandler<QuaneVelEventActionUpdateCyleFinishArgs> handler2	= (EventHandler<QuaneVelEventActionUpdateCyleFinishArgs>)Delegate.Remove(handler1, value);
                    eventevent		= System.Threading.Interlocked.CompareExchange(ref DiagnosisUpdateCycleFinishedEventEvent, handler2, handler1);
                }while ((eventevent != handler1));
            }
        }

        /// <summary>
        /// Raised once for each node that yields a data item.
        /// </summary>
        public event EventHandler<QuaneVelEventDiagnosisDataItemArgs> ProjectNodeDiagnosisUpdateEvent
        {
            add
            {
                EventHandler<QuaneVelEventDiagnosisDataItemArgs> handler1;
                EventHandler<QuaneVelEventDiagnosisDataItemArgs> eventevent	= this.ProjectNodeDiagnosisUpdateEventEvent;
                do
                {
                    handler1        = eventevent;
                    EventHandler<QuaneVelEventDiagnosisDataItemArgs> handler2	= (EventHandler<QuaneVelEventDiagnosisDataItemArgs>)Delegate.Combine(handler1, value);
                    eventevent		= System.Threading.Interlocked.CompareExchange(ref ProjectNodeDiagnosisUpdateEventEvent, handler2, handler1);
                }while ((eventevent != handler1));
            }
            remove
            {
                EventHandler<QuaneVelEventDiagnosisDataItemArgs> handler1;
                EventHandler<QuaneVelEventDiagnosisDataItemArgs> eventevent	= this.ProjectNodeDiagnosisUpdateEventEvent;
                do
                {
                    handler1        = eventevent;
                    EventHandler<QuaneVelEventDiagnosisDataItemArgs> handler2	= (EventHandler<QuaneVelEventDiagnosisDataItemArgs>)Delegate.Remove(handler1, value);
                    eventevent		= System.Threading.Interlocked.CompareExchange(ref ProjectNodeDiagnosisUpdateEventEvent, handler2, handler1);
                }while ((eventevent != handler1));
            }
        }
        #endregion Async with Events

        #region Action
        #region BeginCancelDiagnosisUpdate
        /// <summary>
        /// Worker for both BeginCancelDiagnosisUpdate overloads. It only sets flags and does not
        /// wait for the running update to stop.
        /// </summary>
        private void ActionCancelDiagnosisUpdate(object state)
        {
            try { PWDebug.TraceIn();
                bool handled                            = false;
                ActionParameterResult1<bool> actionparameter= (ActionParameterResult1<bool>)state;
                AsyncResult<bool> asyncresult	        = (AsyncResult<bool>)actionparameter.AsyncResult;
                Exception exception                     = null;
                bool nodesdisconnect                    = actionparameter.Result1;

                try
                {
                    lock (m_DiagnosisProjectNodeList)
                    {
                        // A cancel counts as handled only while a run holds the list. Otherwise
                        // the flags stay untouched, so a cancel with no run active cannot affect a
                        // later run.
                        handled                         = m_DiagnosisProjectNodeList.Count != 0;
                        if (handled == true)
                        {
                            // The running update polls this flag between nodes, while waiting for
                            // data and while padding a cycle.
                            m_DiagnosisUpdateCancel         = true;
                            m_DiagnosisUpdateCancelDisconnectNodes = nodesdisconnect;
                        }
                    }
                }
                catch (Exception ex)
                {
                    exception                               = ex;
                }

                // The event is raised even when no run was active, with handled set to false.
                QuaneVelEventActionBaseArgs eventargs       = new QuaneVelEventActionBaseArgs(actionparameter.InvokeId, handled, exception);

                EventHandler<QuaneVelEventActionBaseArgs> eventhandler = this.CancelDiagnosisUpdateEventEvent;
                if (eventhandler != null)
                {
                    eventhandler(this, eventargs);
                }

                if (exception != null)
                {
                    asyncresult.SetAsCompleted(exception, false);
                }
                else
                {
                    // The async result is true only if a running update was flagged.
                    asyncresult.SetAsCompleted(handled, false);
                }
                PWDebug.TraceOut();
            }
            catch (Exception ex) { PWDebug.ShowException(ex); }
        }
        public IAsyncResult BeginCancelDiagnosisUpdate(string invokeid, AsyncCallback callback, object state)
        {
            // This overload always asks for the run's nodes to be disconnected.
            return AsyncResultFactory.StartAction(new ActionParameterResult1<bool>(new AsyncResult<bool>(callback, state), invokeid, true), this.ActionCancelDiagnosisUpdate);
        }
        public IAsyncResult BeginCancelDiagnosisUpdate(string invokeid, bool disconnectnodes, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult1<bool>(new AsyncResult<bool>(callback, state), invokeid, disconnectnodes), this.ActionCancelDiagnosisUpdate);
        }
        public bool EndCancelDiagnosisUpdate(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionBool(asyncResult);
        }

        /// <summary>
        /// Raised once for each cancel request, before its async result completes.
        /// </summary>
        public event EventHandler<QuaneVelEventActionBaseArgs> CancelDiagnosisUpdateEvent
        {
            add
            {
                EventHandler<QuaneVelEventActionBaseArgs> handler1;
                EventHandler<QuaneVelEventActionBaseArgs> eventevent	= this.CancelDiagnosisUpdateEventEvent;
                do
                {
                    handler1        = eventevent;
                    EventHandler<QuaneVelEventActionBaseArgs> handler2	= (EventHandler<QuaneVelEventActionBaseArgs>)Delegate.Combine(handler1,value);
                    eventevent		= System.Threading.Interlocked.CompareExchange(ref CancelDiagnosisUpdateEventEvent, handler2, handler1);
                }while ((eventevent != handler1));
            }
            remove
            {
                EventHandler<QuaneVelEventActionBaseArgs> handler1;
                EventHandler<QuaneVelEventActionBaseArgs> eventevent	= this.CancelDiagnosisUpdateEventEvent;
                do
                {
                    handler1        = eventevent;
                    EventHandler<QuaneVelEventActionBaseArgs> handler2	= (EventHandler<QuaneVelEventActionBaseArgs>)Delegate.Remove(handler1, value);
                    eventevent		= System.Threading.Interlocked.CompareExchange(ref CancelDiagnosisUpdateEventEvent, handler2, handler1);
                }while ((eventevent != handler1));
            }
        }
        #endregion BeginCancelDiagnosisUpdate
        #endregion Action
        #endregion IQuaneVelDiagnosis Implementation
	}
}
