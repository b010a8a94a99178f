/*
 * Scans one channel for field devices as a resumable sequence: the channel scan first asks
 * PAScanningSupport to list the devices on the channel. For each listed device it then either
 * reads cached I&M data through Sequence_ReadCachedIamData or falls back to a per-device scan,
 * collecting one ScanResultBase per device. Each public Sequence_ method stores its proxy in the
 * SequenceContext and passes its arguments to CoRoutine.ExecuteSequence. The proxy unpacks
 * SequenceParameters and calls the matching Impl method. An Impl method that must wait for a
 * response pushes its locals onto the context and returns, then pops them in reverse order when
 * re-entered at a numbered ExecutionPosition.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Application.Communication;
using PrireLin.DataTypes;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.ProtocolSpecific.Profinet;
using CommunicationErrorException = PrireLin.Frameworks.Communication.Profinet.PAScanningSupport.CommunicationErrorException;
using InvalidDataException = PrireLin.Frameworks.Communication.Profinet.PAScanningSupport.InvalidDataException;
using NoConnectionException = PrireLin.Frameworks.Communication.Profinet.PAScanningSupport.NoConnectionException;
using ScanResultBase = PrireLin.Frameworks.Communication.Profinet.PAScanningSupport.ScanResultBase;
using ScanResultIam = PrireLin.Frameworks.Communication.Profinet.PAScanningSupport.ScanResultIam;
using ScanResultPa = PrireLin.Frameworks.Communication.Profinet.PAScanningSupport.ScanResultPa;
using ReadDeviceParametersResponse = PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.DeviceModelCommunicationClientData.ReadDeviceParametersResponse;
using GetConnectionStateResponse = PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.DeviceModelCommunicationClientData.GetConnectionStateResponse;

namespace Calveto.Dortador.Shared
{
	using System;
	using BrinoLin.Services.Application.Communication.TransactionManagementService;

	/// <summary>
	/// Declares no fields; all per-run state lives in the SequenceContext handed to each sequence.
	/// </summary>
	public class ScanHelper
    {
		/// <summary>
		/// Exception class for canceled scan operations
		/// </summary>
		public class CanceledException : CoDIAException
		{
			/// <summary>
			/// Set as the channel scan's result when cancelCheckback returns true; the scan then
			/// stops without producing a result list.
			/// </summary>
			public CanceledException() {}
		}

        /// <summary>
		/// Exception thrown if a read transactions with the specified parameter (DeviceIdentData)
		/// are not accepted because they are not supported by the device
		/// </summary>
		public class IndexNotSupportedException : CommunicationErrorException
		{
			/// <exclude/>
			public IndexNotSupportedException(Exception innerException) : base(innerException) {}
		}

	    /// <summary>
	    /// Polled once per device, before progress is reported and before any request for that
	    /// device is sent; returning true ends the scan.
	    /// </summary>
	    public delegate bool CancelCheckFunc();

    	/// <summary>
    	/// Tries to read the cached I&M data (DeviceIdentData).
    	/// </summary>
    	/// <param name="pnioComm">Profinet Device Model Communication Service</param>
    	/// <param name="pnioHandle">PROFINET connection handle</param>
    	/// <param name="device">Scanned device</param>
    	public void Sequence_ReadCachedIamData(SequenceContext context, IDeviceModelCommunicationServer pnioComm, ConnectionHandle pnioHandle, ScanResultBase device)
		{
			// A null context starts a fresh run, so a caller can pass null instead of building
			// one.
			if (context==null)
				context = new SequenceContext();
			// A disposed context belongs to a finished run and cannot be reused.
			if (context.IsDisposed())
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			// The proxy is what CoRoutine calls to enter or re-enter the sequence; the arguments
			// passed on the next line end up in SequenceParameters in that same order.
			context.ContextInformation.SequenceFunction=  Sequence_ReadCachedIamData_Proxy_9696E3A7;
			CoRoutine.ExecuteSequence(context, pnioComm, pnioHandle, device);
		}

		[SequenceImplementationFound]
		private void Sequence_ReadCachedIamData_Proxy_9696E3A7 (SequenceContext context)
		{
			// Index 0 to 2 must match both the argument order given to ExecuteSequence and the
			// order written back to SequenceParameters before suspending.
			object[] parameters = context.SequenceParameters;
			Sequence_ReadCachedIamData_Impl_9696E3A7( context,	(IDeviceModelCommunicationServer)parameters[0],	(ConnectionHandle)parameters[1],	(ScanResultBase)parameters[2]);
		}

		/// <summary>
		/// Runs as a state machine keyed by ExecutionPosition. Position 0 sends the DeviceIdentData
		/// read. Position 1 evaluates that response. Position 2 evaluates the connection-state
		/// response that follows a failed read. Each request either completes at once and is
		/// handled in the same call, or suspends the method until the response arrives.
		/// </summary>
		void Sequence_ReadCachedIamData_Impl_9696E3A7	// Private Sequence Implementation
		(
			SequenceContext context, IDeviceModelCommunicationServer pnioComm, ConnectionHandle pnioHandle, ScanResultBase device

		)
		{
			// Every local is declared up front with a default because it must survive a
			// suspension: all of them are pushed before returning and popped on re-entry.
			IDictionary parameterContext = null;
			ReadDeviceParametersResponse readDeviceIdentDataResponse = null;
			ByteArrayValue deviceIdentData = null;
			DataTypes.DeviceIdentData deviceIdentDataParsed = default(DataTypes.DeviceIdentData);
			string deviceIdentDataError = null;
			ScanResultBase scanResultDevice = null;
			ScanResultIam deviceWithCachedIam = null;
			ProfinetCommunicationException profinetCommEx = null;
			CoDIAException destinationEx = null;
			GetConnectionStateResponse connectionState = null;
			DeviceParameterDescription[] readParameters = null;
			ushort hwRev = 0;
			object[] resultParameters = null;

			// A negative position means the sequence was never started through ExecuteSequence.
			int entryPosition = context.ExecutionPosition;
			if (entryPosition < 0)
				throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Active;

			// Restore the storage of a suspended execution
			if (entryPosition != 0)
			{
				// Pops run in exact reverse of the pushes in the suspend block below; a local
				// added to one list must be added to the other in mirrored order.
				resultParameters = (object[])context.PopObject();
				hwRev = (ushort)context.PopObject();
				readParameters = (DeviceParameterDescription[])context.PopObject();
				connectionState = (GetConnectionStateResponse)context.PopObject();
				destinationEx = (CoDIAException)context.PopObject();
				profinetCommEx = (ProfinetCommunicationException)context.PopObject();
				deviceWithCachedIam = (ScanResultIam)context.PopObject();
				scanResultDevice = (ScanResultBase)context.PopObject();
				deviceIdentDataError = (string)context.PopObject();
				deviceIdentDataParsed = (DataTypes.DeviceIdentData)context.PopObject();
				deviceIdentData = (ByteArrayValue)context.PopObject();
				readDeviceIdentDataResponse = (ReadDeviceParametersResponse)context.PopObject();
				parameterContext = (IDictionary)context.PopObject();
			}

			// Only positions 0, 1 and 2 have resume points.
			if (entryPosition > 2)
				throw new ExecutionFinishedException();

			bool suspended = false;
			// Resuming at position 2 skips the parameter-read handling and goes straight to
			// evaluating the connection state.
			bool checkConnectionState = entryPosition == 2;

			if (entryPosition == 0)
			{
				// Each step first lets the diagnostic breakpoint hook stop in the debugger; this
				// does not change the flow.
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak (context))
					System.Diagnostics.Debugger.Break();

				parameterContext = new PrireLin.DataTypes.ContextDictionary();
				parameterContext.Add("MayFail", true);
				parameterContext.Add("Area", "FAP");
				// The slot is the channel plus one, for example channel 0 reads from slot 1.
				parameterContext.Add("ProfinetSlot", (ushort) ((device.Channel+1)));
				// The index is offset by the device address, for example address 5 gives 0x2205.
				parameterContext.Add("ProfinetIndex", (ushort) ((0x2200+device.Address)));

				// Only one parameter is requested, so a successful response carries it at
				// DeviceParameters[0].
				readParameters = new DeviceParameterDescription[] {new DeviceParameterDescription("DeviceIdentData", parameterContext, 0)};
				pnioComm.ReadDeviceParametersRequest
				(
					context.RequestIdentifier,
					pnioHandle,
					0,
					readParameters
				);

				context.Yield();

				// True means the response is still pending: the method saves its state and is
				// later re-entered at position 1. False means the response is already available
				// and is evaluated below in this same call.
				if (context.WaitForResponse(1))
				{
					suspended = true;
				}
				else
				{
					context.BreakAfterYield = true;
				}
			}

			// Reached after a synchronous response at position 0 or on re-entry at position 1, but
			// never when resuming for the connection state.
			if (!suspended && entryPosition != 2)
			{
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak (context))
					System.Diagnostics.Debugger.Break();

				readDeviceIdentDataResponse = context.GetResult<ReadDeviceParametersResponse>();

				// A failed or empty response goes to the error branch further down.
				if (readDeviceIdentDataResponse.IsSuccessful()
					&& readDeviceIdentDataResponse.DeviceParameters.Length > 0)
				{
					// The as-cast yields null for any other value type, which is reported below as
					// invalid data.
					deviceIdentData = readDeviceIdentDataResponse.DeviceParameters[0].Data as ByteArrayValue;

					if (deviceIdentData != null)
					{
						if (DataTypes.DeviceIdentData.TryParse(deviceIdentData.Value, out deviceIdentDataError, out deviceIdentDataParsed))
						{
							// I&M0 support decides between a filled ScanResultIam and a bare
							// ScanResultPa; both keep the scanned device's channel, address and
							// ident.
							if (deviceIdentDataParsed.Iam0.IsSupported)
							{
								deviceWithCachedIam = new ScanResultIam(device.Channel, device.Address, device.Ident);
								deviceWithCachedIam.ManufacturerId = deviceIdentDataParsed.Iam0.ManufacturerId;
								deviceWithCachedIam.DeviceIdOrOrderId = deviceIdentDataParsed.Iam0.OrderId;

								deviceWithCachedIam.SerialNumber = deviceIdentDataParsed.Iam0.SerialNumber;

								// The PA revision string is used only when I&M0 asks for it and PA
								// I&M0 is supported. Otherwise the numeric I&M0 revision is
								// formatted with the invariant culture, for example 3 becomes "3".
								if (deviceIdentDataParsed.Iam0.UsePaImHardwareRevision && deviceIdentDataParsed.PaIam0.IsSupported)
								{
									deviceWithCachedIam.HardwareRevision = deviceIdentDataParsed.PaIam0.HardwareRevision;
								}
								else
								{
									hwRev = deviceIdentDataParsed.Iam0.HardwareRevision;
									deviceWithCachedIam.HardwareRevision = hwRev.ToString(System.Globalization.CultureInfo.InvariantCulture);
								}

								// Same selection as for the hardware revision, without the numeric
								// formatting.
								if (deviceIdentDataParsed.Iam0.UsePaImSoftwareRevision && deviceIdentDataParsed.PaIam0.IsSupported)
								{
									deviceWithCachedIam.SoftwareRevision = deviceIdentDataParsed.PaIam0.SoftwareRevision;
								}
								else
								{
									deviceWithCachedIam.SoftwareRevision = deviceIdentDataParsed.Iam0.SoftwareRevision;
								}
								deviceWithCachedIam.RevisionCounter = deviceIdentDataParsed.Iam0.RevisionCounter;
								deviceWithCachedIam.ProfileId = deviceIdentDataParsed.Iam0.ProfileId;
								deviceWithCachedIam.ProfileSpecificType = deviceIdentDataParsed.Iam0.ProfileSpecificType;
								deviceWithCachedIam.ImVersion = deviceIdentDataParsed.Iam0.ImVersion;
								deviceWithCachedIam.ImSupported = deviceIdentDataParsed.Iam0.ImSupported;

								// Without I&M1 support the tag is left unset.
								if (deviceIdentDataParsed.Iam1.IsSupported)
								{
									deviceWithCachedIam.Tag = deviceIdentDataParsed.Iam1.TagFunction;
								}

								scanResultDevice = deviceWithCachedIam;
							}
							else
							{
								scanResultDevice = new ScanResultPa(device.Channel, device.Address, device.Ident);
							}

							// The result is a one-element array; the channel scan asserts exactly
							// one element and reads index 0.
							resultParameters = new object[] { scanResultDevice };
							context.SetSequenceResult(CoDIAException.Success, resultParameters);
						}
						else
						{
							Log.Warn(this, "Failed to parse DeviceIdentData: " + deviceIdentDataError ?? ": " + deviceIdentData);
							// Parse failures and non-byte-array data are both reported as
							// InvalidDataException.
							context.SetSequenceResult(new InvalidDataException());
						}
					}
					else
					{
						Log.Warn(this, "Transaction response was not ByteArrayValue: " + context.ExecutionResult.ToObject());
						context.SetSequenceResult(new InvalidDataException());
					}
				}
				else
				{
					// Error code 176 is mapped to IndexNotSupportedException. The channel scan
					// uses that exception to stop reading cached data for this and all remaining
					// devices.
					profinetCommEx = (context.ExecutionResult.ResponseCode as ProfinetCommunicationException);

					if (profinetCommEx != null && profinetCommEx.ErrorCode == 176u)
					{
						context.SetSequenceResult(new IndexNotSupportedException(profinetCommEx));
					}
					else
					{
						// Any other failure is kept as is, and the connection state is queried to
						// decide how to report it.
						destinationEx = context.ExecutionResult.ResponseCode;

						pnioComm.GetConnectionStateRequest	(context.RequestIdentifier, pnioHandle);

						context.Yield();

						// A pending response suspends the method until it is re-entered at
						// position 2.
						if (context.WaitForResponse(2))
						{
							suspended = true;
						}
						else
						{
							context.BreakAfterYield = true;
							// An immediate answer is evaluated right away in the block below.
							checkConnectionState = true;
						}
					}
				}
			}

			if (checkConnectionState)
			{
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak (context))
					System.Diagnostics.Debugger.Break();

				connectionState = context.GetResult<GetConnectionStateResponse>();

				// A lost connection wraps the original error in NoConnectionException, which ends
				// the channel scan. Otherwise the original error is passed on unchanged.
				if (connectionState.State == EGetConnectionState.NotConnected)
				{
					context.SetSequenceResult(new NoConnectionException(destinationEx));
				}
				else
				{
					context.SetSequenceResult(destinationEx);
				}
			}

			// The arguments are written back to SequenceParameters so the proxy can cast them
			// again on re-entry. The method returns without marking itself Finished so that it can
			// be resumed.
			if (suspended)
			{
				// Save the storage until the response arrives
				context.PushObject(parameterContext);
				context.PushObject(readDeviceIdentDataResponse);
				context.PushObject(deviceIdentData);
				context.PushObject(deviceIdentDataParsed);
				context.PushObject(deviceIdentDataError);
				context.PushObject(scanResultDevice);
				context.PushObject(deviceWithCachedIam);
				context.PushObject(profinetCommEx);
				context.PushObject(destinationEx);
				context.PushObject(connectionState);
				context.PushObject(readParameters);
				context.PushObject(hwRev);
				context.PushObject(resultParameters);
				context.SequenceParameters[0] = pnioComm;
				context.SequenceParameters[1] = pnioHandle;
				context.SequenceParameters[2] = device;
				return;
			}

			// Every path that does not suspend ends here, with the result already set by one of
			// the branches above.
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished; 
		}

    	/// <summary>
    	/// Scans the Obtanor channel for field devices
    	/// </summary>
    	/// <param name="pnioComm">Profinet Device Model Communication Service</param>
    	/// <param name="obtanorComm">Obtanor Device Model Communication Service</param>
    	/// <param name="pnioHandle">PROFINET connection handle</param>
    	/// <param name="channel">Channel to scan</param>
    	/// <param name="progressCallback">Callback for user interface feedback</param>
    	/// <param name="cancelCheckback">Callback for user to cancel operation</param>
    	public void Sequence_ScanObtanorChannel(SequenceContext context, IDeviceModelCommunicationServer pnioComm, ITransactionManagementServer obtanorComm, ConnectionHandle pnioHandle, uint channel, [Optional]Action<uint> progressCallback, [Optional]CancelCheckFunc cancelCheckback)
		{
			// As in the cached I&M read, a null context starts a new run and a disposed one is
			// rejected.
			if (context==null)
				context = new SequenceContext();
			if (context.IsDisposed())
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			context.ContextInformation.SequenceFunction=  Sequence_ScanObtanorChannel_Proxy_3CD3E416;
			// The six arguments land in SequenceParameters at indexes 0 to 5, the order the proxy
			// casts them in.
			CoRoutine.ExecuteSequence(context, pnioComm, obtanorComm, pnioHandle, channel, progressCallback, cancelCheckback);
		}

		[SequenceImplementationFound]
		private void Sequence_ScanObtanorChannel_Proxy_3CD3E416 (SequenceContext context)
		{
			object[] parameters = context.SequenceParameters;
			// The optional callbacks may arrive as null here; the loop checks both before calling
			// them.
			Sequence_ScanObtanorChannel_Impl_3CD3E416( context,	(IDeviceModelCommunicationServer)parameters[0],	(BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementServer)parameters[1],	(ConnectionHandle)parameters[2],	(uint)parameters[3],	(Action<uint>)parameters[4],	(CancelCheckFunc)parameters[5]);
		}

		/// <summary>
		/// Positions: 0 starts the channel listing, 1 evaluates the listing, 2 resumes after a
		/// cached I&amp;M read for the current device, and 3 resumes after a per-device scan.
		/// </summary>
		void Sequence_ScanObtanorChannel_Impl_3CD3E416	// Private Sequence Implementation
		(
			SequenceContext context, IDeviceModelCommunicationServer pnioComm, ITransactionManagementServer obtanorComm, ConnectionHandle pnioHandle, uint channel, Action<uint> progressCallback = null, CancelCheckFunc cancelCheckback = null

		)
		{
			// As above, all locals are declared up front because they are pushed on suspension and
			// popped on resume.
			PrireLin.Frameworks.Communication.Profinet.PAScanningSupport scanSupport = null;
			List<ScanResultBase> scanResult = null;
			bool readCachedIamData = false;
			List<ScanResultBase> foundDevices = null;
			double progressDeviceListInMs = 0;
			double progressDeviceNInMs = 0;
			IEnumerator<ScanResultBase> foundDevicesEnumerator = null;
			bool canceled = false;
			object[] resultParameters = null;

			int entryPosition = context.ExecutionPosition;
			if (entryPosition < 0)
				throw new ExecutionNotStartedException();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Active;

			// Restore the storage of a suspended execution
			if (entryPosition != 0)
			{
				// Reverse of the push order in the suspend block at the end.
				resultParameters = (object[])context.PopObject();
				canceled = (bool)context.PopObject();
				foundDevicesEnumerator = (IEnumerator<ScanResultBase>)context.PopObject();
				progressDeviceNInMs = (double)context.PopObject();
				progressDeviceListInMs = (double)context.PopObject();
				foundDevices = (List<ScanResultBase>)context.PopObject();
				readCachedIamData = (bool)context.PopObject();
				scanResult = (List<ScanResultBase>)context.PopObject();
				scanSupport = (PrireLin.Frameworks.Communication.Profinet.PAScanningSupport)context.PopObject();
			}

			if (entryPosition > 3)
				throw new ExecutionFinishedException();

			bool suspended = false;
			// Resuming at position 2 or 3 re-enters the device loop directly.
			bool scanDevices = entryPosition >= 2;
			bool scanFinished = false;
			// Only the first loop iteration after a resume uses this value; it is then reset to 0.
			int resumePosition = entryPosition;

			if (entryPosition == 0)
			{
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak (context))
					System.Diagnostics.Debugger.Break();

				scanSupport = new PrireLin.Frameworks.Communication.Profinet.PAScanningSupport();
				scanResult = new List<ScanResultBase>();
				// Cached I&M reads are tried first and stay enabled until a device reports that
				// the index is not supported.
				readCachedIamData = true;

				// The child context keeps the listing's own state apart from this sequence's
				// state.
				scanSupport.Sequence_ScanFap(context.NewChild(), pnioComm, pnioHandle, ((channel+1)), channel);

				context.Yield();

				if (context.WaitForResponse(1))
				{
					suspended = true;
				}
				else
				{
					context.BreakAfterYield = true;
				}
			}

			// Runs after a synchronous listing or on re-entry at position 1.
			if (!suspended && entryPosition <= 1)
			{
				if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak (context))
					System.Diagnostics.Debugger.Break();

				if (context.ExecutionResult.IsSuccessful())
				{
					DbC.Assert(this, ((Array)context.ExecutionResult.ResponseParameters).Length == 1, "Expected exactly one object as successful result of Sequence_ScanFap!");
					foundDevices = ((Array)context.ExecutionResult.ResponseParameters).GetValue(0) as List<ScanResultBase>;

					// An empty list skips the loop and leaves scanFinished false, so no result
					// list is set.
					if (foundDevices.Count > 0)
					{
						// The step is the percent per device, for example 4 devices give 25 and
						// callbacks of 25, 50, 75 and 100.
						progressDeviceListInMs = 100.0/foundDevices.Count;
						progressDeviceNInMs = 0;
						foundDevicesEnumerator = foundDevices.GetEnumerator();
						scanDevices = true;
					}
				}
			}

			while (scanDevices)
			{
				// These flags say which child result is waiting to be evaluated for the current
				// device after a resume.
				bool readPending = resumePosition == 2;
				bool scanPending = resumePosition == 3;
				resumePosition = 0;

				if (!readPending && !scanPending)
				{
					// The end of the list finishes the scan normally.
					if (!foundDevicesEnumerator.MoveNext())
					{
						scanFinished = true;
						break;
					}

					if (cancelCheckback != null)
					{
						canceled = cancelCheckback();
						if (canceled)
						{
							context.SetSequenceResult(new CanceledException());
							break;
						}
					}
					if (progressCallback != null)
					{
						progressDeviceNInMs += progressDeviceListInMs;
						// The running total is floored before conversion, so fractional steps
						// never round a device's progress upward.
						progressCallback(Convert.ToUInt32(Math.Floor(progressDeviceNInMs)));
					}
					if (readCachedIamData)
					{
						Sequence_ReadCachedIamData(context.NewChild(), pnioComm, pnioHandle, foundDevicesEnumerator.Current);

						context.Yield();

						// Breaking out of the loop reaches the suspend block, and re-entry at
						// position 2 evaluates the read for the same device.
						if (context.WaitForResponse(2))
						{
							suspended = true;
							break;
						}
						context.BreakAfterYield = true;
						readPending = true;
					}
				}

				if (readPending)
				{
					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak (context))
						System.Diagnostics.Debugger.Break();

					if (context.ExecutionResult.IsSuccessful())
					{
						DbC.Assert(this, ((Array)context.ExecutionResult.ResponseParameters).Length == 1, "Expected exactly one object as successful result of Sequence_ReadCachedIamData!");
						// The cached result replaces the listed device entry in the results.
						scanResult.Add(((Array)context.ExecutionResult.ResponseParameters).GetValue(0) as ScanResultBase);
					}
					else if (context.ExecutionResult.ResponseCode is IndexNotSupportedException)
					{
						// Because the flag is checked right below, the current device also gets a
						// per-device scan, and so does every later device.
						readCachedIamData = false;
					}
				}

				// A read that failed for another reason leaves the flag set, so no per-device scan
				// is tried for that device.
				if (!scanPending && !readCachedIamData)
				{
					scanSupport.Sequence_ScanDevice(context.NewChild(), pnioComm, obtanorComm, pnioHandle, DortadorConst.Fdt.ChannelNo2ChannelIdent(channel), foundDevicesEnumerator.Current);

					context.Yield();

					// Re-entry at position 3 evaluates the scan of the same device.
					if (context.WaitForResponse(3))
					{
						suspended = true;
						break;
					}
					context.BreakAfterYield = true;
					scanPending = true;
				}

				if (scanPending)
				{
					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak (context))
						System.Diagnostics.Debugger.Break();

					if (context.ExecutionResult.IsSuccessful())
					{
						DbC.Assert(this, ((Array)context.ExecutionResult.ResponseParameters).Length == 1, "Expected exactly one object as successful result of Sequence_ScanDevice!");
						scanResult.Add(((Array)context.ExecutionResult.ResponseParameters).GetValue(0) as ScanResultBase);
					}
				}

				// The last child's result is checked here, so when the read or the per-device scan
				// failed, the device as listed by the channel scan is kept instead.
				if (!(context.ExecutionResult.IsSuccessful()))
				{
					scanResult.Add(foundDevicesEnumerator.Current);
				}

				// A lost connection ends the loop but still counts as finished, so the partial
				// list is returned as a success.
				if (context.ExecutionResult.ResponseCode is NoConnectionException)
				{
					scanFinished = true;
					break;
				}
			}

			if (suspended)
			{
				// Save the storage until the response arrives
				context.PushObject(scanSupport);
				context.PushObject(scanResult);
				context.PushObject(readCachedIamData);
				context.PushObject(foundDevices);
				context.PushObject(progressDeviceListInMs);
				context.PushObject(progressDeviceNInMs);
				// Saving the enumerator lets a resume continue with the same Current device.
				context.PushObject(foundDevicesEnumerator);
				context.PushObject(canceled);
				context.PushObject(resultParameters);
				context.SequenceParameters[0] = pnioComm;
				context.SequenceParameters[1] = obtanorComm;
				context.SequenceParameters[2] = pnioHandle;
				context.SequenceParameters[3] = channel;
				context.SequenceParameters[4] = progressCallback;
				context.SequenceParameters[5] = cancelCheckback;
				return;
			}

			// This flag is set only at the end of the list or on a lost connection; cancellation
			// leaves the CanceledException result in place.
			if (scanFinished)
			{
				resultParameters = new object[] { scanResult };
				context.SetSequenceResult(CoDIAException.Success, resultParameters);
			}

			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished; 
		}
	}
}
