/*
 * Copies the settings of one source channel onto one or more target channels of a device model.
 * The command's first argument is the source index and each further argument is a target index.
 * For every object collected under the source's AIFunctionBlock, TempTransducerBlock and
 * DIAG_EVENT_SWITCH channel entry, the object with the same path at each target index receives the
 * source value. ExecuteOffline does this in one call against a frozen session and then applies it.
 * The online path is a resumable sequence run by CoRoutine: it writes TARGET_MODE, reads
 * unsynchronized source objects, copies the values and writes the targets, yielding between
 * requests and keeping its locals on the context's object stack.
 */
using System;
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.Communication;
using System.Collections;

namespace RalveZo.DeviceModel.DataObjects
{
	/// <summary>
	/// Holds no fields, so the offline method needs no instance, and all state of an online run
	/// lives in the SequenceContext passed in.
	/// </summary>
	public class ChannelDuplicator
	{

		//=============================================================================================================================
		//	Execute offline.
		//=============================================================================================================================
		public static void ExecuteOffline(PrireLin.Frameworks.DataObjects.CommandDataObject command, RalveZo.DeviceModel.DataObjects.IChannelDuplicatorContainer container, PrireLin.Frameworks.DataObjects.DataAccessServiceProvider.IDatasetSessionManager sessionManager)
		{
							
			// At least one source and one target are required; for example, arguments
			// {"0","2","3"} copy channel 0 onto channels 2 and 3, while a single argument is
			// rejected.
			if (command.Arguments.Length < 2)
			{
				command.ExecutionFinishedWithError();
				return;
			}
		
			Int32 iOriginalChannel;

			// All checks happen before the session is frozen, so a rejected command leaves the
			// model and the session untouched.
			if (!Int32.TryParse(command.Arguments[0], out iOriginalChannel))
			{
				command.ExecutionFinishedWithError();
				return;
			}
				
			// The source index is bounded by AIFunctionBlock.Length, and that same index is later
			// used for TempTransducerBlock and DIAG_EVENT_SWITCH.Channels.
			if (iOriginalChannel < 0 || iOriginalChannel >= container.AIFunctionBlock.Length)
			{
				command.ExecutionFinishedWithError();
				return;
			}
		
			// Argument i lands in slot i-1, so three arguments give two targets; duplicate
			// targets, or a target equal to the source, are not rejected.
			Int32[] iTargetChannels = new Int32[command.Arguments.Length-1];

			for (int i = 1; i < command.Arguments.Length; i++)
			{
				if (!Int32.TryParse(command.Arguments[i], out iTargetChannels[i-1]))
				{
					command.ExecutionFinishedWithError();
					return;
				}

				// Every target is validated before any write, so a bad value anywhere in the list
				// stops the command before the model changes.
				if (iTargetChannels[i-1] < 0 || iTargetChannels[i-1] >= container.AIFunctionBlock.Length)
				{
					command.ExecutionFinishedWithError();
					return;
				}
			}

			// freeze Container:
			sessionManager.SessionManager.Freeze();

			// AIFunctionBlock persistent stuff:
			CollectPersistentObjectsVisitor collectorAI = new CollectPersistentObjectsVisitor(false);
			// The visitor walks the source channel's AIFunctionBlock subtree; it is built with
			// false here, while the DIAG_EVENT_SWITCH collector below is built with true.
			container.AIFunctionBlock[iOriginalChannel].Treenode.VisitHierarchy(collectorAI);
			// ValueDataObjects is the set whose values are copied; it is sorted in place next, so
			// each target receives writes in ascending WritePriority order.
			IDataObjectBase[] dataObjectArrayAI = collectorAI.ValueDataObjects;
			
			// sort by WritePriority:
			Array.Sort<IDataObjectBase>(dataObjectArrayAI, delegate(IDataObjectBase objectA, IDataObjectBase objectB) { return objectA.WritePriority.CompareTo(objectB.WritePriority); }); 
			
			// go through all target channels and perform the duplication:
			foreach (Int32 targetChannel in iTargetChannels)
			{
				// write all persistent AI data objects
				foreach (IDataObjectBase dataObject in dataObjectArrayAI)
				{

					// The source path is cloned so that replacing element 1 does not alter the
					// source object's own name; for target 3, element 1 becomes
					// "AIFunctionBlock[3]" and every other path element is kept.
					String[] modifiedFullQualifiedNameStringArray = (String[])dataObject.FullQualifiedName.Value.Clone();
					modifiedFullQualifiedNameStringArray[1] = "AIFunctionBlock[" + targetChannel.ToString() + "]";

					DataObjectReferenceValue modifiedFullQualifiedName = new DataObjectReferenceValue(modifiedFullQualifiedNameStringArray);

					// The counterpart is resolved from the container's root node, and its value is
					// set from the source's CopyVariantValue with None and NotSourceSynchronized
					// passed as the flag arguments.
					IAttribute targetDataObject = container.Treenode.FindDataObject(modifiedFullQualifiedName);
					
					(targetDataObject as IDataObjectBase).SetVariantValueAndFlags(((IAttribute)dataObject).CopyVariantValue, EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
				}
			}

			// TempTransducerBlock persistent stuff:
			CollectPersistentObjectsVisitor collectorTTB = new CollectPersistentObjectsVisitor(false);
			// The same collect, sort and copy pass is repeated for the source channel's
			// TempTransducerBlock, again replacing path element 1.
			container.TempTransducerBlock[iOriginalChannel].Treenode.VisitHierarchy(collectorTTB);
			IDataObjectBase[] dataObjectArrayTTB = collectorTTB.ValueDataObjects;
			
			// sort by WritePriority:
			Array.Sort<IDataObjectBase>(dataObjectArrayTTB, delegate(IDataObjectBase objectA, IDataObjectBase objectB) { return objectA.WritePriority.CompareTo(objectB.WritePriority); }); 
			
			// go through all target channels and perform the duplication:
			foreach (Int32 targetChannel in iTargetChannels)
			{
				// write all persistent TTB data objects
				foreach (IDataObjectBase dataObject in dataObjectArrayTTB)
				{

					// A fresh clone is taken for each object and target, so the path edited here
					// never carries over from an earlier iteration.
					String[] modifiedFullQualifiedNameStringArray = (String[])dataObject.FullQualifiedName.Value.Clone();
					modifiedFullQualifiedNameStringArray[1] = "TempTransducerBlock[" + targetChannel.ToString() + "]";

					DataObjectReferenceValue modifiedFullQualifiedName = new DataObjectReferenceValue(modifiedFullQualifiedNameStringArray);

					IAttribute targetDataObject = container.Treenode.FindDataObject(modifiedFullQualifiedName);
					
					(targetDataObject as IDataObjectBase).SetVariantValueAndFlags(((IAttribute)dataObject).CopyVariantValue, EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
				}
			}

			// Set DiagEventSwitch channel and feature flags
			bool returnOnlyPersistentObjects = true;

			// Here the collector receives true, unlike the two collectors above.
			CollectPersistentObjectsVisitor collectorDiagEventSwitch = new CollectPersistentObjectsVisitor(returnOnlyPersistentObjects);
			// Only the source's entry in DIAG_EVENT_SWITCH.Channels is walked, and in its paths
			// the channel segment sits at element 3, not 1.
			container.PhysicalBlock.DIAG_EVENT_SWITCH.Channels[iOriginalChannel].Treenode.VisitHierarchy(collectorDiagEventSwitch);
			IDataObjectBase[] dataObjectArrayDiagEventSwitch = collectorDiagEventSwitch.ValueDataObjects;
			
			// sort by WritePriority:
			Array.Sort<IDataObjectBase>(dataObjectArrayDiagEventSwitch, delegate(IDataObjectBase objectA, IDataObjectBase objectB) { return objectA.WritePriority.CompareTo(objectB.WritePriority); }); 
			
			// go through all target channels and perform the duplication:
			foreach (Int32 targetChannel in iTargetChannels)
			{
				// write all persistent DiagEventSwitch data objects
				foreach (IDataObjectBase dataObject in dataObjectArrayDiagEventSwitch)
				{

					String[] modifiedFullQualifiedNameStringArray = (String[])dataObject.FullQualifiedName.Value.Clone();
					// For target 2, element 3 becomes "Channels[2]" while the leading
					// PhysicalBlock and DIAG_EVENT_SWITCH elements stay as in the source path.
					modifiedFullQualifiedNameStringArray[3] = "Channels[" + targetChannel.ToString() + "]";

					DataObjectReferenceValue modifiedFullQualifiedName = new DataObjectReferenceValue(modifiedFullQualifiedNameStringArray);

					IAttribute targetDataObject = container.Treenode.FindDataObject(modifiedFullQualifiedName);
					
					(targetDataObject as IDataObjectBase).SetVariantValueAndFlags(((IAttribute)dataObject).CopyVariantValue, EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
				}
			}


			// Freeze and Unfreeze enclose all three copy passes, and Apply follows Unfreeze; an
			// exception in any pass leaves the method before this point.
			sessionManager.SessionManager.Unfreeze();
			sessionManager.SessionManager.Apply();

			// Success is reported only after Apply returns.
			command.ExecutionFinishedWithSuccess();
		}

		
		//=============================================================================================================================
		//	Execute online:
		//=============================================================================================================================
		#region Sequence ExecuteOnline
		
		//=============================================================================================================================
		//	Execute online (IMPLEMENTATION).
		//---------------------------------------------------------------------------------------------------------------------------
		//	Implementation of the sequence function:
		//		Sequence_ExecuteOnline(CommandDataObject command, IChannelDuplicatorContainer container, IExplicitDataObjectCommunicationServer explicitCommServer)
		//=============================================================================================================================
		private void Sequence_ExecuteOnline_Impl_33E6BB30(SequenceContext context, PrireLin.Frameworks.DataObjects.CommandDataObject command, RalveZo.DeviceModel.DataObjects.IChannelDuplicatorContainer container, PrireLin.Frameworks.DataObjects.Communication.IExplicitDataObjectCommunicationServer explicitCommServer) {
			// A negative position means the sequence was never started; on every later call the
			// state is set to Executing before any stage runs.
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

			// initialize local variables:
			Int32 iOriginalChannel = 0;
			// Every local is declared up front because the whole set is saved to the context
			// before each wait and restored when the sequence resumes.
			Int32[] iTargetChannels = null;
			Int32 i = 0;
			IDataObjectBase[] dataObjectAI = null;
			CoDIAValue[] mechPropBTIOrderArray = null;
			Int32 iIndex = 0;
			CollectPersistentObjectsVisitor collectorAI = null, collectorTTB = null, collectorDiagEventSwitch = null;
			ArrayList readLists = null;
			IDataObjectBase dataObjectToBeRead = null;
			IDataObjectBase dataObjectToBeReadTTB = null;
			IDataObjectBase dataObject = null;
			string[] modifiedFullQualifiedNameStringArray = null;
			Int32 idx = 0;
			IDataObjectBase targetDataObject = null;
			IDataObjectBase dataObjectTTB = null;
			string[] modifiedFullQualifiedNameStringArrayTTB = null;
			Int32 idxTTB = 0;
			IDataObjectBase targetDataObjectTTB = null;
			IDataObjectBase dataObjectDES = null;
			string[] modifiedFullQualifiedNameStringArrayDES = null;
			Int32 idxDES = 0;
			IDataObjectBase targetDataObjectDES = null;
			ArrayList writeLists = null;
			IDataObjectBase dataObjectToBeWritten = null;
			string[] modifiedFullQualifiedNameStringArrayWrite = null;
			Int32 idxWrite = 0;
			IDataObjectBase targetDataObjectWrite = null;
			IDataObjectBase dataObjectToBeWrittenTTB = null;
			string[] modifiedFullQualifiedNameStringArrayWriteTTB = null;
			Int32 idxWriteTTB = 0;
			IDataObjectBase targetDataObjectWriteTTB = null;
			bool returnOnlyPersistentObjects = false;
			IDataObjectBase[] readableDataObjectsAI = null;
			Int32 iCounter = 0;
			IDataObjectBase[] readableDataObjectsTTB = null;
			Int32 iCounterTTB = 0;
			IDataObjectBase[] dataObjectArrayAI = null;
			Int32 iCounterAI = 0;
			IDataObjectBase[] dataObjectArrayTTB = null;
			Int32 iCounterValueTTB = 0;
			IDataObjectBase[] dataObjectArrayDiagEventSwitch = null;
			Int32 iCounterDES = 0;
			IDataObjectBase[] writableDataObjectsAI = null;
			Int32 iCounterWritabelAI = 0;
			IDataObjectBase[] writableDataObjectsTTB = null;
			Int32 iCounterWritableTTB = 0;

			// restore local variables:
			if (context.ExecutionPosition != 0)
			{
				// Pops run in exact reverse order of the pushes at the end of the method; adding
				// or moving a local needs a matching change in both places, or casts fail and
				// values land in the wrong variables. Position 0 is the first entry, so nothing is
				// popped.
				iCounterWritableTTB = (Int32)context.PopObject();
				writableDataObjectsTTB = (IDataObjectBase[])context.PopObject();
				iCounterWritabelAI = (Int32)context.PopObject();
				writableDataObjectsAI = (IDataObjectBase[])context.PopObject();
				iCounterDES = (Int32)context.PopObject();
				dataObjectArrayDiagEventSwitch = (IDataObjectBase[])context.PopObject();
				iCounterValueTTB = (Int32)context.PopObject();
				dataObjectArrayTTB = (IDataObjectBase[])context.PopObject();
				iCounterAI = (Int32)context.PopObject();
				dataObjectArrayAI = (IDataObjectBase[])context.PopObject();
				iCounterTTB = (Int32)context.PopObject();
				readableDataObjectsTTB = (IDataObjectBase[])context.PopObject();
				iCounter = (Int32)context.PopObject();
				readableDataObjectsAI = (IDataObjectBase[])context.PopObject();
				returnOnlyPersistentObjects = (Boolean)context.PopObject();
				targetDataObjectWriteTTB = (IDataObjectBase)context.PopObject();
				idxWriteTTB = (Int32)context.PopObject();
				modifiedFullQualifiedNameStringArrayWriteTTB = (string[])context.PopObject();
				dataObjectToBeWrittenTTB = (IDataObjectBase)context.PopObject();
				targetDataObjectWrite = (IDataObjectBase)context.PopObject();
				idxWrite = (Int32)context.PopObject();
				modifiedFullQualifiedNameStringArrayWrite = (string[])context.PopObject();
				dataObjectToBeWritten = (IDataObjectBase)context.PopObject();
				writeLists = (System.Collections.ArrayList)context.PopObject();
				targetDataObjectDES = (IDataObjectBase)context.PopObject();
				idxDES = (Int32)context.PopObject();
				modifiedFullQualifiedNameStringArrayDES = (string[])context.PopObject();
				dataObjectDES = (IDataObjectBase)context.PopObject();
				targetDataObjectTTB = (IDataObjectBase)context.PopObject();
				idxTTB = (Int32)context.PopObject();
				modifiedFullQualifiedNameStringArrayTTB = (string[])context.PopObject();
				dataObjectTTB = (IDataObjectBase)context.PopObject();
				targetDataObject = (IDataObjectBase)context.PopObject();
				idx = (Int32)context.PopObject();
				modifiedFullQualifiedNameStringArray = (string[])context.PopObject();
				dataObject = (IDataObjectBase)context.PopObject();
				dataObjectToBeReadTTB = (IDataObjectBase)context.PopObject();
				dataObjectToBeRead = (IDataObjectBase)context.PopObject();
				readLists = (System.Collections.ArrayList)context.PopObject();
				collectorDiagEventSwitch = (CollectPersistentObjectsVisitor)context.PopObject();
				collectorTTB = (CollectPersistentObjectsVisitor)context.PopObject();
				collectorAI = (CollectPersistentObjectsVisitor)context.PopObject();
				iIndex = (Int32)context.PopObject();
				mechPropBTIOrderArray = (CoDIAValue[])context.PopObject();
				dataObjectAI = (IDataObjectBase[])context.PopObject();
				i = (Int32)context.PopObject();
				iTargetChannels = (Int32[])context.PopObject();
				iOriginalChannel = (Int32)context.PopObject();
			}

			// Position 0 starts validation and the TARGET_MODE write, 1 resumes after that write,
			// 2 after the read, and 3 after the final write; anything higher means the sequence
			// already finished.
			Int32 startPosition = context.ExecutionPosition;
			if (startPosition > 3) throw new ExecutionFinishedException();

			// waitingForResponse tells later stages to stop and save the locals;
			// readResponseExpected is preset on resume at 2 because only a read request leads
			// there.
			bool waitingForResponse = false;
			bool readResponseExpected = (startPosition == 2);

			// Stage 0 validates the arguments as the offline path does, but also marks the
			// sequence Finished on each rejection.
			if (startPosition == 0)
			{
				// Each stage starts with the diagnostic hook that can break into an attached
				// debugger.
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				if (command.Arguments.Length < 2)
				{
					command.ExecutionFinishedWithError();
					context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
					return;
				}
			
				if (!Int32.TryParse(command.Arguments[0], out iOriginalChannel))
				{
					command.ExecutionFinishedWithError();
					context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
					return;
				}
					
				if (iOriginalChannel < 0 || iOriginalChannel >= container.AIFunctionBlock.Length)
				{
					command.ExecutionFinishedWithError();
					context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
					return;
				}
			
				iTargetChannels = new Int32[command.Arguments.Length-1];

				for (i = 1; i < command.Arguments.Length; i++)
				{
					if (!Int32.TryParse(command.Arguments[i], out iTargetChannels[i-1]))
					{
						command.ExecutionFinishedWithError();
						context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
						return;
					}

					if (iTargetChannels[i-1] < 0 || iTargetChannels[i-1] >= container.AIFunctionBlock.Length)
					{
						command.ExecutionFinishedWithError();
						context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
						return;
					}
				}

				// set AI function block TARGET_MODE
				dataObjectAI = new IDataObjectBase[iTargetChannels.Length];
				// Both arrays are aligned by index: entry k pairs target k's TARGET_MODE with
				// U8Value(0x80), so every target receives the same value.
				mechPropBTIOrderArray = new CoDIAValue[iTargetChannels.Length];
				
				for (iIndex = 0; iIndex < iTargetChannels.Length; iIndex++)
				{
					dataObjectAI[iIndex] = container.AIFunctionBlock[iTargetChannels[iIndex]].StdBlockParameters.TARGET_MODE;
					mechPropBTIOrderArray[iIndex] = new U8Value(0x80);
				}

				// The write runs in a child context; if WaitForResponse returns true the later
				// stages are skipped and the method saves its locals and returns, resuming at
				// position 1, otherwise BreakAfterYield is set and stage 1 runs in this same call.
				explicitCommServer.Sequence_WriteMultipleDataObjectValuesRequest(context.NewChild(), 0, dataObjectAI, mechPropBTIOrderArray);
				context.Yield();
				
				waitingForResponse = context.WaitForResponse(1);
				if (!waitingForResponse) context.BreakAfterYield = true;
			}

			// Stage 1 runs after the TARGET_MODE write, whether reached in the same call or on
			// resume, and first checks that the response received is a write response.
			if (!waitingForResponse && startPosition <= 1)
			{
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				DbC.AssertResponseType(typeof(ChannelDuplicator), context, typeof(PrireLin.Frameworks.DataObjects.Communication.ExplicitDataObjectCommunicationClientData.WriteMultipleDataObjectsResponse));

				// AIFunctionBlock persistent stuff:
				collectorAI = new CollectPersistentObjectsVisitor(false);
				// The collectors are created here and pushed with the other locals, so stage 2 can
				// still use them after resuming from a read.
				collectorTTB = new CollectPersistentObjectsVisitor(false);
				

				returnOnlyPersistentObjects = true;
				collectorDiagEventSwitch = new CollectPersistentObjectsVisitor(returnOnlyPersistentObjects);

				// All three source subtrees are visited before any read or copy, using the source
				// index checked in stage 0.
				container.AIFunctionBlock[iOriginalChannel].Treenode.VisitHierarchy(collectorAI);
				container.TempTransducerBlock[iOriginalChannel].Treenode.VisitHierarchy(collectorTTB);
				container.PhysicalBlock.DIAG_EVENT_SWITCH.Channels[iOriginalChannel].Treenode.VisitHierarchy(collectorDiagEventSwitch);

				// load objects for reading:
				readLists = new System.Collections.ArrayList();

				// collect all unsynchronized AI data objects
				readableDataObjectsAI = collectorAI.WriteableDataObjects;

				// WriteableDataObjects of the source serves as the read set, and only objects not
				// yet source-synchronized are added, so a fully synchronized source adds nothing
				// from this loop.
				for (iCounter = 0; iCounter < readableDataObjectsAI.Length; iCounter++)
				{
					dataObjectToBeRead = readableDataObjectsAI[iCounter];

					if(!dataObjectToBeRead.IsSourceSynchronized) readLists.Add(dataObjectToBeRead);
				}

				readableDataObjectsTTB = collectorTTB.WriteableDataObjects;

				for (iCounterTTB = 0; iCounterTTB < readableDataObjectsTTB.Length; iCounterTTB++)
				{
					dataObjectToBeReadTTB = readableDataObjectsTTB[iCounterTTB];

					if(!dataObjectToBeReadTTB.IsSourceSynchronized) readLists.Add(dataObjectToBeReadTTB);
				}

				// DIAG_EVENT_SWITCH is added as one whole object rather than through its
				// per-channel children.
				if (!container.PhysicalBlock.DIAG_EVENT_SWITCH.IsSourceSynchronized) readLists.Add(container.PhysicalBlock.DIAG_EVENT_SWITCH);

				// read all unsynchronized objects
				if(readLists.Count > 0)
				{
					// With an empty read list no request is sent, waitingForResponse stays false
					// and readResponseExpected stays false, so stage 2 runs at once without
					// checking for a read response.
					explicitCommServer.Sequence_ReadMultipleDataObjectsRequest(context.NewChild(), 0, (IDataObjectBase[])readLists.ToArray(typeof(IDataObjectBase)));
					context.Yield();
					
					// Position 2 is where the sequence resumes after the read; otherwise
					// BreakAfterYield is set and the flag records that the read response must be
					// checked below.
					waitingForResponse = context.WaitForResponse(2);
					if (!waitingForResponse)
					{
						context.BreakAfterYield = true;
						readResponseExpected = true;
					}
				}
			}

			// Stage 2 copies the values locally and then issues a single write of all affected
			// targets.
			if (!waitingForResponse && startPosition <= 2)
			{
				// The read response is checked only when a read was actually sent, either in this
				// call or before a resume at position 2.
				if (readResponseExpected)
				{
					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
					DbC.AssertResponseType(typeof(ChannelDuplicator), context, typeof(PrireLin.Frameworks.DataObjects.Communication.ExplicitDataObjectCommunicationClientData.ReadMultipleDataObjectsResponse));
				}

				// go through all target channels and perform the duplication:
				dataObjectArrayAI = collectorAI.ValueDataObjects;

				// Duplicate AI values
				for (iCounterAI = 0; iCounterAI < dataObjectArrayAI.Length; iCounterAI++)
				{
					// Unlike the offline pass, there is no WritePriority sort here, and the loops
					// run over objects outside and targets inside.
					dataObject = dataObjectArrayAI[iCounterAI];

					// One clone per source object is reused for every target; only element 1 is
					// overwritten on each pass.
					modifiedFullQualifiedNameStringArray = (String[])dataObject.FullQualifiedName.Value.Clone();
					
					for (idx = 0; idx < iTargetChannels.Length; idx++)
					{
						modifiedFullQualifiedNameStringArray[1] = "AIFunctionBlock[" + iTargetChannels[idx].ToString() + "]";

						DataObjectReferenceValue modifiedFullQualifiedName = new DataObjectReferenceValue(modifiedFullQualifiedNameStringArray);

						targetDataObject = container.Treenode.FindDataObject(modifiedFullQualifiedName) as IDataObjectBase;

						// A lookup that yields nothing, or something that is not IDataObjectBase,
						// is passed to DbC.Fail with a fixed message.
						if (targetDataObject == null) DbC.Fail(typeof(ChannelDuplicator), "Resolved object is not IDataObjectBase.", null);

						targetDataObject.SetVariantValueAndFlags(((IAttribute)dataObject).CopyVariantValue, EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
					}
				}

				// go through all target channels and perform the duplication:
				dataObjectArrayTTB = collectorTTB.ValueDataObjects;
				
				// Duplicate TTB values
				for (iCounterValueTTB = 0; iCounterValueTTB < dataObjectArrayTTB.Length; iCounterValueTTB++)
				{
					// The TempTransducerBlock copy mirrors the AIFunctionBlock copy, replacing
					// path element 1 for each target.
					dataObjectTTB = dataObjectArrayTTB[iCounterValueTTB];

					modifiedFullQualifiedNameStringArrayTTB = (String[])dataObjectTTB.FullQualifiedName.Value.Clone();

					for (idxTTB = 0; idxTTB < iTargetChannels.Length; idxTTB++)
					{
						modifiedFullQualifiedNameStringArrayTTB[1] = "TempTransducerBlock[" + iTargetChannels[idxTTB].ToString() + "]";

						DataObjectReferenceValue modifiedFullQualifiedNameTTB = new DataObjectReferenceValue(modifiedFullQualifiedNameStringArrayTTB);

						targetDataObjectTTB = container.Treenode.FindDataObject(modifiedFullQualifiedNameTTB) as IDataObjectBase;

						if (targetDataObjectTTB == null) DbC.Fail(typeof(ChannelDuplicator), "Resolved object is not IDataObjectBase.", null);

						targetDataObjectTTB.SetVariantValueAndFlags(((IAttribute)dataObjectTTB).CopyVariantValue, EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
					}
				}

				// For DIAG_EVENT_SWITCH channel entries, path element 3 is replaced, matching the
				// offline pass.
				dataObjectArrayDiagEventSwitch = collectorDiagEventSwitch.ValueDataObjects;
				
				// Duplicate DiagEventSwitch values
				for (iCounterDES = 0; iCounterDES < dataObjectArrayDiagEventSwitch.Length; iCounterDES++)
				{
					dataObjectDES = dataObjectArrayDiagEventSwitch[iCounterDES];

					modifiedFullQualifiedNameStringArrayDES = (String[])dataObjectDES.FullQualifiedName.Value.Clone();

					for (idxDES = 0; idxDES < iTargetChannels.Length; idxDES++)
					{
						modifiedFullQualifiedNameStringArrayDES[3] = "Channels[" + iTargetChannels[idxDES].ToString() + "]";

						DataObjectReferenceValue modifiedFullQualifiedNameDES = new DataObjectReferenceValue(modifiedFullQualifiedNameStringArrayDES);

						targetDataObjectDES = container.Treenode.FindDataObject(modifiedFullQualifiedNameDES) as IDataObjectBase;

						if (targetDataObjectDES == null) DbC.Fail(typeof(ChannelDuplicator), "Resolved object is not IDataObjectBase.", null);

						targetDataObjectDES.SetVariantValueAndFlags(((IAttribute)dataObjectDES).CopyVariantValue, EDataObjectFlags.None, EDataObjectFlags.NotSourceSynchronized);
					}
				}

				// write values	
				writeLists = new ArrayList();

				// Add AI values
				writableDataObjectsAI = collectorAI.WriteableDataObjects;

				// One write entry is added for each pair of a writable source object and a target;
				// for example, 5 writable objects and 2 targets give 10 entries.
				for (iCounterWritabelAI = 0; iCounterWritabelAI < writableDataObjectsAI.Length; iCounterWritabelAI++)
				{
					dataObjectToBeWritten = writableDataObjectsAI[iCounterWritabelAI];

					modifiedFullQualifiedNameStringArrayWrite = (String[])dataObjectToBeWritten.FullQualifiedName.Value.Clone();

					for (idxWrite = 0; idxWrite < iTargetChannels.Length; idxWrite++)
					{
						modifiedFullQualifiedNameStringArrayWrite[1] = "AIFunctionBlock[" + iTargetChannels[idxWrite].ToString() + "]";

						DataObjectReferenceValue modifiedFullQualifiedNameWrite = new DataObjectReferenceValue(modifiedFullQualifiedNameStringArrayWrite);

						targetDataObjectWrite = container.Treenode.FindDataObject(modifiedFullQualifiedNameWrite) as IDataObjectBase;

						if (targetDataObjectWrite == null) DbC.Fail(typeof(ChannelDuplicator), "Resolved object is not IDataObjectBase.", null);

						writeLists.Add(targetDataObjectWrite);
					}
				}

				// Add TTB values
				writableDataObjectsTTB = collectorTTB.WriteableDataObjects;

				// The TempTransducerBlock counterparts are appended after all AIFunctionBlock
				// entries, so the write list keeps that block order.
				for (iCounterWritableTTB = 0; iCounterWritableTTB < writableDataObjectsTTB.Length; iCounterWritableTTB++)
				{
					dataObjectToBeWrittenTTB = writableDataObjectsTTB[iCounterWritableTTB];

					modifiedFullQualifiedNameStringArrayWriteTTB = (String[])dataObjectToBeWrittenTTB.FullQualifiedName.Value.Clone();

					for (idxWriteTTB = 0; idxWriteTTB < iTargetChannels.Length; idxWriteTTB++)
					{
						modifiedFullQualifiedNameStringArrayWriteTTB[1] = "TempTransducerBlock[" + iTargetChannels[idxWriteTTB].ToString() + "]";

						DataObjectReferenceValue modifiedFullQualifiedNameWriteTTB = new DataObjectReferenceValue(modifiedFullQualifiedNameStringArrayWriteTTB);

						targetDataObjectWriteTTB = container.Treenode.FindDataObject(modifiedFullQualifiedNameWriteTTB) as IDataObjectBase;
						
						if (targetDataObjectWriteTTB == null) DbC.Fail(typeof(ChannelDuplicator), "Resolved object is not IDataObjectBase.", null);
						
						writeLists.Add(targetDataObjectWriteTTB);
					}
				}

				// Add DiagEventSwitch values
				writeLists.Add(container.PhysicalBlock.DIAG_EVENT_SWITCH);

				// DIAG_EVENT_SWITCH is added once, as a whole object, so the request holds (AI
				// writable + TTB writable) × targets + 1 objects, for example (4 + 3) × 2 + 1 =
				// 15.
				explicitCommServer.Sequence_WriteMultipleDataObjectsRequest(context.NewChild(), 0, (IDataObjectBase[])writeLists.ToArray(typeof(IDataObjectBase)));
				context.Yield();
				
				// Position 3 is where the sequence resumes after the write; otherwise the final
				// stage runs in this call.
				waitingForResponse = context.WaitForResponse(3);
				if (!waitingForResponse) context.BreakAfterYield = true;
			}

			// The final stage has no position guard: it runs whenever no wait is pending, checks
			// that the write response arrived, reports success and marks the sequence Finished.
			if (!waitingForResponse)
			{
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				DbC.AssertResponseType(typeof(ChannelDuplicator), context, typeof(PrireLin.Frameworks.DataObjects.Communication.ExplicitDataObjectCommunicationClientData.WriteMultipleDataObjectsResponse));

				command.ExecutionFinishedWithSuccess();
			
				context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
				return;
			}

			// save local variables:
			context.PushObject(iOriginalChannel);
			// This point is reached only while a response is pending; the push order mirrors the
			// pops at the top, and the three parameters are stored back so the proxy can pass them
			// on resume.
			context.PushObject(iTargetChannels);
			context.PushObject(i);
			context.PushObject(dataObjectAI);
			context.PushObject(mechPropBTIOrderArray);
			context.PushObject(iIndex);
			context.PushObject(collectorAI);
			context.PushObject(collectorTTB);
			context.PushObject(collectorDiagEventSwitch);
			context.PushObject(readLists);
			context.PushObject(dataObjectToBeRead);
			context.PushObject(dataObjectToBeReadTTB);
			context.PushObject(dataObject);
			context.PushObject(modifiedFullQualifiedNameStringArray);
			context.PushObject(idx);
			context.PushObject(targetDataObject);
			context.PushObject(dataObjectTTB);
			context.PushObject(modifiedFullQualifiedNameStringArrayTTB);
			context.PushObject(idxTTB);
			context.PushObject(targetDataObjectTTB);
			context.PushObject(dataObjectDES);
			context.PushObject(modifiedFullQualifiedNameStringArrayDES);
			context.PushObject(idxDES);
			context.PushObject(targetDataObjectDES);
			context.PushObject(writeLists);
			context.PushObject(dataObjectToBeWritten);
			context.PushObject(modifiedFullQualifiedNameStringArrayWrite);
			context.PushObject(idxWrite);
			context.PushObject(targetDataObjectWrite);
			context.PushObject(dataObjectToBeWrittenTTB);
			context.PushObject(modifiedFullQualifiedNameStringArrayWriteTTB);
			context.PushObject(idxWriteTTB);
			context.PushObject(targetDataObjectWriteTTB);
			context.PushObject(returnOnlyPersistentObjects);
			context.PushObject(readableDataObjectsAI);
			context.PushObject(iCounter);
			context.PushObject(readableDataObjectsTTB);
			context.PushObject(iCounterTTB);
			context.PushObject(dataObjectArrayAI);
			context.PushObject(iCounterAI);
			context.PushObject(dataObjectArrayTTB);
			context.PushObject(iCounterValueTTB);
			context.PushObject(dataObjectArrayDiagEventSwitch);
			context.PushObject(iCounterDES);
			context.PushObject(writableDataObjectsAI);
			context.PushObject(iCounterWritabelAI);
			context.PushObject(writableDataObjectsTTB);
			context.PushObject(iCounterWritableTTB);
			((object[])context.SequenceParameters)[0] = command;
			((object[])context.SequenceParameters)[1] = container;
			((object[])context.SequenceParameters)[2] = explicitCommServer;
		}
		
		//=============================================================================================================================
		//	Execute online (WRAPPER).
		//---------------------------------------------------------------------------------------------------------------------------
		//	Wrapper around sequence function:
		//		Sequence_ExecuteOnline(CommandDataObject command, IChannelDuplicatorContainer container, IExplicitDataObjectCommunicationServer explicitCommServer)
		//=============================================================================================================================
		/// <summary>
		/// Step loop logic of Sequence.
		/// This method is system intern for execution step of a sequence.
		/// </summary>
		[SequenceImplementationFound]
		private void Sequence_ExecuteOnline_Proxy_33E6BB30(SequenceContext context) {
			// The casts expect the order command, container, server, which must match the array
			// built in Sequence_ExecuteOnline and the writes at the end of the implementation.
			object[] parameters = context.SequenceParameters;
			Sequence_ExecuteOnline_Impl_33E6BB30(	context, 
					(PrireLin.Frameworks.DataObjects.CommandDataObject)parameters[0], 
				(RalveZo.DeviceModel.DataObjects.IChannelDuplicatorContainer)parameters[1], 
				(PrireLin.Frameworks.DataObjects.Communication.IExplicitDataObjectCommunicationServer)parameters[2]);
		}

		/// <summary>
		/// A null context starts a new run, while a disposed one is rejected because that run has
		/// already finished.
		/// </summary>
		public void Sequence_ExecuteOnline(SequenceContext context, PrireLin.Frameworks.DataObjects.CommandDataObject command, RalveZo.DeviceModel.DataObjects.IChannelDuplicatorContainer container, PrireLin.Frameworks.DataObjects.Communication.IExplicitDataObjectCommunicationServer explicitCommServer) {
			SequenceFunction function = new SequenceFunction(Sequence_ExecuteOnline_Proxy_33E6BB30);
			if (context == null) context = new SequenceContext();
			if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			// The proxy is registered as the step function, so CoRoutine can call it again on each
			// resume with the stored parameters.
			context.ContextInformation.SequenceFunction = function;
			
			// The parameter array built here is what the proxy later reads as SequenceParameters.
			CoRoutine.ExecuteSequence(context, new object[] { command, container, explicitCommServer });
		}
		#endregion //Sequence ExecuteOnline
	}
}
