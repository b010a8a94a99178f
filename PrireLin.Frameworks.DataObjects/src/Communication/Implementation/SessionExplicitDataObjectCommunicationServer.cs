/*
 * Bridges a session's data objects to a server that only ever receives master objects. Each
 * request arriving through the IExplicitDataObjectCommunicationServer interface is validated and
 * handed to a private child coroutine. That coroutine maps every session object to its master
 * through the session, forwards the request to the configured server, and answers in terms of the
 * session objects. Every operation is a resumable coroutine started by CoRoutine.ExecuteSequence:
 * a wrapper binds a proxy delegate to the context, the proxy unpacks SequenceParameters, and the
 * Impl method runs until it must wait. At that point it saves its locals on the context stack,
 * returns, and later re-enters from the top at a higher ExecutionPosition. SetServer, SetClient
 * and SetSession must be called before any request, and successful writes are reported back to the
 * session through DataObjectsApplied.
 */
#region Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.AbstractService;
using PrireLin.Frameworks.DataObjects.DataAccessServiceProvider;
using PrireLin.Frameworks.DataObjects.Framework;

#endregion

namespace PrireLin.Frameworks.DataObjects.Communication.Implementation
{
	/// <summary>
	/// Implementation of an IExplicitDataObjectCommunicationServer that acts like
	/// the server communicating with all clients of a SessionObject (all data in this
	/// communication on the server side is IDataObjectBase-typed!).
	/// </summary>
	/// <remarks>
	/// An instance of this server must be contructed, and then the server and client
	/// interface implementations must be set (SetClient/SetServer) to communicate with the
	/// specific client/server!
	/// </remarks>
	public class SessionExplicitDataObjectCommunicationServer : IExplicitDataObjectCommunicationServer, IAbstractServer
	{
		#region AbstractDataAccessHelper Members

		/// <summary>
		/// Target of every forwarded request; the child coroutines call it only with master
		/// objects, never with the session objects they were given.
		/// </summary>
		private IExplicitDataObjectCommunicationServer _server;
		/// <summary>
		/// Each request method requires this to be non-null before anything is forwarded, so a
		/// request made before SetClient fails its DbC check.
		/// </summary>
		private IExplicitDataObjectCommunicationClient _client;
		/// <summary>
		/// Resolves session objects to their master objects, receives DataObjectsApplied after
		/// successful writes, and supplies the Frozen flag read by CheckDataObjectsValid.
		/// </summary>
		private IDataObjectSession _session;

		/// <summary>
		/// Initializes a new instance of the <see cref="SessionExplicitDataObjectCommunicationServer"/>
		/// class.
		/// </summary>
		/// <param name="sequenceDomainName">Name of the sequence domain.</param>
		public SessionExplicitDataObjectCommunicationServer(string sequenceDomainName)
		{
			// Kept only for CreateSequenceContext, which passes it to every context that factory
			// builds.
			this._sequenceDomainName = sequenceDomainName;
		}

		/// <summary>
		/// Sets the server.
		/// </summary>
		/// <param name="server">The server.</param>
		public void SetServer(IExplicitDataObjectCommunicationServer server)
		{
			// Stored as given with no null check; an unset or null server only shows up later,
			// when a child coroutine processes a request.
			this._server = server;
		}

		/// <summary>
		/// Sets the client.
		/// </summary>
		/// <param name="client">The client.</param>
		public void SetClient(IExplicitDataObjectCommunicationClient client)
		{
			// Stored as given; each request reads the field at the moment it runs, so replacing it
			// affects only requests that start afterwards.
			this._client = client;
		}

		/// <summary>
		/// Sets the session.
		/// </summary>
		/// <param name="session">The session.</param>
		public void SetSession(IDataObjectSession session)
		{
			// Must be set before any request whose objects need a master lookup, and before
			// validating freezable objects, because both read this session.
			this._session = session;
		}

		#endregion

		#region IExplicitDataObjectCommunicationServer Members

