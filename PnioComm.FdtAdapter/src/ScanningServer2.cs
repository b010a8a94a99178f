/*
 * Scans for Profinet devices and writes scanned addressing back into child DTMs. The scan first
 * runs an EPM scan from every local IPv4 address in parallel and merges the answering device
 * addresses without duplicates. It then identifies each device on its own pool thread and appends
 * each identified device to one shared result document under a lock. The scan request is
 * acknowledged before the scan starts, and the finished document is handed to topology management
 * afterwards. Setting child addresses walks each device through allocate, get-parameters,
 * set-parameters and release calls, each awaited with Yield and WaitForResponse.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using PrireLin.Services.Extensions.Fdt.Helper;
using PrireLin.Services.Extension.Fdt.Topology;
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using PF.FT.Communication.Pfdcp;
using PrireLin.Frameworks.FdtParametersAdapter.Fdt121Scanning;
using PrireLin.Services.ProtocolSpecific.Profinet;
using System.Threading;
using System.Xml;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using PrireLin.Services.Extension.Fdt.Topology.Fdt121ScanningService;
using BrinoLin.Infrastructure.DesignByContract;

using System.Net.Sockets;
using System.Net;
using System.Net.NetworkInformation;
using static BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService.TopologyManagementClientData;
using BrinoLin.Services.Extension.Fdt.Topology;
using static BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine;

namespace PnioComm.FdtAdapter
{
	public class ScanningServer2
		: ScanningServerBase
	{
		public ScanningServer2(string sequenceDomain)
			: base(sequenceDomain)
		{
		}

		/// <summary>
		/// Runs on pool threads, so every append locks scan. The EPM lookup supplies role,
		/// interface port, slot and subslot; if it fails the device is left out of the result. Two
		/// implicit reads follow: the first gives tag and MAC, the second decides between a full
		/// I&amp;M entry and a DCP-only entry.
		/// </summary>
		private void IdentifyDevice(ProfinetScanIdentifications scan, System.Net.IPAddress ip)
		{
			Log.Debug(typeof(ProfinetSupport), "Trying to identify device " + ip);

			string tag = string.Empty;
			// If the first read returns no ProfinetReadResponse, tag stays empty and mac stays six
			// zero bytes, and the device is still recorded with them.
			byte[] mac = new byte[6];
			string vendorId = string.Empty;
			string deviceId = string.Empty;
			ushort deviceType;
			char versionPrefix;
			Version version;
			ushort deviceRole, interfacePortNumber, slotNumber, subslotNumber;

			if (!ProfinetSupportV2.EpmLookup(ip, out deviceRole, out interfacePortNumber, out slotNumber, out subslotNumber))
			{
				Log.Warn(this, "Unable to perform EPM lookup on " + ip);
				return;
			}

			var connectionData = new ProfinetSupportV2.ConnectionData(deviceRole, interfacePortNumber, slotNumber,
				ip, subslotNumber, 1, 1);
			// The data of this read is parsed as PdInterfaceDataReal; a failed read or parse is
			// only logged and identification goes on.
			var readRequest = new ProfinetReadRequest(0, true, 0, 0, 0x8000, 0x8080, 1300);
			var resp = ProfinetSupportV2.ImplicitRead(connectionData, readRequest);
			if (resp is ProfinetReadResponse)
			{
				if (!ProfinetSupportV2.ParsePdInterfaceDataReal(((ProfinetReadResponse)resp).Data, out tag, out mac))
					Log.Warn(this, "Unable to parse PdInterfaceDataReal from " + ip + ", no tag / mac available");
			}
			else
				Log.Warn(this, "Unable to read PdInterfaceDataReal from " + ip + ", no tag / mac available: " + resp);
			// The second read reuses the same connection data; when it fails or its data can't be
			// parsed as I&M0, the device is added as a DCP entry without vendor, device or version
			// data.
			readRequest = new ProfinetReadRequest(0, true, 0, 0, 0x0001, 0xAFB0, 500);
			resp = ProfinetSupportV2.ImplicitRead(connectionData, readRequest);
			if (resp is ProfinetReadResponse)
			{
				// On success ParseIm0 replaces the role, slot and subslot found by the EPM lookup
				// with the values from I&M0.
				if (!ProfinetSupportV2.ParseIm0(((ProfinetReadResponse)resp).Data, out deviceRole,
						out vendorId, out deviceId, out deviceType,
						out versionPrefix, out version, out slotNumber, out subslotNumber))
				{
					// No IM0, only DCP + EPM = No I&M
					Log.Warn(this, "Unable to parse I&M0 from " + ip + ", falling back to DCP scan result");
					lock (scan)
						scan.Append_protocol_DCP(mac, ip, null, null, tag, deviceRole, interfacePortNumber);
					return;
				}
			}
			else
			{
				Log.Warn(this, "Unable to read I&M0 from " + ip + ", falling back to DCP scan result: " + resp);
				lock (scan)
					scan.Append_protocol_DCP(mac, ip, null, null, tag, deviceRole, interfacePortNumber);
				return;
			}

			// A tag with any control, whitespace or symbol character is dropped; for example
			// "plc-1.line" passes because '-' and '.' are punctuation, while "plc 1" or "a+b"
			// becomes empty.
			bool tagIsPrintable = true;
			foreach (var x in tag)
				if (char.IsControl(x) || char.IsWhiteSpace(x) || char.IsSymbol(x))
					tagIsPrintable = false;
			if (!tagIsPrintable) {
				Log.Warn(this, "Tag of " + ip + " contains non-prinable/invalid characters");
				tag = string.Empty;
			}
			// The version text is the prefix character followed by Version.ToString(), so 'V' with
			// 1.2.3 gives "V1.2.3"; the device type is written as a decimal string.
			lock (scan)
				scan.Append_protocol_IM(mac, ip, null, null, tag,
					deviceRole, interfacePortNumber,
					vendorId, deviceId,
					versionPrefix.ToString() + version,
					deviceType.ToString(), slotNumber, subslotNumber);
		}


		/// <summary>
		/// Starts the scan body below (in the processed form) as a sequence; the topology service may answer
		/// its scan response before the body's Yield.
		/// </summary>
		protected override void Sequence_ScanRequestRequest(SequenceContext context, int requestId,
			BrinoLin.Services.Extension.Fdt.Topology.DtmChannel dtmChannel, string invokeId,
			PrireLin.Services.Extensions.Fdt.Helper.FdtXmlDocument requestXml)
		{
			// The proxy becomes the sequence function, and ExecuteSequence carries the four
			// arguments in SequenceParameters; their order here must match the indices the proxy
			// reads.
			context.ContextInformation.SequenceFunction = Sequence_ScanRequestRequest_Proxy;
			CoRoutine.ExecuteSequence(context, requestId, dtmChannel, invokeId, requestXml);
		}

		[SequenceImplementationFound]
		[SynchronousExecutionAllowed]
		private void Sequence_ScanRequestRequest_Proxy(SequenceContext context)
		{
			// Unpacks the parameters as requestId, channel, invokeId and request XML, in the order
			// Sequence_ScanRequestRequest passed them.
			object[] p = context.SequenceParameters;
			Sequence_ScanRequestRequest_Impl(context, (int)p[0], (BrinoLin.Services.Extension.Fdt.Topology.DtmChannel)p[1], (string)p[2], (PrireLin.Services.Extensions.Fdt.Helper.FdtXmlDocument)p[3]);
		}

		private void Sequence_ScanRequestRequest_Impl(SequenceContext context,
			int requestId,
			BrinoLin.Services.Extension.Fdt.Topology.DtmChannel dtmChannel,
			string invokeId,
			PrireLin.Services.Extensions.Fdt.Helper.FdtXmlDocument requestXml)
		{
			#region Plumbing

			// A negative position means the sequence was never started.
			if (context.ExecutionPosition < 0)
				throw new ExecutionNotStartedException();

			context.ExecutionState = SequenceContext.SequenceExecutionState.EXECUTING_SEQUENCE;

			#endregion
			// The whole body runs only at position zero or below; any later position falls through
			// to marking the sequence finished.
			if (context.ExecutionPosition <= 0)
			{
				if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
					Debugger.Break();

				FDTTopologyScanRequest.EScanMode scanMode;
				string busTypeName;
				if (!FDTTopologyScanRequest.ParseScanMode(requestXml, out scanMode, out busTypeName))
				{
					_client.ScanRequestResponse(requestId, new CoDIAException("Unexpected/unsupported ScanRequest XML content"));
					goto SEQUENCE_END_LABEL;
				}

				// The bus type named in the request must equal the channel's first bus category,
				// compared case-insensitively; otherwise the request is rejected with an error
				// response.
				if (busTypeName.ToLower() != dtmChannel.BusCategories[0].Category.ToString().ToLower())
				{
					_client.ScanRequestResponse(requestId, new CoDIAException("Unexpected/unsupported ScanRequest XML content"));
					goto SEQUENCE_END_LABEL;
				}

				// Synchronous
				_client.ScanRequestResponse(requestId, CoDIAException.Success);

				// The result is created in the final state, since the complete scan has finished
				// before the document is sent.
				var scan = new ProfinetScanIdentifications("DFC98364-DAB8-493B-BB92-23B3F92FEBCD", ScanIdentifications.EResultState.final);

				#region EPM device scan
				Log.Debug(this, "Scan for gateways via EPM");
				var result = new List<System.Net.IPAddress>();
				// size counts queued work items and done counts finished ones; with no IPv4
				// address size stays 0 and the wait ends at once, with three addresses it ends
				// when done reaches 3.
				var size = 0;
				var done = 0;
				// First part - send a broadcast via each interface to get the available gateways
				foreach (var ni in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
					foreach (var ipInformation in ni.GetIPProperties().UnicastAddresses)
						if (ipInformation.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
						{
							size++;
							// Each work item gets its own IPAddress instance built from the
							// address bytes.
							var ip_copy = new System.Net.IPAddress(ipInformation.Address.GetAddressBytes());
							ThreadPool.QueueUserWorkItem((callBack) =>
							{
								var found = ProfinetSupportV2.EpmScanInterface(ip_copy);
								// Several interfaces may reach the same device, so addresses are
								// merged under the lock and added only once, and each device is
								// identified once.
								lock (result)
									foreach (var adr in found)
										if (!result.Contains(adr))
											result.Add(adr);
								// Interlocked because several pool threads finish concurrently and
								// the waiting loop compares done with size.
								Interlocked.Increment(ref done);
							});
						}
				// Wait until all devices responded
				while (done != size)
					Thread.Sleep(100);

				// Second part - send a EPM Lookup to all found devices
				size = 0;
				done = 0;
				// Every first-phase worker has finished by now, so result is no longer written
				// while it is enumerated.
				foreach (var ip in result)
				{
					size++;
					var ip_copy = new System.Net.IPAddress(ip.GetAddressBytes());
					ThreadPool.QueueUserWorkItem((callBack) =>
					{
						IdentifyDevice(scan, ip_copy);
						Interlocked.Increment(ref done);
					});
				}
				// Wait until all devices responded
				while (done != size)
					Thread.Sleep(100);
				#endregion
				Log.Debug(this, "Scan result: " + scan.ResultDocument);

				// Test for validity of the topology document
				var validator = new FdtDocumentValidator(scan.ResultDocument, null);
				// A document that fails validation is only logged; it is still passed to topology
				// management.
				if(!validator.ValidationResult().IsSuccess())
					Log.Warn(this, "Scan result failed to validate: " + scan.ResultDocument);

				_topologyManagement.OnScanResponseRequest(context.RequestIdentifier, invokeId, scan.ResultDocument);

				// The scan response is awaited as step 1; a failed answer only produces a warning.
				context.Yield();
				if (!context.WaitForResponse(1))
					context.BreakAfterYield = true;
				if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
					Debugger.Break();
				DbC.WarnIfNotSuccess(this, context, "OnScanResponseRequest");
			}
		SEQUENCE_END_LABEL:

			context.ExecutionState = SequenceContext.SequenceExecutionState.FINISHED_SEQUENCE;
		}


		/// <summary>
		/// For each device the bus address is parsed, a DTM instance is allocated, its FDT
		/// parameters are read, the tag, IP, station name and MAC are written into them, and the
		/// instance is released; the four topology calls are awaited as steps 1 to 4. Failures for
		/// one device are logged and the loop moves on, and the final response reports success
		/// either way.
		/// </summary>
		protected override void Sequence_SetChildrenAdressesRequest(SequenceContext context,
			int requestId,
			BrinoLin.Services.Extension.Fdt.Topology.NestedCallHandle nestedCallHandle,
			BrinoLin.Services.Extension.Fdt.Topology.DtmChannel dtmChannel,
			PrireLin.Services.Extensions.Fdt.Helper.DtmDeviceList.Device[] devices)
		{
			#region Plumbing
			if (context.ExecutionPosition < 0)
				throw new ExecutionNotStartedException();

			context.ExecutionState = SequenceContext.SequenceExecutionState.EXECUTING_SEQUENCE;
			#endregion

			if (context.ExecutionPosition <= 0)
			{
				if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
					Debugger.Break();
				for(var i=0; i<devices.Length; i++)
				{ 
					var device = devices[i];

					Log.Debug(this, "Setting address info on DTM " + device.SystemTag + ": " + device.BusAddress[0]);

					// The first bus address is split on ';' and needs at least five fields: field
					// 0 is the tag, 1 the IP and 4 the MAC, while fields 2 and 3 are ignored;
					// "a;b;c;d;e" gives tag a, IP b and MAC e.
					var addressFields = device.BusAddress[0].Split(new char[] { ';' });
					if (addressFields.Length < 5)
					{
						Log.Warn(this, "Unable to parse address info " + device.BusAddress[0]);
						continue;
					}
					var tag = addressFields[0];
					var ip = addressFields[1];
					var mac = addressFields[4];
					_topologyManagement.AllocateDtmInstanceRequest(
						context.RequestIdentifier,
						nestedCallHandle,
						new DtmReference(device.SystemTag));
					context.Yield();
					if (!context.WaitForResponse(1))
						context.BreakAfterYield = true;
				if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
					Debugger.Break();
					// Allocation failed, so there is no instance to release and the device is
					// skipped.
					if (!context.ExecutionResult.IsSuccessful())
					{
						Log.Warn(this, "Unable to get DTM " + device.SystemTag);
						continue;
					}

					DbC.AssertResponseType(this, context, typeof(AllocateDtmInstanceResponse));
					var dtmInfo = context.ExecutionResult.Result as AllocateDtmInstanceResponse;
					_topologyManagement.GetDtmParametersRequest(
						context.RequestIdentifier,
						nestedCallHandle,
						dtmInfo.DtmInstance,
						"FDT");
					context.Yield();
					if (!context.WaitForResponse(2))
						context.BreakAfterYield = true;
				if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
					Debugger.Break();
					// Jumping to DONE still releases the instance that was allocated.
					if (!context.ExecutionResult.IsSuccessful())
					{
						goto DONE;
					}

					// Set the Protocol specific data to match the scan info
					DbC.AssertResponseType(this, context, typeof(GetDtmParametersResponse));
					var response = context.ExecutionResult.Result as GetDtmParametersResponse;
					var doc = new FdtXmlDocument(response.FdtDtmParametersDocument, "x-schema:DTMParameterSchema.xml");
					// Only a tag that is not empty after trimming NUL and space characters is
					// written to the device element.
					if (tag.Trim(new char[] { '\0', ' ' }).Length > 0)
					{
						// We have to set the nameOfStation directly at the device, not at the interface
						var root = DtmParameters.GetDtmDeviceElement(doc);
						if (root != null)
						{
							string apply;
							// The tag is converted from protocol to user form; if conversion fails
							// the raw tag is used.
							if (!ProfinetHelper.TryConvertNameOfStation_Protocol2User(tag, out apply, true))
								apply = tag;
							Log.Debug(this, "Profinet: Set tag to " + apply);
							root.SetAttribute("tag", "x-schema:FDTDataTypesSchema.xml", apply);
						}
					}
					var el = DtmParameters.GetUserDefinedBusElement(doc);
					if (el != null)
					{
						// Without a pnio Network element nothing is changed here, but the document
						// is still written back.
						var network = el.SelectSingleNode("pnio:DeviceList/pnio:Network", doc.NamespaceManager) as XmlElement;
						if (network != null)
						{
							Log.Debug(this, "Profinet: Set IP to " + ip);
							network.SetAttribute("ipAddress", ip);
							bool isStrict = false;
							// The station name is the tag if it passes the non-strict check,
							// otherwise one generated from the IP.
							if (ProfinetHelper.IsValidNameOfStation(tag, isStrict))
								network.SetAttribute("nameOfStation", tag);
							else
								network.SetAttribute("nameOfStation", ProfinetHelper.GetGeneratedNameOfStation(ip));
							// MAC separators change from dashes to colons, so "00-1B-2C" becomes
							// "00:1B:2C".
							network.SetAttribute("macAddress", mac.Replace('-', ':'));
						}
					}

					_topologyManagement.SetDtmParametersRequest(
						context.RequestIdentifier,
						nestedCallHandle,
						dtmInfo.DtmInstance,
						doc.OuterXml);
					context.Yield();
					if (!context.WaitForResponse(3))
						context.BreakAfterYield = true;
				if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
					Debugger.Break();
					// Silently fail
					if (!context.ExecutionResult.IsSuccessful())
						Log.Warn(this, "SetParamters call failed on DTM " + device.SystemTag, context.ExecutionResult.ResponseCode);

				// Reached both after the parameters were set and by the jump after a failed read;
				// a failed set call is only logged.
				DONE:
					_topologyManagement.ReleaseDtmInstanceRequest(
						context.RequestIdentifier,
						nestedCallHandle,
						dtmInfo.DtmInstance);
					context.Yield();
					if (!context.WaitForResponse(4))
						context.BreakAfterYield = true;
				if (AutomaticBreakpoints.ProcessAtomaticBreak(context))
					Debugger.Break();
					DbC.WarnIfNotSuccess(this, context, "ReleaseDtmInstanceRequest");

				Log.Debug(this, "Setting address info on DTM " + device.SystemTag + " successful");
				}
				// Success is sent with a list built from all input devices, whatever happened to
				// each one; with no devices the loop is skipped and an empty list is returned.
				_client.SetChildrenAdressesResponse(requestId, CoDIAException.Success, DtmDeviceList.Create(devices));
			}

			context.ExecutionState = SequenceContext.SequenceExecutionState.FINISHED_SEQUENCE;
		}
	}
}
