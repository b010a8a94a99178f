/*
 * Bridges Modbus transaction and connection requests from a client onto one device parameter of a
 * parent server. Modbus requests are packed into byte blocks and written as that parameter, and
 * the same parameter is read back until every packed request is answered. Each incoming request
 * runs as a resumable sequence: ExecutionPosition marks the step it waits at, locals are pushed at
 * label1 when it suspends, and they are popped in reverse order on re-entry. One CoRoutineMutex
 * per bridge serializes open, close and transaction sequences, and each sequence releases it after
 * sending its reply. SetClient and SetParent must be called before any request, since every
 * sequence calls both. _handle is set by open and cleared by close, and the transaction sequence
 * reads it to decide whether to drop the connection after an IllegalFunction exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BrinoLin.BasicDataTypes;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Implementation;
using BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;

using PrireLin.Infrastructure.Helper;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Application.Communication.TransactionManagementService;

using PFModbusClasses;
using PFModbusClasses.MBStandaloneInterfaces;
using MBStandalone;

using Adm2.Services.Communication.FdsCommunicationService.Transactions;

using BrinoLin.Infrastructure.DesignByContract;

namespace Adm2.Shared.ModbusBridge
{
	/// <summary>
	/// Acts as a server toward the client set by SetClient and as a client of the parent
	/// device-model server. Results from the parent arrive in context.ExecutionResult when a
	/// sequence resumes, and events raised by the client returned from GetClient are relayed to
	/// _client.
	/// </summary>
	public class ModbusBridge : ServiceBase, ITransactionManagementServer, ICommunicationManagementServer
	{
		private const int C2ReqPrefixLen = 5; // Length, Ref[4]
		/// <summary>
		/// Offset of the status word within a response entry: status is read from entry bytes 6 and
		/// 7, and payload copying starts at byte 8.
		/// </summary>
		private const int C2ResPrefixLen = 6;
		
		/// <summary>
		/// Offsets relative to an entry's start in the read-back block; of these, only
		/// MbResErrCodeIndex (9) is read, as the exception byte of error entries.
		/// </summary>
		private const int MbResFnCodeIndex = 8;
		private const int MbResErrCodeIndex = MbResFnCodeIndex + 1;

		/// <summary>
		/// Upper bound on a packed request block in bytes. A block stops growing once the next
		/// entry would reach it, but the first entry of a block is never rejected.
		/// </summary>
		private const int MaxC2Length = 220;
		
		/// <summary>
		/// Name and area of the single device parameter through which request blocks are written
		/// and response blocks are read.
		/// </summary>
		private const string DeviceParameterName = "DIAGBRIDGE_DATA";
		private const string DeviceParameterArea = "Device";

		/// <summary>
		/// Receiver of every reply and notification; set through SetClient.
		/// </summary>
		ITransactionManagementClient _client;
		/// <summary>
		/// Device-model server that carries the actual parameter write, read, open and close
		/// requests.
		/// </summary>
		IDeviceModelCommunicationServer _parent;
		/// <summary>
		/// Handle of the open connection: stored by open, set to null by close, and checked before
		/// the transaction sequence closes the connection itself.
		/// </summary>
		ConnectionHandle _handle;

		/// <summary>
		/// Context passed with every parameter value and description; it holds only the Area entry
		/// added in the constructor.
		/// </summary>
		private readonly IDictionary _commContext = new Hashtable();	// vector context
			
		/// <summary>
		/// Domain given to the mutex and to every new SequenceContext created by the interface
		/// entry points.
		/// </summary>
		private readonly string _sequenceDomain;
		
		// mutex to serialize communication
		private readonly CoRoutineMutex _mutex;

		/// <summary>
		/// Builds Modbus RTU frames without CRC for requests, and decodes response bytes against
		/// the request they answer.
		/// </summary>
		private readonly IModbusRtuConverter _modbusRtu;
		
		public ModbusBridge(string sequenceDomain)
		{
			_sequenceDomain = sequenceDomain;
			_mutex = new CoRoutineMutex(sequenceDomain);
			_modbusRtu = new ModbusRtuConverter();
			// Area
			_commContext.Add("Area", DeviceParameterArea);
		}

		/// <summary>
		/// Creates a client whose abort and lock-state events are relayed to _client, so _client
		/// must be set before either event fires.
		/// </summary>
		public IDeviceModelCommunicationClient GetClient()
		{
			DeviceModelCommunicationClient client = new DeviceModelCommunicationClient();
			client.ConnectionAborted += new CommunicationManagementClient.ConnectionAbortedEventHandler(c_ConnectionAborted);
			client.LockStateChanged += new TransactionManagementClient.LockStateChangedEventHandler(c_LockStateChanged);
			return client;
		}
			
		public void SetClient(ITransactionManagementClient client) {
			_client = client;
		}
			
		public void SetParent(IDeviceModelCommunicationServer parent)
		{
			_parent = parent;
		}

		#region ITransactionManagementServer implementation
		/// <summary>
		/// Starts a new transaction sequence for each call; lockReference is not used.
		/// </summary>
		void ITransactionManagementServer.ExecuteTransactionsRequest(int requestId, ConnectionHandle handle, string lockReference, TransactionRequestBase[] transactions)
		{
			Sequence_ExecuteTransactionsRequest(new SequenceContext(_sequenceDomain), requestId, handle, transactions);
		}

		/// <remarks>
		/// <signature>public void ExecuteTransactionsRequest(int requestId, ConnectionHandle handle, TransactionRequestBase[] transactions)</signature>
		/// </remarks>
		private void Sequence_ExecuteTransactionsRequest_Impl_98BF65DA(SequenceContext context, int requestId, ConnectionHandle handle, TransactionRequestBase[] transactions)
		{
			// All locals are declared up front so they can be pushed at label1 on suspension and
			// popped on resumption. When adding one, keep this list, the pops and the pushes in
			// matching order.
			bool lockConnection = false;
			ArrayList responses = null;
			CoDIAException lastReason = null;
			int i = 0;
			ArrayList reqBuffer = null;
			ArrayList modbusRequests = null;
			ModbusRequest modbusRequest = null;
			byte modbusAddress = 0;
			byte[] reqArr = null;
			byte[] c2Req = null;
			DeviceModelCommunicationClientData.ReadDeviceParametersResponse readReq = null;
			byte[] c2Buf = null;
			int reqCnt = 0;
			int entryOffset = 0;
			ModbusRequest modbusReq = null;
			uint reference = 0;
			ushort status = 0;
			ModbusResponse res = null;
			byte[] resData = null;
			byte meiType = 0;
			byte mbusExcp = 0;
			uint mbusErrCde = 0;

			// A negative position means the coroutine runtime never started the sequence.
			if (context.ExecutionPosition < 0) {
				throw new ExecutionNotStartedException();
			}
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			// Any position other than 0 is a resumption, so the locals come off the context stack
			// in exact reverse of the push order at label1.
			if (context.ExecutionPosition != 0) {
				mbusErrCde = (uint)context.PopObject();
				mbusExcp = (byte)context.PopObject();
				meiType = (byte)context.PopObject();
				resData = (byte[])context.PopObject();
				res = (ModbusResponse)context.PopObject();
				status = (ushort)context.PopObject();
				reference = (uint)context.PopObject();
				modbusReq = (ModbusRequest)context.PopObject();
				entryOffset = (int)context.PopObject();
				reqCnt = (int)context.PopObject();
				c2Buf = (byte[])context.PopObject();
				readReq = (DeviceModelCommunicationClientData.ReadDeviceParametersResponse)context.PopObject();
				c2Req = (byte[])context.PopObject();
				reqArr = (byte[])context.PopObject();
				modbusAddress = (byte)context.PopObject();
				modbusRequest = (ModbusRequest)context.PopObject();
				modbusRequests = (ArrayList)context.PopObject();
				reqBuffer = (ArrayList)context.PopObject();
				i = (int)context.PopObject();
				lastReason = (CoDIAException)context.PopObject();
				responses = (ArrayList)context.PopObject();
				lockConnection = (bool)context.PopObject();
			}
			// Position 1 resumes after the mutex wait and falls through to label0. Positions 2, 3
			// and 4 jump to the step that handles the parent's write, read or close reply, and 0
			// starts fresh.
			if (context.ExecutionPosition != 1) {
				if (context.ExecutionPosition == 2) {
					goto writeResponse;
				}
				if (context.ExecutionPosition == 3) {
					goto readResponse;
				}
				if (context.ExecutionPosition == 4) {
					goto closeResponse;
				}
				if (context.ExecutionPosition > 4) {
					throw new ExecutionFinishedException();
				}
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				// lockConnection is reset only on a fresh start; on resumption it keeps the popped
				// value.
				lockConnection = false;
				// A false result lets the work start at once; otherwise the sequence yields and is
				// later resumed with position 1.
				if (_mutex.WaitOne(context.RequestIdentifier) == false) {
					goto label0;
				}
				context.Yield();
				// The number given to WaitForResponse is the position checked on re-entry. When it
				// returns true, control saves state at label1 and returns; otherwise execution
				// continues in place with BreakAfterYield set.
				if (context.WaitForResponse(1)) goto label1;
				context.BreakAfterYield = true;
			}
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
		label0:
			// as we cannot handle partial results ((which could result in very complex situations)), bail out
			// if we encounter a communication error
			responses = new ArrayList();
			// lastReason stays Success unless a block fails. i indexes the next transaction to
			// pack and persists across blocks.
			lastReason = CoDIAException.Success;
			i = 0;
			goto nextBlock;
		packRequests:
			// accumulate as many transactions as can be packed into one C2IF block
			reqBuffer = new ArrayList();
			modbusRequests = new ArrayList();
			while (reqBuffer.Count < MaxC2Length && i < transactions.Length)
			{
				// Every transaction must be a ModbusTransactionRequest; the hard cast throws for
				// any other type.
				modbusRequest = ((ModbusTransactionRequest)transactions[i]).ModbusProtocolItem as ModbusRequest;
				if (Log.IsEnabledFor.Debug(this)) {
					Log.Debug(this, modbusRequest.ToString());
				}
				modbusAddress = modbusRequest.ModbusAddress;
				// The telegram is built with address 0xff and the real address is restored right
				// after, so the request object keeps its address for matching and for rebuilding
				// the response.
				modbusRequest.ModbusAddress = 0xff;
				reqArr = _modbusRtu.RequestNoCrc(modbusRequest);
				
				// The telegram length has to fit the one-byte length field written below.
				DbC.Assert(this, reqArr.Length <= 0xff, "ModbusRequest is longer than fits into byte!");
				
				modbusRequest.ModbusAddress = modbusAddress;
				// The check runs only when the buffer already holds an entry, so the first request
				// of a block is always packed. On break, i is not advanced, and the same
				// transaction starts the next block.
				if (reqBuffer.Count > 0 && reqBuffer.Count + reqArr.Length + C2ReqPrefixLen >= MaxC2Length) {
					// one more transaction would not fit into the buffer; deliver actual request to gateway telegramm first
					break;
				}
				
				reqBuffer.Add((byte)(reqArr.Length + C2ReqPrefixLen));	// total length
				// The reference is written as four bytes from HiWord/HiByte down to LoWord/LoByte,
				// the order in which MakeDWord reassembles it when parsing.
				reqBuffer.Add(BitShifter.HiByte(BitShifter.HiWord(modbusRequest.Reference)));
				reqBuffer.Add(BitShifter.LoByte(BitShifter.HiWord(modbusRequest.Reference)));
				reqBuffer.Add(BitShifter.HiByte(BitShifter.LoWord(modbusRequest.Reference)));
				reqBuffer.Add(BitShifter.LoByte(BitShifter.LoWord(modbusRequest.Reference)));
				reqBuffer.AddRange(reqArr);	// MODBUS-Telegramm
				// modbusRequests keeps the packed requests in block order; the parser matches
				// replies against its head and removes each answered request.
				modbusRequests.Add(modbusRequest);
				i++;
			}
			
			c2Req = reqBuffer.ToArray(typeof(byte)) as byte[];
	
			Log.Debug(this, "Send gateway request with " + modbusRequests.Count + " packed requests.");
			
			// The whole block is written as one ByteArrayValue of the bridge parameter, and the
			// reply resumes at position 2.
			_parent.WriteDeviceParametersRequest(context.RequestIdentifier, handle, 0, new DeviceParameterValue[] {new DeviceParameterValue(DeviceParameterName, _commContext, 0, new ByteArrayValue(c2Req, false))});
			context.Yield();
			if (context.WaitForResponse(2)) goto label1;
			context.BreakAfterYield = true;
		writeResponse:
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
			DbC.AssertResponseType(this, context, typeof(DeviceModelCommunicationClientData.WriteDeviceParametersResponse));
			// A failed write leaves every packed request unanswered, and finishBlock turns them
			// into error responses. A successful write goes to checkPending, which always starts a
			// read because each block holds at least one request.
			if (context.ExecutionResult.IsSuccessful() == false) {
				goto finishBlock;
			}
			goto checkPending;
		readRequest:
			_parent.ReadDeviceParametersRequest(context.RequestIdentifier, handle, 0, new DeviceParameterDescription[]{new DeviceParameterDescription(DeviceParameterName, _commContext, 0)});
			context.Yield();
			if (context.WaitForResponse(3)) goto label1;
			context.BreakAfterYield = true;
		readResponse:
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
			DbC.AssertResponseType(this, context, typeof(DeviceModelCommunicationClientData.ReadDeviceParametersResponse));
			// The result is taken before the success check, so the parse-error log can show its
			// data.
			readReq = context.ExecutionResult.Result as DeviceModelCommunicationClientData.ReadDeviceParametersResponse;
			if (context.ExecutionResult.IsSuccessful() == false) {
				goto finishBlock;
			}
			
			c2Buf = ((readReq.DeviceParameters[0].Data as ByteArrayValue).Value as byte[]);
			Log.Debug(this, "Got gateway response, parsing: " + readReq.DeviceParameters[0].Data);
			
			// Counts the requests outstanding before this read, for the number logged after
			// parsing.
			reqCnt = modbusRequests.Count;
			try {
				entryOffset = 0;
				// The loop stops when fewer than 6 bytes remain at entryOffset, or when all requests
				// of the block are answered.
				while (c2Buf.Length > entryOffset + C2ReqPrefixLen && modbusRequests.Count > 0)
				{
					// Replies are matched only against the oldest unanswered request. An entry
					// whose reference differs is logged as stale and skipped without consuming a
					// request.
					modbusReq = modbusRequests[0] as ModbusRequest;
					reference = BitShifter.MakeDWord(c2Buf[entryOffset + 1], c2Buf[entryOffset + 2], c2Buf[entryOffset + 3], c2Buf[entryOffset + 4]);
					if (reference == modbusReq.Reference) {
						modbusRequests.RemoveAt(0);
						// Status comes from entry bytes 6 and 7; a zero high byte marks a normal
						// reply.
						status = BitShifter.MakeWord(c2Buf[entryOffset + C2ResPrefixLen], c2Buf[entryOffset + C2ResPrefixLen + 1]);
						if ((status & 0xff00) == 0) {
							// The payload is the entry's bytes from offset 8 up to its stated
							// length, prefixed with the request's real address. Example: an entry
							// of length 13 gives a 6-byte resData, holding the address plus entry
							// bytes 8 to 12.
							resData = new byte[1 + (c2Buf[entryOffset] - C2ResPrefixLen - 2)];
							resData[0] = modbusReq.ModbusAddress;	// pack new modbus address into response
							Array.Copy(c2Buf, entryOffset + C2ResPrefixLen + 2, resData, 1, c2Buf[entryOffset] - C2ResPrefixLen - 2);	// cut off length, ref, status and fn-code

							res = _modbusRtu.ResponseNoCrc(resData, modbusReq);
						} else {
							// meiType is reset for each entry, so only encapsulated-interface
							// requests carry a non-zero MEI type into the exception response.
							meiType = 0;
							if (modbusReq is MBReadEncapsulatedReq) meiType = (modbusReq as MBReadEncapsulatedReq).MeiType;
							mbusExcp = c2Buf[entryOffset + MbResErrCodeIndex];
							// The gateway's exception byte is OR'd with 0x21000000 to form the
							// code checked against FdsExceptionCode.
							mbusErrCde = mbusExcp | 0x21000000u;
							// List of exception codes from gateway is incomplete in official documentation
							DbC.Assert(this, Enum.IsDefined(typeof(FdsExceptionCode), (int)mbusErrCde), "Invalid exception code received from gateway: " + mbusExcp);
							res = new MBExceptionRes(modbusReq.ModbusAddress, modbusReq.Reference, status, mbusErrCde, meiType, modbusReq.FunctionCode);
							// An IllegalFunction reply marks the connection to be closed after
							// this whole call has replied.
							if (mbusErrCde == (uint)FdsExceptionCode.IllegalFunction) lockConnection = true;
						}
						if (Log.IsEnabledFor.Debug(this)) {
							Log.Debug(this, res.ToString());
						}
						responses.Add(new ModbusTransactionResponse(res));
					} else {
						Log.Warn(this, "Ignoring stale gateway response with reference: " + reference);
					}

					// The first byte of each entry is its total length, so adding it moves to the
					// next entry.
					entryOffset += c2Buf[entryOffset];
				}
			} catch (Exception e) {
				Log.Error(this, "Error while parsing gateway response telegram: " + readReq.DeviceParameters[0].Data, e);
				context.SetSequenceResult(new CoDIAException("Unable to parse gateway response", e));
				goto finishBlock;
			}

			Log.Debug(this, "Got gateway response with " + (reqCnt - modbusRequests.Count) + " packed responses inside");
		checkPending:
			// process unanswered requests
			if (modbusRequests.Count > 0) {
				goto readRequest;
			}
		// Reached after a read answers all requests, or directly on a failed write, read or parse.
		finishBlock:
			if (context.ExecutionResult.IsSuccessful() == false) {
				// overwrite captured transaction requests with error response
				foreach (ModbusRequest failedRequest in modbusRequests)
				{
					byte failedMeiType = 0;
					if (failedRequest is MBReadEncapsulatedReq) failedMeiType = (failedRequest as MBReadEncapsulatedReq).MeiType;

					// Each unanswered request gets an exception response with the fixed status
					// 0x102 and code 0x20000001, keeping its own address, reference, function code
					// and MEI type.
					ModbusResponse failedRes = new MBExceptionRes(failedRequest.ModbusAddress, failedRequest.Reference, (ushort)0x102, 0x20000001u, failedMeiType, failedRequest.FunctionCode);
					responses.Add(new ModbusTransactionResponse(failedRes));
				}
				// lastReason keeps the code of the latest failed block.
				lastReason = context.ExecutionResult.Result.ResponseCode;
			}
		nextBlock:
			if (i < transactions.Length) {
				goto packRequests;
			}
			// return response to configurator
			_client.ExecuteTransactionsResponse(requestId, lastReason, handle, responses.ToArray(typeof(TransactionResponseBase)) as TransactionResponseBase[]);
			// The mutex is released before the optional close, so another queued sequence may
			// start while the close is pending.
			_mutex.ReleaseMutex();
			// disconnect only after response has been sent - the transaction should finish with the success or error indication, depending on whether the transaction message has been received or not.
			if (lockConnection == false || _handle == null) {
				goto finished;
			}
			// The client is told of the abort using the stored handle, while the close goes to the
			// parent with the handle of this call.
			_client.ConnectionAbortedNotification(_handle, null);
			_parent.CloseConnectionRequest(context.RequestIdentifier, handle, null);
			context.Yield();
			if (context.WaitForResponse(4)) goto label1;
			context.BreakAfterYield = true;
		closeResponse:
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
			// The close reply is only type-checked; its result is not reported to the client.
			DbC.AssertResponseType(this, context, typeof(CommunicationManagementClientData.CloseConnectionResponse));
		finished:
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
			return;
		// Saves every local and the call arguments so the proxy can re-enter this method with the
		// same state. The push order must stay the exact reverse of the pops at the top.
		label1:
			context.PushObject(lockConnection);
			context.PushObject(responses);
			context.PushObject(lastReason);
			context.PushObject(i);
			context.PushObject(reqBuffer);
			context.PushObject(modbusRequests);
			context.PushObject(modbusRequest);
			context.PushObject(modbusAddress);
			context.PushObject(reqArr);
			context.PushObject(c2Req);
			context.PushObject(readReq);
			context.PushObject(c2Buf);
			context.PushObject(reqCnt);
			context.PushObject(entryOffset);
			context.PushObject(modbusReq);
			context.PushObject(reference);
			context.PushObject(status);
			context.PushObject(res);
			context.PushObject(resData);
			context.PushObject(meiType);
			context.PushObject(mbusExcp);
			context.PushObject(mbusErrCde);
			context.SequenceParameters[0] = requestId;
			context.SequenceParameters[1] = handle;
			context.SequenceParameters[2] = transactions;
		}
		
		/// <summary>
		/// Entry point the coroutine runtime calls on each entry. It unpacks arguments from
		/// SequenceParameters in the order passed to ExecuteSequence and stored at label1.
		/// </summary>
		[SequenceImplementationFound()]
		private void Sequence_ExecuteTransactionsRequest_Proxy_98BF65DA(SequenceContext context) {
			object[] p = context.SequenceParameters;
			Sequence_ExecuteTransactionsRequest_Impl_98BF65DA(context, (int)p[0], (ConnectionHandle)p[1], (TransactionRequestBase[])p[2]);
		}

				/// <summary>
				/// A null context is replaced by a fresh one without a domain, and a disposed
				/// context cannot be restarted.
				/// </summary>
				private void Sequence_ExecuteTransactionsRequest(SequenceContext context, int requestId, ConnectionHandle handle, TransactionRequestBase[] transactions)
		{
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_ExecuteTransactionsRequest_Proxy_98BF65DA);
			if (context == null) {
				context = new SequenceContext();
			}
			if (context.IsDisposed()) {
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}
			context.ContextInformation.SequenceFunction = sequenceFunction;
			CoRoutine.ExecuteSequence(context, new object[] {requestId, handle, transactions});
		}
		/// <summary>
		/// Locking and unlocking are not supported; calling either fails a contract check.
		/// </summary>
		void ITransactionManagementServer.UnlockConnectionRequest(int requestId, ConnectionHandle handle, string lockReference)
		{
			DbC.Fail(this, "Not supported");
		}

		void ITransactionManagementServer.LockConnectionRequest(int requestId, ConnectionHandle handle)
		{
			DbC.Fail(this, "Not supported");
		}
		#endregion
		
		#region ICommunicationManagementServer implementation
		/// <summary>
		/// parameters must be ModbusOpenRequestParameters, because the as-cast yields null for
		/// other types and the reply step reads their fields.
		/// </summary>
		void ICommunicationManagementServer.OpenConnectionRequest(int requestId, int clientReference, string connectionName, OpenRequestParameters parameters)
		{
			Sequence_OpenConnection(new SequenceContext(_sequenceDomain), requestId, clientReference, connectionName, parameters as Adm2.Services.Communication.FdsCommunicationService.Transactions.ModbusOpenRequestParameters);
		}

		/// <summary>
		/// Holds the mutex across the parent's open. The parent receives null parameters, and the
		/// client's reply echoes the port, address and connect type of the request.
		/// </summary>
		private void Sequence_OpenConnection_Impl_2F21A5A4(SequenceContext context, int requestId, int clientReference, string connectionName, Adm2.Services.Communication.FdsCommunicationService.Transactions.ModbusOpenRequestParameters reqPar)
		{
			CommunicationManagementClientData.OpenConnectionResponse openReq = null;
			if (context.ExecutionPosition < 0) {
				throw new ExecutionNotStartedException();
			}
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			// Only openReq is saved across suspension, and it is popped on any re-entry.
			if (context.ExecutionPosition != 0) {
				openReq = (CommunicationManagementClientData.OpenConnectionResponse)context.PopObject();
			}
			if (context.ExecutionPosition != 1) {
				if (context.ExecutionPosition == 2) {
					goto openResponse;
				}
				if (context.ExecutionPosition > 2) {
					throw new ExecutionFinishedException();
				}
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				if (_mutex.WaitOne(context.RequestIdentifier) == false) {
					goto label0;
				}
				context.Yield();
				if (context.WaitForResponse(1)) goto label1;
				context.BreakAfterYield = true;
			}
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
		label0:
			Log.Debug(this, "Open connection");
			_parent.OpenConnectionRequest(context.RequestIdentifier, clientReference, connectionName, null);
			context.Yield();
			if (context.WaitForResponse(2)) goto label1;
			context.BreakAfterYield = true;
		openResponse:
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
			DbC.AssertResponseType(this, context, typeof(CommunicationManagementClientData.OpenConnectionResponse));
			openReq = context.ExecutionResult.Result as CommunicationManagementClientData.OpenConnectionResponse;
			Log.Debug(this, "Open connection result: " + context.ExecutionResult.Result.ResponseCode);
			// The handle is stored whatever the response code, as long as a response object came
			// back.
			_handle = openReq.Handle;
			_client.OpenConnectionResponse(requestId, context.ExecutionResult.Result.ResponseCode, openReq.Handle, new ModbusOpenResponseParameters(reqPar.ComPortName, reqPar.ModbusAddress, reqPar.ConnectType, 0));
			_mutex.ReleaseMutex();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
			return;
		label1:
			context.PushObject(openReq);
			context.SequenceParameters[0] = requestId;
			context.SequenceParameters[1] = clientReference;
			context.SequenceParameters[2] = connectionName;
			context.SequenceParameters[3] = reqPar;
		}
		
		[SequenceImplementationFound()]
		private void Sequence_OpenConnection_Proxy_2F21A5A4(SequenceContext context) {
			object[] p = context.SequenceParameters;
			Sequence_OpenConnection_Impl_2F21A5A4(context, (int)p[0], (int)p[1], (string)p[2], (Adm2.Services.Communication.FdsCommunicationService.Transactions.ModbusOpenRequestParameters)p[3]);
		}

				private void Sequence_OpenConnection(SequenceContext context, int requestId, int clientReference, string connectionName, Adm2.Services.Communication.FdsCommunicationService.Transactions.ModbusOpenRequestParameters reqPar)
		{
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_OpenConnection_Proxy_2F21A5A4);
			if (context == null) {
				context = new SequenceContext();
			}
			if (context.IsDisposed()) {
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}
			context.ContextInformation.SequenceFunction = sequenceFunction;
			CoRoutine.ExecuteSequence(context, new object[] {requestId, clientReference, connectionName, reqPar});
		}
		
		
		/// <summary>
		/// parameters must be ModbusCloseRequestParameters, whose port and address are echoed in
		/// the reply.
		/// </summary>
		void ICommunicationManagementServer.CloseConnectionRequest(int requestId, ConnectionHandle handle, CloseRequestParameters parameters)
		{
			Sequence_CloseConnection(new SequenceContext(_sequenceDomain), requestId, handle, parameters as Adm2.Services.Communication.FdsCommunicationService.Transactions.ModbusCloseRequestParameters);
		}
		
		/// <summary>
		/// No locals need saving, so label1 stores only the arguments.
		/// </summary>
		private void Sequence_CloseConnection_Impl_DB2AA805(SequenceContext context, int requestId, ConnectionHandle handle, Adm2.Services.Communication.FdsCommunicationService.Transactions.ModbusCloseRequestParameters parameters)
		{
			if (context.ExecutionPosition < 0) {
				throw new ExecutionNotStartedException();
			}
			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
			if (context.ExecutionPosition != 1) {
				if (context.ExecutionPosition == 2) {
					goto closeResponse;
				}
				if (context.ExecutionPosition > 2) {
					throw new ExecutionFinishedException();
				}
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
				if (_mutex.WaitOne(context.RequestIdentifier) == false) {
					goto label0;
				}
				context.Yield();
				if (context.WaitForResponse(1)) goto label1;
				context.BreakAfterYield = true;
			}
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
		label0:
			Log.Debug(this, "Close connection");
			// odd and ugly, but this server performs communication to gateway device as the client and waits for a response.
			_handle = null;
			// Once _handle is cleared, an IllegalFunction in a later transaction no longer
			// triggers its own abort and close.
			_parent.CloseConnectionRequest(context.RequestIdentifier, handle, null);
			context.Yield();
			if (context.WaitForResponse(2)) goto label1;
			context.BreakAfterYield = true;
		closeResponse:
			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
			DbC.AssertResponseType(this, context, typeof(CommunicationManagementClientData.CloseConnectionResponse));
			Log.Debug(this, "Close connection result: " + context.ExecutionResult.Result.ResponseCode);
			// The reply carries the parent's response code and echoes port and address from the
			// request.
			_client.CloseConnectionResponse(requestId, context.ExecutionResult.Result.ResponseCode, new ModbusCloseResponseParameters(parameters.ComPortName, parameters.ModbusAddress, 0));
			_mutex.ReleaseMutex();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
			return;
		label1:
			context.SequenceParameters[0] = requestId;
			context.SequenceParameters[1] = handle;
			context.SequenceParameters[2] = parameters;
		}
		[SequenceImplementationFound()]
		private void Sequence_CloseConnection_Proxy_DB2AA805(SequenceContext context) {
			object[] p = context.SequenceParameters;
			Sequence_CloseConnection_Impl_DB2AA805(context, (int)p[0], (ConnectionHandle)p[1], (Adm2.Services.Communication.FdsCommunicationService.Transactions.ModbusCloseRequestParameters)p[2]);
		}

				private void Sequence_CloseConnection(SequenceContext context, int requestId, ConnectionHandle handle, Adm2.Services.Communication.FdsCommunicationService.Transactions.ModbusCloseRequestParameters parameters)
		{
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_CloseConnection_Proxy_DB2AA805);
			if (context == null) {
				context = new SequenceContext();
			}
			if (context.IsDisposed()) {
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}
			context.ContextInformation.SequenceFunction = sequenceFunction;
			CoRoutine.ExecuteSequence(context, new object[] {requestId, handle, parameters});
		}

		
		/// <summary>
		/// Aborting is not supported and fails a contract check.
		/// </summary>
		void ICommunicationManagementServer.AbortConnectionRequest(int requestId, ConnectionHandle handle, AbortRequestParameters parameters)
		{
			DbC.Fail(this, "Not supported");
		}
		#endregion
		#region Event methods
		/// <summary>
		/// Relays the parent-side abort to _client unchanged.
		/// </summary>
		void c_ConnectionAborted(ConnectionHandle handle, AbortResponseParameters parameters)
		{
			_client.ConnectionAbortedNotification(handle, parameters);
		}
		
		/// <summary>
		/// Relays lock-state changes to _client unchanged.
		/// </summary>
		void c_LockStateChanged(ConnectionHandle handle, bool newLockState)
		{
			_client.LockStateChangedNotification(handle, newLockState);
		}
		#endregion
	}
}