		/// <summary>
		/// Single-object read. It validates the object, then runs Sequence_ReadDataObjects as a
		/// child with client reference 0, non-multiple and storing the read value. It waits at
		/// position 1 for that child to finish. Position 0 is the first run and position 1 is the
		/// resume after the child; anything above 1 means the sequence has already ended.
		/// </summary>
		private void Sequence_ReadDataObjectRequest_Impl_0C3D64C2(SequenceContext context, IDataObjectBase dataObject)
		{
			IDataObjectBase[] checkedObjects = null;
			IDataObjectBase[] requestObjects = null;
			bool waitingForResponse = false;

			// A negative position means ExecuteSequence has not started this context, so none of
			// the body may run.
			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

			// Every re-entry restores the locals saved before the yield; the pops run in the
			// reverse order of the pushes further down, so the two lists must always change
			// together.
			if (context.ExecutionPosition != 0)
			{
				requestObjects = (IDataObjectBase[])context.PopObject();
				checkedObjects = (IDataObjectBase[])context.PopObject();
			}

			// Only position 0 reaches the start block, because position 1 skips it and any higher
			// value throws.
			if (context.ExecutionPosition != 1)
			{
				if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
				if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

				DbC.Require (this, _client != null, "Cannot operate without a client");
				// checkedObjects and requestObjects are separate one-element arrays so that both
				// can be saved across the yield; only requestObjects is handed to the child.
				checkedObjects = new IDataObjectBase[] { dataObject };
				CheckDataObjectsValid(checkedObjects);
				SequenceContext childContext = context.NewChild();
				requestObjects = new IDataObjectBase[] { dataObject };
				// With multiple false and storeReadValueIntoDataObject true, the child forwards
				// ReadMultipleDataObjectsRequest for the master and answers with a
				// ReadDataObjectResponse.
				Sequence_ReadDataObjects(childContext, 0, requestObjects, false, true);
				context.Yield ();
				// WaitForResponse(1) names position 1 as the resume point; when it reports no
				// wait, BreakAfterYield is set and the method falls through to its finishing steps
				// within this same call.
				waitingForResponse = context.WaitForResponse(1);
				if (!waitingForResponse) context.BreakAfterYield = true;
			}

			// Saves state for the resume: the arrays go onto the context stack and the argument
			// goes back into SequenceParameters[0], where the proxy reads it on re-entry.
			if (waitingForResponse)
			{
				context.PushObject(checkedObjects);
				context.PushObject(requestObjects);
				context.SequenceParameters[0] = dataObject;
				return;
			}

			// Reached either on the resume at position 1 or when no wait was needed; this method
			// sets no result of its own, only the Finished state.
			if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		/// <summary>
		/// Multi-object read for a client reference. It validates all objects and runs the child in
		/// multiple mode, which answers with a ReadMultipleDataObjectsResponse carrying clientRef.
		/// No locals survive the yield, so nothing is pushed or popped; only the two arguments are
		/// written back into SequenceParameters.
		/// </summary>
		private void Sequence_ReadMultipleDataObjectsRequest_Impl_D29F34EA(SequenceContext context, int clientRef,
		                                                    IDataObjectBase[] dataObjects)
		{
			bool waitingForResponse = false;

			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

			if (context.ExecutionPosition != 1)
			{
				if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
				if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

				DbC.Require (this, _client != null, "Cannot operate without a client");
				// The one-argument overload keeps the frozen-session check, so freezable objects
				// are refused while the session is frozen.
				CheckDataObjectsValid(dataObjects);
				Sequence_ReadDataObjects(context.NewChild(), clientRef, dataObjects, true, true);
				context.Yield ();
				waitingForResponse = context.WaitForResponse(1);
				if (!waitingForResponse) context.BreakAfterYield = true;
			}

			if (waitingForResponse)
			{
				context.SequenceParameters[0] = clientRef;
				context.SequenceParameters[1] = dataObjects;
				return;
			}

			if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		/// <summary>
		/// Single-object device-value read, shaped like the plain single read with two differences.
		/// Validation tolerates freezable objects in a frozen session, and the child is told not to
		/// store the read value. As a result the child forwards ReadDataObjectDeviceValueRequest
		/// and answers with a ReadDataObjectDeviceValueResponse.
		/// </summary>
		private void Sequence_ReadDataObjectDeviceValueRequest_Impl_09F2DCB7(SequenceContext context, IDataObjectBase dataObject)
		{
			IDataObjectBase[] checkedObjects = null;
			IDataObjectBase[] requestObjects = null;
			bool waitingForResponse = false;

			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

			if (context.ExecutionPosition != 0)
			{
				requestObjects = (IDataObjectBase[])context.PopObject();
				checkedObjects = (IDataObjectBase[])context.PopObject();
			}

			if (context.ExecutionPosition != 1)
			{
				if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
				if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

				DbC.Require (this, _client != null, "Cannot operate without a client");
				checkedObjects = new IDataObjectBase[] { dataObject };
				// Passing false skips only the frozen-session check; the device-parameter and
				// non-virtual checks still apply.
				CheckDataObjectsValid(false, checkedObjects);
				SequenceContext childContext = context.NewChild();
				requestObjects = new IDataObjectBase[] { dataObject };
				// The last argument, false, selects the device-value path in the child, which
				// accepts exactly one object.
				Sequence_ReadDataObjects(childContext, 0, requestObjects, false, false);
				context.Yield ();
				waitingForResponse = context.WaitForResponse(1);
				if (!waitingForResponse) context.BreakAfterYield = true;
			}

			if (waitingForResponse)
			{
				context.PushObject(checkedObjects);
				context.PushObject(requestObjects);
				context.SequenceParameters[0] = dataObject;
				return;
			}

			if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		/// <summary>
		/// Multi-object device-value read. It validates without the frozen-session check and starts
		/// the child in multiple mode without storing values. The contexts argument is not passed
		/// to the child; it is only written back into SequenceParameters[2] so the proxy can supply
		/// it again on resume.
		/// </summary>
		private void Sequence_ReadMultipleDataObjectDeviceValuesRequest_Impl_26BE763D(SequenceContext context, int clientRef,
		                                                               IDataObjectBase[] dataObjects,
		                                                               IDictionary[] contexts)
		{
			bool waitingForResponse = false;

			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

			if (context.ExecutionPosition != 1)
			{
				if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
				if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

				DbC.Require (this, _client != null, "Cannot operate without a client");
				CheckDataObjectsValid(false, dataObjects);
				Sequence_ReadDataObjects(context.NewChild(), clientRef, dataObjects, true, false);
				context.Yield ();
				waitingForResponse = context.WaitForResponse(1);
				if (!waitingForResponse) context.BreakAfterYield = true;
			}

			if (waitingForResponse)
			{
				context.SequenceParameters[0] = clientRef;
				context.SequenceParameters[1] = dataObjects;
				context.SequenceParameters[2] = contexts;
				return;
			}

			if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		/// <summary>
		/// Single-object write. It validates with the frozen-session check and runs
		/// Sequence_WriteDataObjects as a child with client reference 0, non-multiple and no
		/// explicit values. When the result is successful, it tells the session that this object
		/// was applied.
		/// </summary>
		private void Sequence_WriteDataObjectRequest_Impl_F352F247(SequenceContext context, IDataObjectBase dataObject)
		{
			IDataObjectBase[] checkedObjects = null;
			IDataObjectBase[] requestObjects = null;
			// Filled only after the resume, but it is part of the saved frame, so it is pushed and
			// popped with the others while still null.
			IDataObjectBase[] sessionObject = null;
			bool waitingForResponse = false;

			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

			if (context.ExecutionPosition != 0)
			{
				sessionObject = (IDataObjectBase[])context.PopObject();
				requestObjects = (IDataObjectBase[])context.PopObject();
				checkedObjects = (IDataObjectBase[])context.PopObject();
			}

			if (context.ExecutionPosition != 1)
			{
				if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
				if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

				DbC.Require (this, _client != null, "Cannot operate without a client");
				checkedObjects = new IDataObjectBase[] { dataObject };
				CheckDataObjectsValid(checkedObjects);
				SequenceContext childContext = context.NewChild();
				requestObjects = new IDataObjectBase[] { dataObject };
				// A null values array makes the child copy each session object's VariantValue onto
				// its master and forward WriteMultipleDataObjectsRequest.
				Sequence_WriteDataObjects(childContext, 0, requestObjects, false, null);
				context.Yield ();
				waitingForResponse = context.WaitForResponse(1);
				if (!waitingForResponse) context.BreakAfterYield = true;
			}

			if (waitingForResponse)
			{
				context.PushObject(checkedObjects);
				context.PushObject(requestObjects);
				context.PushObject(sessionObject);
				context.SequenceParameters[0] = dataObject;
				return;
			}

			if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
			// DataObjectsApplied runs only when the child's execution result is successful; after
			// a failure the session is not told, yet the state still becomes Finished.
			if (context.ExecutionResult.IsSuccessful())
			{
				sessionObject = new IDataObjectBase[] { dataObject };
				_session.DataObjectsApplied (sessionObject);
			}
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		/// <summary>
		/// Multi-object write for a client reference. It validates with the frozen-session check
		/// and lets the child copy the session values into the masters and forward them. On success
		/// it reports the whole dataObjects array to the session. No locals survive the yield, so
		/// only the arguments are written back.
		/// </summary>
		private void Sequence_WriteMultipleDataObjectsRequest_Impl_3A4F9829(SequenceContext context, int clientRef,
		                                                     IDataObjectBase[] dataObjects)
		{
			bool waitingForResponse = false;

			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

			if (context.ExecutionPosition != 1)
			{
				if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
				if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

				DbC.Require (this, _client != null, "Cannot operate without a client");
				CheckDataObjectsValid(dataObjects);
				Sequence_WriteDataObjects(context.NewChild(), clientRef, dataObjects, true, null);
				context.Yield ();
				waitingForResponse = context.WaitForResponse(1);
				if (!waitingForResponse) context.BreakAfterYield = true;
			}

			if (waitingForResponse)
			{
				context.SequenceParameters[0] = clientRef;
				context.SequenceParameters[1] = dataObjects;
				return;
			}

			if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
			if (context.ExecutionResult.IsSuccessful()) _session.DataObjectsApplied (dataObjects);
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		/// <summary>
		/// Write of explicit values. Unlike the multi-object write, the values array is handed to
		/// the child, which forwards it with the masters through
		/// WriteMultipleDataObjectValuesRequest instead of copying session values. On success the
		/// session receives the data objects, not the values.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void Sequence_WriteMultipleDataObjectValuesRequest_Impl_B54C4331(SequenceContext context, int clientRef,
		                                                          IDataObjectBase[] dataObjects, CoDIAValue[] values)
		{
			bool waitingForResponse = false;

			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

			if (context.ExecutionPosition != 1)
			{
				if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
				if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

				DbC.Require (this, _client != null, "Cannot operate without a client");
				CheckDataObjectsValid(dataObjects);
				Sequence_WriteDataObjects(context.NewChild(), clientRef, dataObjects, true, values);
				context.Yield ();
				waitingForResponse = context.WaitForResponse(1);
				if (!waitingForResponse) context.BreakAfterYield = true;
			}

			if (waitingForResponse)
			{
				context.SequenceParameters[0] = clientRef;
				context.SequenceParameters[1] = dataObjects;
				context.SequenceParameters[2] = values;
				return;
			}

			if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
			if (context.ExecutionResult.IsSuccessful()) _session.DataObjectsApplied (dataObjects);
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		/// <summary>
		/// Forwards an invalid-monitored-parameters notice for the given objects. It validates
		/// without the frozen-session check, runs Sequence_MonitoredParametersInvalid as a child
		/// and waits at position 1. The child's reply carries the server's response code.
		/// </summary>
		private void Sequence_MonitoredParametersInvalidRequest_Impl_57979C2E(SequenceContext context, IDataObjectBase[] dataObjects)
		{
			bool waitingForResponse = false;

			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

			if (context.ExecutionPosition != 1)
			{
				if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
				if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

				DbC.Require (this, _client != null, "Cannot operate without a client");
				CheckDataObjectsValid(false, dataObjects);
				Sequence_MonitoredParametersInvalid(context.NewChild(), dataObjects);
				context.Yield ();
				waitingForResponse = context.WaitForResponse(1);
				if (!waitingForResponse) context.BreakAfterYield = true;
			}

			if (waitingForResponse)
			{
				context.SequenceParameters[0] = dataObjects;
				return;
			}

			if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		#endregion

		#region CoRoutines

		/// <summary>
		/// Core read coroutine. It resolves each session object to its master and asks the server
		/// for either a stored read of all masters or a device-value read of one. It then rebuilds
		/// the values against the session objects and sets a response whose class depends on
		/// multiple and storeReadValueIntoDataObject. It has two resume points, 1 for the stored
		/// read and 2 for the device-value read, and both continue into the same finishing code.
		/// </summary>
		private void Sequence_ReadDataObjects_Impl_94769908(SequenceContext context, int clientRef, IDataObjectBase[] sessionObjects,
		                                      bool multiple, bool storeReadValueIntoDataObject)
		{
			// Every local is declared up front and saved across the yield because the method is
			// re-entered from the top; the res-prefixed locals are used only after the resume, but
			// they belong to the saved frame as well.
			CoDIAException responseCode = default(CoDIAException);
			DataObjectValue[] values = null;
			IDataObjectBase[] masterObjects = null;
			int i = 0;
			IDataObjectBase sessionObject = null;
			IDataObjectBase masterObject = null;
			DataObjectValue[] responseValues = null;
			ExplicitDataObjectCommunicationClientData.ReadDataObjectDeviceValueResponse response = null;
			int j = 0;

			DataObjectValue resValue = null;
			IDataObjectBase resNewdataObject = null;
			CoDIAValue resNewvalue = null;
			DataObjectValue resValues = null;
			DataObjectValue[] resResponses = null;
			bool waitingForResponse = false;

			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

			// These pops mirror the pushes further down in reverse; resResponses was pushed last,
			// so it comes off first, and responseCode was pushed first, so it comes off last.
			if (context.ExecutionPosition != 0)
			{
				resResponses = (DataObjectValue[])context.PopObject();
				resValues = (DataObjectValue)context.PopObject();
				resNewvalue = (CoDIAValue)context.PopObject();
				resNewdataObject = (IDataObjectBase)context.PopObject();
				resValue = (DataObjectValue)context.PopObject();
				j = (int)context.PopObject();
				response = (ExplicitDataObjectCommunicationClientData.ReadDataObjectDeviceValueResponse)context.PopObject();
				responseValues = (DataObjectValue[])context.PopObject();
				masterObject = (IDataObjectBase)context.PopObject();
				sessionObject = (IDataObjectBase)context.PopObject();
				i = (int)context.PopObject();
				masterObjects = (IDataObjectBase[])context.PopObject();
				values = (DataObjectValue[])context.PopObject();
				responseCode = (CoDIAException)context.PopObject();
			}

			// Positions 1 and 2 are the two values passed to WaitForResponse below. Position 0 is
			// the only one that sends the request, and anything above 2 means the sequence has
			// already ended.
			if (context.ExecutionPosition != 1 && context.ExecutionPosition != 2)
			{
				if (context.ExecutionPosition > 2) throw new ExecutionFinishedException();
				if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

				// multiple is accepted only together with storeReadValueIntoDataObject, since the
				// device-value path below handles a single object.
				DbC.Require (this, !multiple || storeReadValueIntoDataObject ,"Cannot use both multiple and storeReadValueIntoDataObject");

				DbC.RequireMemberNotNull(this, _server);
				DbC.RequireMemberNotNull(this, _client);
				DbC.RequireMemberNotNull(this, _session);

				// Starts as Success and is replaced only when the server's response code is not a
				// success.
				responseCode = CoDIAException.Success;
				values = new DataObjectValue[sessionObjects.Length];
				masterObjects = new IDataObjectBase[sessionObjects.Length];
				// values and masterObjects have the same length as sessionObjects, and master i
				// belongs to session object i; the finishing code relies on this index pairing.
				for (i = 0; i < sessionObjects.Length; i++)
				{
					sessionObject = sessionObjects[i];
					masterObject = _session.FindMasterObject(sessionObject);
					DbC.Assert (this, masterObject != null, "Master object not found for sessionObject " + sessionObject.FullQualifiedName);

					masterObjects[i] = masterObject;
				}

				// The stored read forwards all masters with the caller's clientRef and resumes at
				// 1; the device-value read forwards only masterObjects[0] and resumes at 2.
				if (storeReadValueIntoDataObject)
				{
					_server.Sequence_ReadMultipleDataObjectsRequest(context.NewChild(), clientRef, masterObjects);
					context.Yield ();
					waitingForResponse = context.WaitForResponse(1);
				}
				else
				{
					// The device-value request carries one object, so this path requires exactly
					// one session object; two objects here fail the check before anything is sent.
					DbC.Require (this, sessionObjects.Length == 1, "Can only handle 1 data object with Sequence_ReadDataObjectDeviceValueRequest");
					_server.Sequence_ReadDataObjectDeviceValueRequest(context.NewChild(), masterObjects[0]);
					context.Yield ();
					waitingForResponse = context.WaitForResponse(2);
				}

				// Without a pending wait, BreakAfterYield is set and the finishing code below runs
				// in this same call.
				if (!waitingForResponse) context.BreakAfterYield = true;
			}

			// The push order must stay the exact reverse of the pops above; the four arguments go
			// back into SequenceParameters at the indexes the proxy reads them from.
			if (waitingForResponse)
			{
				context.PushObject(responseCode);
				context.PushObject(values);
				context.PushObject(masterObjects);
				context.PushObject(i);
				context.PushObject(sessionObject);
				context.PushObject(masterObject);
				context.PushObject(responseValues);
				context.PushObject(response);
				context.PushObject(j);
				context.PushObject(resValue);
				context.PushObject(resNewdataObject);
				context.PushObject(resNewvalue);
				context.PushObject(resValues);
				context.PushObject(resResponses);
				context.SequenceParameters[0] = clientRef;
				context.SequenceParameters[1] = sessionObjects;
				context.SequenceParameters[2] = multiple;
				context.SequenceParameters[3] = storeReadValueIntoDataObject;
				return;
			}

			if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

			// This branch again keys on storeReadValueIntoDataObject, not on the resume position,
			// to decide which response class the server must have returned.
			if (storeReadValueIntoDataObject)
			{
				DbC.Assert (this, context.ExecutionResult.Result is ExplicitDataObjectCommunicationClientData.ReadMultipleDataObjectsResponse, "ReadMultipleDataObjectsRequest: Received wrong response class!");

				responseValues = (context.ExecutionResult.Result as ExplicitDataObjectCommunicationClientData.ReadMultipleDataObjectsResponse).DataObjectValues;
			}
			else
			{
				DbC.Assert (this, context.ExecutionResult.Result is ExplicitDataObjectCommunicationClientData.ReadDataObjectDeviceValueResponse, "Sequence_ReadDataObjectDeviceValueRequest: Received wrong response class!");

				response = context.ExecutionResult.Result as ExplicitDataObjectCommunicationClientData.ReadDataObjectDeviceValueResponse;

				// The single device-value reply is wrapped into a one-element array so the success
				// path below handles both reply shapes the same way.
				resResponses = new DataObjectValue[] { new DataObjectValue (response.DataObject, response.Value) };
				responseValues = resResponses;
			}

			// On success each returned value is paired by index with the session object at the
			// same position; the data objects inside the reply are not used. For example, session
			// objects A and B with masters A' and B' and a reply of [(A', 5), (B', 7)] give values
			// [(A, 5), (B, 7)]. On failure the error code is kept and values stays all null.
			if (context.ExecutionResult.ResponseCode.IsSuccess())
			{
				DbC.Assert (this, responseValues != null, "No values received");
				DbC.Assert (this, responseValues.Length == sessionObjects.Length, "wrong number of response values!");

				for (j = 0; j < responseValues.Length; j ++)
				{
					resValue = responseValues[j];
					values[j] = new DataObjectValue(sessionObjects[j], resValue.Value);
				}
			}
			else
				responseCode = context.ExecutionResult.ResponseCode;

			// Multiple mode answers with a ReadMultipleDataObjectsResponse that carries the
			// caller's clientRef and every rebuilt value, all of them null after a failure.
			if (multiple) context.SetSequenceResult(new ExplicitDataObjectCommunicationClientData.ReadMultipleDataObjectsResponse(context.RequestIdentifier, responseCode, clientRef, values));
			else // Must be non-multiple
			{
				// Non-multiple answers use values[0]; after a failure that entry is null, so the
				// response carries a null data object and a null value alongside the error code.
				resNewdataObject = null;
				resNewvalue = null;
				resValues = values[0];
				if (resValues != null)
				{					
					resNewdataObject = resValues.DataObject;
					resNewvalue = resValues.Value;
				}

				// storeReadValueIntoDataObject picks the response class: ReadDataObjectResponse
				// for a stored read, ReadDataObjectDeviceValueResponse for a device-value read.
				if (storeReadValueIntoDataObject) context.SetSequenceResult(new ExplicitDataObjectCommunicationClientData.ReadDataObjectResponse(context.RequestIdentifier, responseCode, resNewdataObject, resNewvalue));
				else context.SetSequenceResult(new ExplicitDataObjectCommunicationClientData.ReadDataObjectDeviceValueResponse(context.RequestIdentifier, responseCode, resNewdataObject, resNewvalue));
			}

			// Finished is set only after the result, so a caller that sees the finished state also
			// finds the response in place.
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}


		/// <summary>
		/// Core write coroutine. It resolves each session object to its master, then takes one of
		/// two paths. Either it copies session values onto the masters and forwards
		/// WriteMultipleDataObjectsRequest, or it forwards the explicit values through
		/// WriteMultipleDataObjectValuesRequest. It answers in terms of the session objects. Resume
		/// point 1 follows the explicit-values request and 2 the copied-values request; both
		/// continue into the same finishing code.
		/// </summary>
		private void Sequence_WriteDataObjects_Impl_6508A328(SequenceContext context, int clientRef, IDataObjectBase[] sessionObjects,
		                                         bool multiple, CoDIAValue[] values)
		{
			CoDIAException responseCode = default(CoDIAException);
			IDataObjectBase[] masterObjects = null;
			int i = 0;
			IDataObjectBase sessionObject = null;
			DataObjectReferenceValue dataObjectReferenceValue = default(DataObjectReferenceValue);
			IDataObjectBase masterObject = null;
			ExplicitDataObjectCommunicationClientData.WriteMultipleDataObjectsResponse response = null;
			bool waitingForResponse = false;

			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

			// These pops run in the reverse order of the pushes further down; response was pushed
			// last and so comes off first.
			if (context.ExecutionPosition != 0)
			{
				response = (ExplicitDataObjectCommunicationClientData.WriteMultipleDataObjectsResponse)context.PopObject();
				masterObject = (IDataObjectBase)context.PopObject();
				dataObjectReferenceValue = (DataObjectReferenceValue)context.PopObject();
				sessionObject = (IDataObjectBase)context.PopObject();
				i = (int)context.PopObject();
				masterObjects = (IDataObjectBase[])context.PopObject();
				responseCode = (CoDIAException)context.PopObject();
			}

			// Position 0 sends the request; positions 1 and 2 are the resume points, and anything
			// above 2 means the sequence has already ended.
			if (context.ExecutionPosition != 1 && context.ExecutionPosition != 2)
			{
				if (context.ExecutionPosition > 2) throw new ExecutionFinishedException();
				if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

				DbC.RequireMemberNotNull(this, _server);
				DbC.RequireMemberNotNull(this, _client);
				DbC.RequireMemberNotNull(this, _session);

				// Starts as Success and is overwritten only with a failing response code from the
				// server.
				responseCode = CoDIAException.Success;
				masterObjects = new IDataObjectBase[sessionObjects.Length];
				for (i = 0; i < sessionObjects.Length; i++)
				{
					sessionObject = sessionObjects[i];
					// The name is taken before the lookup so the assertion can identify the object
					// whose master is missing.
					dataObjectReferenceValue = sessionObject.FullQualifiedName;
					masterObject = _session.FindMasterObject(sessionObject);
					DbC.Assert (this, masterObject != null, "Master object not found for sessionObject " + dataObjectReferenceValue);
					masterObjects[i] = masterObject;

					// Without explicit values, the master takes the session object's VariantValue
					// here, before the request is forwarded, so the master holds the new value
					// even if the server later reports a failure.
					if (values == null) masterObject.VariantValue = sessionObject.VariantValue;
				}

				// Explicit values go through WriteMultipleDataObjectValuesRequest and resume at 1;
				// otherwise the masters already carry the values and
				// WriteMultipleDataObjectsRequest resumes at 2. Both requests carry the caller's
				// clientRef.
				if (values != null)
				{
					_server.Sequence_WriteMultipleDataObjectValuesRequest(context.NewChild(), clientRef, masterObjects, values);
					context.Yield ();
					waitingForResponse = context.WaitForResponse(1);
				}
				else
				{
					_server.Sequence_WriteMultipleDataObjectsRequest(context.NewChild(), clientRef, masterObjects);
					context.Yield ();
					waitingForResponse = context.WaitForResponse(2);
				}

				if (!waitingForResponse) context.BreakAfterYield = true;
			}

			// The saved frame is pushed in the opposite order to the pops above; the four
			// arguments go back into SequenceParameters at the indexes the proxy reads.
			if (waitingForResponse)
			{
				context.PushObject(responseCode);
				context.PushObject(masterObjects);
				context.PushObject(i);
				context.PushObject(sessionObject);
				context.PushObject(dataObjectReferenceValue);
				context.PushObject(masterObject);
				context.PushObject(response);
				context.SequenceParameters[0] = clientRef;
				context.SequenceParameters[1] = sessionObjects;
				context.SequenceParameters[2] = multiple;
				context.SequenceParameters[3] = values;
				return;
			}

			if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

			// Both request kinds must come back as a WriteMultipleDataObjectsResponse, whichever
			// resume point was used.
			DbC.Assert (this, context.ExecutionResult.Result is ExplicitDataObjectCommunicationClientData.WriteMultipleDataObjectsResponse, "WriteDeviceParametersRequest: Received wrong response class!");

			// On success the reply is only checked for holding one data object per session object;
			// nothing from it is copied back. On failure its error code replaces Success.
			if (context.ExecutionResult.ResponseCode.IsSuccess())
			{
				response = context.ExecutionResult.Result as ExplicitDataObjectCommunicationClientData.WriteMultipleDataObjectsResponse;
				DbC.Assert (this, sessionObjects.Length == response.DataObjects.Length, "wrong number of response values!");
			}
			else
				responseCode = context.ExecutionResult.ResponseCode;

			// The response names the session objects, not the masters: all of them together with
			// clientRef in multiple mode, or only sessionObjects[0] otherwise.
			if (multiple) context.SetSequenceResult(new ExplicitDataObjectCommunicationClientData.WriteMultipleDataObjectsResponse(context.RequestIdentifier, responseCode, clientRef, sessionObjects));
			else context.SetSequenceResult(new ExplicitDataObjectCommunicationClientData.WriteDataObjectResponse(context.RequestIdentifier, responseCode, sessionObjects[0]));

			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}


		/// <summary>
		/// Maps each session object to its master, forwards MonitoredParametersInvalidRequest to
		/// the server and resumes at position 1. It then answers with the server's response code.
		/// Unlike the read and write coroutines it has a single resume point.
		/// </summary>
		private void Sequence_MonitoredParametersInvalid_Impl_6EEF2C9C(SequenceContext context, IDataObjectBase[] sessionObjects)
		{
			IDataObjectBase[] masterObjects = null;
			int i = 0;
			IDataObjectBase sessionObject = null;
			DataObjectReferenceValue objectName = default(DataObjectReferenceValue);
			IDataObjectBase masterObject = null;
			bool waitingForResponse = false;

			if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

			if (context.ExecutionPosition != 0)
			{
				// Pops in the reverse order of the pushes further down, restoring the loop state
				// saved before the yield.
				masterObject = (IDataObjectBase)context.PopObject();
				objectName = (DataObjectReferenceValue)context.PopObject();
				sessionObject = (IDataObjectBase)context.PopObject();
				i = (int)context.PopObject();
				masterObjects = (IDataObjectBase[])context.PopObject();
			}

			if (context.ExecutionPosition != 1)
			{
				if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
				if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

				masterObjects = new IDataObjectBase[sessionObjects.Length];
				for (i = 0; i < sessionObjects.Length; i++)
				{
					sessionObject = sessionObjects[i];
					// The missing-master message here shows BaseName, not FullQualifiedName as the
					// read and write coroutines do.
					objectName = sessionObject.BaseName;
					masterObject = _session.FindMasterObject(sessionObject);
					DbC.Assert (this, masterObject != null, "Master object not found for sessionObject " + objectName);				
					masterObjects[i] = masterObject;
				}

				// All masters go in one request; there is no per-object call to the server.
				_server.Sequence_MonitoredParametersInvalidRequest(context.NewChild(), masterObjects);
				context.Yield ();
				waitingForResponse = context.WaitForResponse(1);
				if (!waitingForResponse) context.BreakAfterYield = true;
			}

			if (waitingForResponse)
			{
				// The saved frame mirrors the pops above in reverse; the single argument goes back
				// into SequenceParameters[0].
				context.PushObject(masterObjects);
				context.PushObject(i);
				context.PushObject(sessionObject);
				context.PushObject(objectName);
				context.PushObject(masterObject);
				context.SequenceParameters[0] = sessionObjects;
				return;
			}

			if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();

			// The reply class is asserted, but only its response code is carried into a fresh
			// MonitoredParametersInvalidResponse tagged with this context's request identifier.
			DbC.Assert (this, context.ExecutionResult.Result is ExplicitDataObjectCommunicationClientData.MonitoredParametersInvalidResponse, "MonitoredParametersInvalidRequest: Received wrong response class!");

			context.SetSequenceResult(new ExplicitDataObjectCommunicationClientData.MonitoredParametersInvalidResponse(context.RequestIdentifier, context.ExecutionResult.ResponseCode));

			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}
		#endregion

		/// <summary>
		/// Default validation, which includes the frozen-session check for freezable objects.
		/// </summary>
		private void CheckDataObjectsValid(params IDataObjectBase[] dataObjects)
		{
			CheckDataObjectsValid(true, dataObjects);
		}

		/// <summary>
		/// Asserts for every object that it is a device parameter and not a virtual device
		/// parameter. With assertNotFreezable set, a freezable object also fails while the session
		/// is frozen. An empty array passes without any check.
		/// </summary>
		private void CheckDataObjectsValid(bool assertNotFreezable, params IDataObjectBase[] dataObjects)
		{
			foreach (IDataObjectBase dataObject in dataObjects)
			{
				DbC.Assert (this, dataObject.IsDeviceParameter, dataObject.FullQualifiedName + " is no DeviceParameter");
				DbC.Assert (this, !dataObject.IsVirtualDeviceParameter, dataObject.FullQualifiedName + " is a VirtualDeviceParameter");

				// Because of short-circuit evaluation, _session.Frozen is read only for freezable
				// objects while the check is enabled, so only that case needs the session to be
				// set.
				if (assertNotFreezable && dataObject.IsFreezable && _session.Frozen)
					DbC.Fail (this, dataObject.FullQualifiedName + ": Explicit communication can only be used on freezable data objects when the session is not frozen!");
			}			
		}

		#region SequenceContext helper functions

		/// <summary>
		/// Creates a new SequenceContext for this service.
		/// </summary>
		/// <returns>A new SequenceContext for this service (valid for this service only!).</returns>
		protected virtual SequenceContext CreateSequenceContext()
		{
			// Contexts built here carry the sequence domain name; the wrappers further down create
			// a plain SequenceContext when handed null.
			return new SequenceContext(_sequenceDomainName);
		}

		private readonly string _sequenceDomainName;

		#endregion

        #region SequenceContext wrapped functions

        #region Sequence_ReadDataObjectRequest
        /// <summary>
        /// This method is automatically generated to wrap the access to the internal
        /// sequence context of this session. Any call to this method will
        /// execute asynchronously, the callback is invoked
        /// when the internal asynchronous execution has ended.
        /// </summary>
        [SequenceImplementationFoundAttribute ()]
        private void Sequence_ReadDataObjectRequest_Proxy_0C3D64C2(SequenceContext context)
        {
            // Proxy bound as the sequence function. It reads the arguments back from
            // SequenceParameters by index, so the order given to ExecuteSequence, these casts and
            // the indexes the Impl writes before waiting must all agree.
            object[] _p = context.SequenceParameters;
            this.Sequence_ReadDataObjectRequest_Impl_0C3D64C2(context, ((IDataObjectBase)_p[0]));
        }

        /// <summary>
        /// Interface entry point: it binds this request's proxy to the context, creating a context
        /// when none is given and refusing a disposed one, then starts the coroutine with the data
        /// object as parameter 0.
        /// </summary>
        void IExplicitDataObjectCommunicationServer.Sequence_ReadDataObjectRequest(SequenceContext context, IDataObjectBase dataObject)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(this.Sequence_ReadDataObjectRequest_Proxy_0C3D64C2);

            if (context == null)
                context = new SequenceContext();

            if (context.IsDisposed())
                throw new ObjectDisposedException ("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            // The proxy is attached before ExecuteSequence runs, so the context runs this
            // request's Impl through it.
            context.ContextInformation.SequenceFunction = sequenceFunction;

            CoRoutine.ExecuteSequence(context, dataObject);

        }
        #endregion

        #region Sequence_ReadMultipleDataObjectsRequest
        /// <summary>
        /// This method is automatically generated to wrap the access to the internal
        /// sequence context of this session. Any call to this method will
        /// execute asynchronously, the callback is invoked
        /// when the internal asynchronous execution has ended.
        /// </summary>
        [SequenceImplementationFoundAttribute ()]
        private void Sequence_ReadMultipleDataObjectsRequest_Proxy_D29F34EA(SequenceContext context)
        {
            // Index 0 is clientRef and index 1 the object array, the same indexes the Impl writes
            // back before its wait.
            object[] _p = context.SequenceParameters;
            this.Sequence_ReadMultipleDataObjectsRequest_Impl_D29F34EA(context, ((int)_p[0]), ((IDataObjectBase[])_p[1]));
        }

        /// <summary>
        /// Same wrapper pattern as the single read; clientRef and dataObjects become parameters 0
        /// and 1.
        /// </summary>
        void IExplicitDataObjectCommunicationServer.Sequence_ReadMultipleDataObjectsRequest(SequenceContext context, int clientRef, IDataObjectBase[] dataObjects)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(this.Sequence_ReadMultipleDataObjectsRequest_Proxy_D29F34EA);

            if (context == null)
                context = new SequenceContext();

            if (context.IsDisposed())
                throw new ObjectDisposedException ("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;

            CoRoutine.ExecuteSequence(context, clientRef, dataObjects);

        }
        #endregion

        #region Sequence_ReadDataObjectDeviceValueRequest
        /// <summary>
        /// This method is automatically generated to wrap the access to the internal
        /// sequence context of this session. Any call to this method will
        /// execute asynchronously, the callback is invoked
        /// when the internal asynchronous execution has ended.
        /// </summary>
        [SequenceImplementationFoundAttribute ()]
        private void Sequence_ReadDataObjectDeviceValueRequest_Proxy_09F2DCB7(SequenceContext context)
        {
            // Index 0 holds the single data object, which the Impl also writes back before
            // waiting.
            object[] _p = context.SequenceParameters;
            this.Sequence_ReadDataObjectDeviceValueRequest_Impl_09F2DCB7(context, ((IDataObjectBase)_p[0]));
        }

        /// <summary>
        /// Same wrapper pattern; the device-value read takes one data object as parameter 0.
        /// </summary>
        void IExplicitDataObjectCommunicationServer.Sequence_ReadDataObjectDeviceValueRequest(SequenceContext context, IDataObjectBase dataObject)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(this.Sequence_ReadDataObjectDeviceValueRequest_Proxy_09F2DCB7);

            if (context == null)
                context = new SequenceContext();

            if (context.IsDisposed())
                throw new ObjectDisposedException ("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;

            CoRoutine.ExecuteSequence(context, dataObject);

        }
        #endregion

        #region Sequence_ReadMultipleDataObjectDeviceValuesRequest
        /// <summary>
        /// This method is automatically generated to wrap the access to the internal
        /// sequence context of this session. Any call to this method will
        /// execute asynchronously, the callback is invoked
        /// when the internal asynchronous execution has ended.
        /// </summary>
        [SequenceImplementationFoundAttribute ()]
        private void Sequence_ReadMultipleDataObjectDeviceValuesRequest_Proxy_26BE763D(SequenceContext context)
        {
            // Three parameters: clientRef, the object array and the contexts array at index 2,
            // which the Impl carries through its wait.
            object[] _p = context.SequenceParameters;
            this.Sequence_ReadMultipleDataObjectDeviceValuesRequest_Impl_26BE763D(context, ((int)_p[0]), ((IDataObjectBase[])_p[1]), ((IDictionary[])_p[2]));
        }

        /// <summary>
        /// Same wrapper pattern; contexts is passed through as parameter 2 exactly as given,
        /// including null.
        /// </summary>
        void IExplicitDataObjectCommunicationServer.Sequence_ReadMultipleDataObjectDeviceValuesRequest(SequenceContext context, int clientRef, IDataObjectBase[] dataObjects, IDictionary[] contexts)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(this.Sequence_ReadMultipleDataObjectDeviceValuesRequest_Proxy_26BE763D);

            if (context == null)
                context = new SequenceContext();

            if (context.IsDisposed())
                throw new ObjectDisposedException ("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;

            CoRoutine.ExecuteSequence(context, clientRef, dataObjects, contexts);

        }
        #endregion

        #region Sequence_WriteDataObjectRequest
        /// <summary>
        /// This method is automatically generated to wrap the access to the internal
        /// sequence context of this session. Any call to this method will
        /// execute asynchronously, the callback is invoked
        /// when the internal asynchronous execution has ended.
        /// </summary>
        [SequenceImplementationFoundAttribute ()]
        private void Sequence_WriteDataObjectRequest_Proxy_F352F247(SequenceContext context)
        {
            // Index 0 holds the single data object for the write.
            object[] _p = context.SequenceParameters;
            this.Sequence_WriteDataObjectRequest_Impl_F352F247(context, ((IDataObjectBase)_p[0]));
        }

        /// <summary>
        /// Same wrapper pattern; the data object becomes parameter 0.
        /// </summary>
        void IExplicitDataObjectCommunicationServer.Sequence_WriteDataObjectRequest(SequenceContext context, IDataObjectBase dataObject)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(this.Sequence_WriteDataObjectRequest_Proxy_F352F247);

            if (context == null)
                context = new SequenceContext();

            if (context.IsDisposed())
                throw new ObjectDisposedException ("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;

            CoRoutine.ExecuteSequence(context, dataObject);

        }
        #endregion

        #region Sequence_WriteMultipleDataObjectsRequest
        /// <summary>
        /// This method is automatically generated to wrap the access to the internal
        /// sequence context of this session. Any call to this method will
        /// execute asynchronously, the callback is invoked
        /// when the internal asynchronous execution has ended.
        /// </summary>
        [SequenceImplementationFoundAttribute ()]
        private void Sequence_WriteMultipleDataObjectsRequest_Proxy_3A4F9829(SequenceContext context)
        {
            // Index 0 is clientRef and index 1 the object array, both written back by the Impl
            // before its wait.
            object[] _p = context.SequenceParameters;
            this.Sequence_WriteMultipleDataObjectsRequest_Impl_3A4F9829(context, ((int)_p[0]), ((IDataObjectBase[])_p[1]));
        }

        /// <summary>
        /// Same wrapper pattern; clientRef and dataObjects become parameters 0 and 1.
        /// </summary>
        void IExplicitDataObjectCommunicationServer.Sequence_WriteMultipleDataObjectsRequest(SequenceContext context, int clientRef, IDataObjectBase[] dataObjects)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(this.Sequence_WriteMultipleDataObjectsRequest_Proxy_3A4F9829);

            if (context == null)
                context = new SequenceContext();

            if (context.IsDisposed())
                throw new ObjectDisposedException ("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;

            CoRoutine.ExecuteSequence(context, clientRef, dataObjects);

        }
        #endregion

        #region Sequence_WriteMultipleDataObjectValuesRequest
        /// <summary>
        /// This method is automatically generated to wrap the access to the internal
        /// sequence context of this session. Any call to this method will
        /// execute asynchronously, the callback is invoked
        /// when the internal asynchronous execution has ended.
        /// </summary>
        [SequenceImplementationFoundAttribute ()]
        private void Sequence_WriteMultipleDataObjectValuesRequest_Proxy_B54C4331(SequenceContext context)
        {
            // Index 2 holds the explicit values array, written back by the Impl before its wait
            // together with clientRef and the objects.
            object[] _p = context.SequenceParameters;
            this.Sequence_WriteMultipleDataObjectValuesRequest_Impl_B54C4331(context, ((int)_p[0]), ((IDataObjectBase[])_p[1]), ((CoDIAValue[])_p[2]));
        }

        /// <summary>
        /// Hidden from editor member lists, but still reachable through the interface.
        /// </summary>
        [EditorBrowsable (EditorBrowsableState.Never)]
        void IExplicitDataObjectCommunicationServer.Sequence_WriteMultipleDataObjectValuesRequest(SequenceContext context, int clientRef, IDataObjectBase[] dataObjects, CoDIAValue[] values)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(this.Sequence_WriteMultipleDataObjectValuesRequest_Proxy_B54C4331);

            if (context == null)
                context = new SequenceContext();

            if (context.IsDisposed())
                throw new ObjectDisposedException ("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;

            CoRoutine.ExecuteSequence(context, clientRef, dataObjects, values);

        }
        #endregion

        #region Sequence_MonitoredParametersInvalidRequest
        /// <summary>
        /// This method is automatically generated to wrap the access to the internal
        /// sequence context of this session. Any call to this method will
        /// execute asynchronously, the callback is invoked
        /// when the internal asynchronous execution has ended.
        /// </summary>
        [SequenceImplementationFoundAttribute ()]
        private void Sequence_MonitoredParametersInvalidRequest_Proxy_57979C2E(SequenceContext context)
        {
            // Index 0 must be the whole object array, which is why the wrapper below wraps it
            // before starting the sequence.
            object[] _p = context.SequenceParameters;
            this.Sequence_MonitoredParametersInvalidRequest_Impl_57979C2E(context, ((IDataObjectBase[])_p[0]));
        }

        /// <summary>
        /// Same wrapper pattern; the object array becomes the only parameter.
        /// </summary>
        void IExplicitDataObjectCommunicationServer.Sequence_MonitoredParametersInvalidRequest(SequenceContext context, IDataObjectBase[] dataObjects)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(this.Sequence_MonitoredParametersInvalidRequest_Proxy_57979C2E);

            if (context == null)
                context = new SequenceContext();

            if (context.IsDisposed())
                throw new ObjectDisposedException ("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;

            // Wrapping in an object[] keeps the array as one parameter. Passed bare, array
            // covariance would let it stand in for the whole parameter list, putting each element
            // in its own slot, and the proxy's cast of index 0 to an array would fail.
            CoRoutine.ExecuteSequence(context, new object[] { dataObjects });

        }
        #endregion

        #region Sequence_ReadDataObjects
        /// <summary>
        /// This method is automatically generated to wrap the access to the internal
        /// sequence context of this session. Any call to this method will
        /// execute asynchronously, the callback is invoked
        /// when the internal asynchronous execution has ended.
        /// </summary>
        [SequenceImplementationFoundAttribute ()]
        private void Sequence_ReadDataObjects_Proxy_94769908(SequenceContext context)
        {
            // Four parameters, read back as int, array, bool and bool at indexes 0 to 3, matching
            // what the core read coroutine writes before each wait.
            object[] _p = context.SequenceParameters;
            this.Sequence_ReadDataObjects_Impl_94769908(context, ((int)_p[0]), ((IDataObjectBase[])_p[1]), ((bool)_p[2]), ((bool)_p[3]));
        }

        /// <summary>
        /// Private wrapper the read methods use to start the core read coroutine on a child context
        /// of their own sequence.
        /// </summary>
        private void Sequence_ReadDataObjects(SequenceContext context, int clientRef, IDataObjectBase[] sessionObjects, bool multiple, bool storeReadValueIntoDataObject)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(this.Sequence_ReadDataObjects_Proxy_94769908);

            if (context == null)
                context = new SequenceContext();

            if (context.IsDisposed())
                throw new ObjectDisposedException ("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;

            // Argument order here fixes the indexes the proxy reads: clientRef, sessionObjects,
            // multiple, storeReadValueIntoDataObject.
            CoRoutine.ExecuteSequence(context, clientRef, sessionObjects, multiple, storeReadValueIntoDataObject);

        }
        #endregion

        #region Sequence_WriteDataObjects
        /// <summary>
        /// This method is automatically generated to wrap the access to the internal
        /// sequence context of this session. Any call to this method will
        /// execute asynchronously, the callback is invoked
        /// when the internal asynchronous execution has ended.
        /// </summary>
        [SequenceImplementationFoundAttribute ()]
        private void Sequence_WriteDataObjects_Proxy_6508A328(SequenceContext context)
        {
            // Four parameters, with index 3 holding the values array, which may be null.
            object[] _p = context.SequenceParameters;
            this.Sequence_WriteDataObjects_Impl_6508A328(context, ((int)_p[0]), ((IDataObjectBase[])_p[1]), ((bool)_p[2]), ((CoDIAValue[])_p[3]));
        }

        /// <summary>
        /// Private wrapper the write methods use to start the core write coroutine on a child
        /// context of their own sequence.
        /// </summary>
        private void Sequence_WriteDataObjects(SequenceContext context, int clientRef, IDataObjectBase[] sessionObjects, bool multiple, CoDIAValue[] values)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(this.Sequence_WriteDataObjects_Proxy_6508A328);

            if (context == null)
                context = new SequenceContext();

            if (context.IsDisposed())
                throw new ObjectDisposedException ("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;

            // values is stored at index 3 exactly as given; the core write coroutine treats null
            // as copying the session values into the masters.
            CoRoutine.ExecuteSequence(context, clientRef, sessionObjects, multiple, values);

        }
        #endregion

        #region Sequence_MonitoredParametersInvalid
        /// <summary>
        /// This method is automatically generated to wrap the access to the internal
        /// sequence context of this session. Any call to this method will
        /// execute asynchronously, the callback is invoked
        /// when the internal asynchronous execution has ended.
        /// </summary>
        [SequenceImplementationFoundAttribute ()]
        private void Sequence_MonitoredParametersInvalid_Proxy_6EEF2C9C(SequenceContext context)
        {
            // Index 0 must be the whole session-object array, which the wrapper below wraps before
            // starting.
            object[] _p = context.SequenceParameters;
            this.Sequence_MonitoredParametersInvalid_Impl_6EEF2C9C(context, ((IDataObjectBase[])_p[0]));
        }

        /// <summary>
        /// Private wrapper the monitored-parameters request uses to start its child coroutine.
        /// </summary>
        private void Sequence_MonitoredParametersInvalid(SequenceContext context, IDataObjectBase[] sessionObjects)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(this.Sequence_MonitoredParametersInvalid_Proxy_6EEF2C9C);

            if (context == null)
                context = new SequenceContext();

            if (context.IsDisposed())
                throw new ObjectDisposedException ("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

            context.ContextInformation.SequenceFunction = sequenceFunction;

            // Wrapped in an object[] for the same reason as the public monitored-parameters
            // wrapper: the array must arrive as the single parameter at index 0.
            CoRoutine.ExecuteSequence(context, new object[] { sessionObjects });

        }
        #endregion

        #endregion

	}
}
