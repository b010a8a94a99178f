/*
 * Handles two FDT topology requests as resumable sequences: a PFDCP network scan that turns every
 * answer into an entry of an identification document, and a pass that writes the address data of
 * each listed device into its child DTM's parameters. Each override packs its arguments into an
 * object array, binds a proxy delegate to the context and hands both to CoRoutine.ExecuteSequence.
 * The proxy unpacks SequenceParameters and calls the matching implementation. An implementation
 * runs until it sends a request to the topology service and yields. If WaitForResponse returns
 * true, it pushes every local onto the context and returns; the next call pops them in reverse and
 * jumps to the numbered resume point.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using PrireLin.Frameworks.FdtParametersAdapter.Fdt121Scanning;

using static BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService.TopologyManagementClientData;
using BrinoLin.Services.Extension.Fdt.Topology;

using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;

using PF.FT.Communication.Pfdcp;
using PF.FT.Net;
using PrireLin.Services.Extensions.Fdt.Helper;
using PnioComm.Shared;
using PrireLin.Services.ProtocolSpecific.Profinet;

namespace PnioComm.FdtAdapter
{
    /// <summary>
    /// Overrides the two sequence entry points of ScanningServerBase and uses the _client and
    /// _topologyManagement members it exposes to reply and to issue nested topology calls.
    /// </summary>
    public class ScanningServer : ScanningServerBase
    {
        /// <summary>
        /// The sequence domain is passed to the base unchanged.
        /// </summary>
        public ScanningServer(String sequenceDomain)
            : base(sequenceDomain)
        { }

		/// <summary>
		/// Validates the scan request, acknowledges it, scans, sends the result through
		/// OnScanResponseRequest and waits once (resume point 1) for that call's outcome. All
		/// locals are declared up front with default values so the Final block can save them and
		/// the resume block can restore them across the yield.
		/// </summary>
		private void Sequence_ScanRequestRequest_Impl_DB0C9D69 (SequenceContext context , int requestId , BrinoLin.Services.Extension.Fdt.Topology.DtmChannel dtmChannel , string invokeId , PrireLin.Services.Extensions.Fdt.Helper.FdtXmlDocument requestXml ) {
PrireLin.Services.Extensions.Fdt.Helper.FDTTopologyScanRequest.EScanMode scanMode = default;
		string value = default;
		List<PfdcpResponseFrame> answers = default;
		ProfinetScanIdentifications result = default;
		PfdcpResponseFrame answer = default;
		string tag = default , serial = default , productType = default , softwareRevision = default;
		IPAddress ip = default , netmask = default , gateway = default;
		MacAddress macAddr = default;
		ushort vendor = default , device = default;
		FdtDocumentValidator domDoc = default;
		Guid dtmIdent = default;
		IEnumerator <PfdcpResponseFrame> answerEnumerator = default;
		// A negative position means ExecuteSequence never started this sequence, so there is
		// nothing to run or resume.
		if ( context.ExecutionPosition < 0 ) 
			throw new ExecutionNotStartedException ( ) ;

		context.ExecutionState = SequenceContext.SequenceExecutionState.ExecutePositionFound ;
		// A nonzero position means this call resumes after a yield: the pops are the exact reverse
		// of the pushes at Final, so adding or reordering a local requires changing both lists
		// together, or a cast here fails.
		if ( context.ExecutionPosition != 0 ) {
			answerEnumerator = ( IEnumerator <PfdcpResponseFrame> ) context.PopObject () ;
			dtmIdent = ( Guid ) context.PopObject () ;
			domDoc = ( FdtDocumentValidator ) context.PopObject () ;
			vendor = ( ushort ) context.PopObject () ;
			device = ( ushort ) context.PopObject () ;
			macAddr = ( MacAddress ) context.PopObject () ;
			gateway = ( IPAddress ) context.PopObject () ;
			netmask = ( IPAddress ) context.PopObject () ;
			ip = ( IPAddress ) context.PopObject () ;
			softwareRevision = ( string ) context.PopObject () ;
			productType = ( string ) context.PopObject () ;
			serial = ( string ) context.PopObject () ;
			tag = ( string ) context.PopObject () ;
			answer = ( PfdcpResponseFrame ) context.PopObject () ;
			result = ( ProfinetScanIdentifications ) context.PopObject () ;
			answers = ( List <PfdcpResponseFrame> ) context.PopObject () ;
			value = ( string ) context.PopObject () ;
			scanMode = ( PrireLin.Services.Extensions.Fdt.Helper.FDTTopologyScanRequest.EScanMode ) context.PopObject () ;
		} /* if */
		// Position 1 is the only resume point; any larger value means the sequence already ran
		// past its last yield.
		if ( context.ExecutionPosition == 1 ) goto ExecutionPosition_1;
		{
		if ( context.ExecutionPosition > 1 ) 
			throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException ( ) ;

		if ( AutomaticBreakpoints.ProcessAtomaticBreak ( context) )
			Debugger.Break () ;
// If the scan mode cannot be parsed, the sequence skips the scan and replies with an error at
// InvalidRequest.
if ( !FDTTopologyScanRequest.ParseScanMode ( requestXml , out scanMode , out value ) ) goto InvalidRequest ;
		// The request is accepted only when the parsed value names the first bus category of the
		// channel; both sides are lowered, so an upper-case GUID in the request XML still matches
		// Guid.ToString output.
		dtmIdent = dtmChannel.BusCategories[0].Category ;
if ( value.ToLower () != dtmIdent.ToString ().ToLower () ) goto InvalidRequest ;
 
		// Success is acknowledged before scanning; the scan result itself travels later through
		// _topologyManagement, not through this reply.
		_client . ScanRequestResponse ( requestId , CoDIAException . Success ) ;

		Log.Debug ( this , "Scan for gateways via PFDCP" ) ;
;

		// An empty answer list skips the loop and still produces, validates and sends a result
		// document with no device entries.
		answers = PfdcpScan.Execute ( null , null, true) ;
;

		result = new ProfinetScanIdentifications ( "DFC98364-DAB8-493B-BB92-23B3F92FEBCD") ;
;
		// The enumerator is kept in a local so it belongs to the saved state, and the finally
		// disposes it even when reading a variable from a frame throws.
		answerEnumerator = answers.GetEnumerator();
		try {
		for (; answerEnumerator.MoveNext () ;) {
			answer = answerEnumerator.Current ;
;

		// Each value is read from the answer frame by name or by PFDCP key; all ten are gathered
		// before the single Append call below.
		tag = answer.Frame.GetVariable <PfdcpVarString> ( "Tag" ).Value ;
;

		serial = answer.Frame.GetVariable <PfdcpVarString> ( "Serial" ).Value ;
;

		productType = answer.Frame.GetVariable <PfdcpVarString> ( "ProductType" ).Value ;
;

		softwareRevision = answer.Frame.GetVariable <PfdcpVarString> ( "SoftwareRevision" ).Value ;
;

		ip = answer.Frame.GetVariable <PfdcpVarIPAddress> ( PfdcpKeys.IP.AddrActIpv4 ( ) ).Value ;
;

		netmask = answer.Frame.GetVariable <PfdcpVarIPAddress> ( PfdcpKeys.IP.NetmaskActIpv4 ( ) ).Value ;
;

		gateway = answer.Frame.GetVariable <PfdcpVarIPAddress> ( PfdcpKeys.IP.GatewayActIpv4 ( ) ).Value ;
;

		macAddr = answer.Frame.GetVariable <PfdcpVarMacAddress> ( PfdcpKeys.Ethernet.MacAddress ( ) ).Value ;
;

		// Manufacturer and device IDs arrive as unsigned integer variables and are cast to ushort
		// for Append_protocol_IM.
		vendor = ( ushort ) answer.Frame.GetVariable <PfdcpVarUnsignedInteger> ( PfdcpKeys.Pnio.ManufacturerId ( ) ).Value ;
;

		device = ( ushort ) answer.Frame.GetVariable <PfdcpVarUnsignedInteger> ( PfdcpKeys.Pnio.DeviceId ( ) ).Value ;
;

		Log.Debug ( this , "Found " + tag ) ;
;

		// Adds one entry per answer; the last three arguments are the same for every entry:
		// String.Empty, 0 and 0.
		result . Append_protocol_IM ( macAddr . MACAddressBytes , ip . DotNetIpAddress , netmask . DotNetIpAddress , gateway . DotNetIpAddress , tag , vendor , device , productType , serial , softwareRevision , String . Empty , 0 , 0 ) ;
;
		} /* for */ 
		} finally {
			answerEnumerator.Dispose () ;
		}

		Log . Debug ( this , "Scan result: " + result . ResultDocument ) ;
;

		// A failed validation only logs a warning; the unvalidated document is still sent below.
		domDoc = new FdtDocumentValidator ( result . ResultDocument ) ;
;

		if ( ! domDoc . ValidationResult ( ) . IsSuccess ( ) ) 
			Log . Warn(this, "Scan result failed to validate: " + result . ResultDocument ) ;
;

		// Sent with the context's RequestIdentifier rather than the incoming requestId, so the
		// response routed back resumes this sequence.
		_topologyManagement.OnScanResponseRequest ( context . RequestIdentifier , invokeId , result . ResultDocument ) ;
;

		// When WaitForResponse returns true the method saves its state at Final and returns; when
		// false it falls through to resume point 1 in the same call.
		context.Yield();
	}
		if ( context.WaitForResponse ( 1 ) ) 
		goto Final;

		context . BreakAfterYield = true ;
ExecutionPosition_1:;

		if ( AutomaticBreakpoints . ProcessAtomaticBreak ( context ) )
			Debugger . Break ( ) ;

		// A failed OnScanResponseRequest is only warned about, because the client already received
		// a success reply.
		DbC.WarnIfNotSuccess ( this , context , "OnScanResponseRequest" ) ;

		goto MainExit ;
		// Reached only on an unparsable scan mode or a category mismatch; nothing has been scanned
		// or sent to _topologyManagement at this point.
		InvalidRequest : ;

		_client.ScanRequestResponse(requestId, new CoDIAException ( "Unexpected/unsupported ScanRequest XML content"));
		
		// Both the normal and the invalid path finish here; Final is placed after the return so
		// that a yield leaves the state unfinished and resumable.
		MainExit : ;
		context.ExecutionState = SequenceContext.SequenceExecutionState.ExecutionFinished;
		return ; 
		Final : ;
		// Push order must stay the reverse of the pop order above.
		context.PushObject ( scanMode ) ;
		context.PushObject ( value ) ;
		context.PushObject ( answers ) ;
		context.PushObject ( result ) ;
		context.PushObject ( answer ) ;
		context.PushObject ( tag ) ;
		context.PushObject ( serial ) ;
		context.PushObject ( productType ) ;
		context.PushObject ( softwareRevision ) ;
		context.PushObject ( ip ) ;
		context.PushObject ( netmask ) ;
		context.PushObject ( gateway ) ;
		context.PushObject ( macAddr ) ;
		context.PushObject ( vendor ) ;
		context.PushObject ( device ) ;
		context.PushObject ( domDoc ) ;
		context.PushObject ( dtmIdent ) ;
		context.PushObject ( answerEnumerator ) ;
		// The original arguments are stored back so the proxy can pass them again when the
		// sequence resumes.
		context.SequenceParameters [ 0 ] = requestId ;
		context.SequenceParameters [ 1 ] = dtmChannel ;
		context.SequenceParameters [ 2 ] = invokeId ;
		context.SequenceParameters [ 3 ] = requestXml ;
	}
	/// <summary>
	/// Matches the SequenceFunction signature and casts SequenceParameters by index in the order
	/// the override built them: requestId, dtmChannel, invokeId, requestXml.
	/// </summary>
	[ SequenceImplementationFoundAttribute ]
	private void Sequence_ScanRequestRequest_Proxy_DB0C9D69 ( SequenceContext context ) {
		Object[] parameters = context.SequenceParameters ;
		this.Sequence_ScanRequestRequest_Impl_DB0C9D69 ( context , 
			(System.Int32) parameters [ 0 ] ,
			(BrinoLin.Services.Extension.Fdt.Topology.DtmChannel) parameters [ 1 ] ,
			(System.String) parameters [ 2 ] ,
			(PrireLin.Services.Extensions.Fdt.Helper.FdtXmlDocument) parameters [ 3 ] );
	}
	/// <summary>
	/// A null context starts a new sequence; a disposed one means an earlier run has finished and
	/// must not be reused.
	/// </summary>
	protected override void Sequence_ScanRequestRequest ( SequenceContext context , int requestId, BrinoLin.Services.Extension.Fdt.Topology.DtmChannel dtmChannel, string invokeId, PrireLin.Services.Extensions.Fdt.Helper.FdtXmlDocument requestXml ){
		SequenceFunction sequenceFunction = new SequenceFunction ( this . Sequence_ScanRequestRequest_Proxy_DB0C9D69 ) ;
		if ( context == null ) 
			context = new SequenceContext ( ) ;
		if ( context . IsDisposed ( ) ) 
			throw new System.ObjectDisposedException ( "SequenceContext" , "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again." ) ;

		context . ContextInformation . SequenceFunction = sequenceFunction ;
		Object[] parameters = new Object[] { requestId , dtmChannel , invokeId , requestXml } ;
		CoRoutine.ExecuteSequence ( context , parameters );
	}
		/// <summary>
		/// For each device it parses the first bus address, allocates its DTM instance, reads the
		/// FDT parameters, edits tag and network attributes, writes them back and releases the
		/// instance, yielding at resume points 1 to 4. A failure on one device is logged and the
		/// loop moves on; the client always gets success at the end.
		/// </summary>
		private void Sequence_SetChildrenAdressesRequest_Impl_2585DC80 (SequenceContext context , int requestId , BrinoLin.Services.Extension.Fdt.Topology.NestedCallHandle nestedCallHandle , BrinoLin.Services.Extension.Fdt.Topology.DtmChannel dtmChannel , PrireLin.Services.Extensions.Fdt.Helper.DtmDeviceList.Device[] devices ) {
PrireLin.Services.Extensions.Fdt.Helper.DtmDeviceList.Device device = default;
		string[] addrParams = default;
		string ip4 = default , netmask = default , gw = default , stationName = default , mac = default;
		AllocateDtmInstanceResponse allocateDtmInstanceResponse = default;
		GetDtmParametersResponse getDtmParametersResponse = default;
		FdtXmlDocument parametersNamespace = default;
		System.Xml.XmlElement deviceElement = default;
		string userStationName = default;
		System.Xml.XmlElement busParametersRoot = default , networkElement = default;
		PrireLin.Services.Extensions.Fdt.Helper.DtmDeviceList.Device[] deviceArray = default;
		Int32 i = default;
		Object[] parameters = default;
		char[] sep = default;
		char[] trimChars = default;
		Boolean validName = default;
		if ( context.ExecutionPosition < 0 ) 
			throw new ExecutionNotStartedException ( ) ;

		context.ExecutionState = SequenceContext.SequenceExecutionState.ExecutePositionFound ;
		// Reverse of the push order at Final; the loop index i and deviceArray are restored here
		// so a resumed call continues with the same device.
		if ( context.ExecutionPosition != 0 ) {
			validName = ( Boolean ) context.PopObject () ;
			trimChars = ( char[] ) context.PopObject () ;
			sep = ( char[] ) context.PopObject () ;
			parameters = ( Object[] ) context.PopObject () ;
			i = ( Int32 ) context.PopObject () ;
			deviceArray = ( PrireLin.Services.Extensions.Fdt.Helper.DtmDeviceList.Device[] ) context.PopObject () ;
			networkElement = ( System.Xml.XmlElement ) context.PopObject () ;
			busParametersRoot = ( System.Xml.XmlElement ) context.PopObject () ;
			userStationName = ( string ) context.PopObject () ;
			deviceElement = ( System.Xml.XmlElement ) context.PopObject () ;
			parametersNamespace = ( FdtXmlDocument ) context.PopObject () ;
			getDtmParametersResponse = ( GetDtmParametersResponse ) context.PopObject () ;
			allocateDtmInstanceResponse = ( AllocateDtmInstanceResponse ) context.PopObject () ;
			mac = ( string ) context.PopObject () ;
			stationName = ( string ) context.PopObject () ;
			gw = ( string ) context.PopObject () ;
			netmask = ( string ) context.PopObject () ;
			ip4 = ( string ) context.PopObject () ;
			addrParams = ( string[] ) context.PopObject () ;
			device = ( PrireLin.Services.Extensions.Fdt.Helper.DtmDeviceList.Device ) context.PopObject () ;
		} /* if */
		// Each yield in the loop body has its own position; jumping into the body works because
		// all loop state comes back from the pops above.
		if ( context.ExecutionPosition == 1 ) goto ExecutionPosition_1;
		if ( context.ExecutionPosition == 2 ) goto ExecutionPosition_2;
		if ( context.ExecutionPosition == 3 ) goto ExecutionPosition_3;
		if ( context.ExecutionPosition == 4 ) goto ExecutionPosition_4;

		if ( context.ExecutionPosition > 4 ) 
			throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException ( ) ;

		if ( AutomaticBreakpoints.ProcessAtomaticBreak ( context) )
			Debugger.Break () ;
 
		// The loop is built from labels so it can be entered from a resume point; LoopCondition
		// runs first, so an empty array sends no requests at all.
		deviceArray = devices ;
		i = 0 ;
		goto LoopCondition ;
		LoopStart : ;
		device = deviceArray[i] ;
;

		Log . Debug ( this , "Setting address info on DTM " + device.SystemTag + ": " + device.BusAddress) ;
;
			// Only BusAddress[0] is parsed, as semicolon-separated fields: station name, IPv4,
			// netmask, gateway, MAC. For "st;ip;nm;gw;aa-bb", stationName is "st" and mac becomes
			// "aa:bb" when written; fields past the fifth are ignored.
			string busAddress = device.BusAddress[0];
			sep = new char[]{';'};
		addrParams = busAddress.Split( sep );
		// Fewer than five fields skips the device before any topology request, so nothing is
		// allocated and nothing needs release.
		if ( addrParams . Length < 5) {

		Log.Warn(this, "Unable to parse address info " + device.BusAddress[0]);
		
		goto LoopContinue;
 		}
		
		ip4 = addrParams[1];
;

		netmask = addrParams[2];
;

		gw = addrParams[3];
;

		stationName = addrParams[0];
;

		mac = addrParams[4];
;

		// The DTM is looked up by the device's SystemTag; on failure the sequence jumps to
		// DtmNotFound, which logs and skips release because no instance exists.
		_topologyManagement . AllocateDtmInstanceRequest ( context . RequestIdentifier , nestedCallHandle , new DtmReference ( device . SystemTag ) ) ;
;

		context.Yield();
		if ( context.WaitForResponse ( 1 ) ) 
		goto Final;

		context . BreakAfterYield = true ;
ExecutionPosition_1:;

		if ( AutomaticBreakpoints . ProcessAtomaticBreak ( context ) )
			Debugger . Break ( ) ;
if ( ! context . ExecutionResult . IsSuccessful () ) goto DtmNotFound ;

		allocateDtmInstanceResponse = context . ExecutionResult . Result as AllocateDtmInstanceResponse; 
;

		// If reading parameters fails, the sequence jumps to ReleaseResource: editing and writing
		// are skipped, but the allocated instance is still released.
		_topologyManagement . GetDtmParametersRequest ( context . RequestIdentifier , nestedCallHandle , allocateDtmInstanceResponse.DtmInstance , "FDT" );

		context.Yield();
		if ( context.WaitForResponse ( 2 ) ) 
		goto Final;

		context . BreakAfterYield = true ;
ExecutionPosition_2:;

		if ( AutomaticBreakpoints . ProcessAtomaticBreak ( context ) )
			Debugger . Break ( ) ;
if ( ! context . ExecutionResult . IsSuccessful () ) goto ReleaseResource ;

		getDtmParametersResponse = context.ExecutionResult.Result as GetDtmParametersResponse;
		// Wraps the returned parameter text with the parameter schema namespace so the helper
		// lookups and the XPath below can resolve their prefixes.
		parametersNamespace = new FdtXmlDocument ( getDtmParametersResponse.FdtDtmParametersDocument, "x-schema:DTMParameterSchema.xml" );

		// NUL and space characters are trimmed only for the emptiness test; the untrimmed
		// stationName is what is converted and written.
		trimChars = new char[] { '\0', ' ' };
		if ( ! string.IsNullOrEmpty ( stationName . Trim ( trimChars ) ) ) { 
		deviceElement = DtmParameters.GetDtmDeviceElement( parametersNamespace );
 
		if ( deviceElement != null ) { 
		// If conversion to the user form fails, the raw protocol name is used as the tag.
		if ( ! ProfinetHelper.TryConvertNameOfStation_Protocol2User( stationName, out userStationName, true) ) { 
		userStationName = stationName ;
;
}
		Log.Debug(this,"Profinet: Set tag to " +  userStationName);
;

		deviceElement.SetAttribute ( "tag" , "x-schema:FDTDataTypesSchema.xml" , userStationName ) ;
;
 		}
		}

		// If the bus element or its Network node is missing, no network attributes are set, but
		// the document is still written back with any tag change.
		busParametersRoot = DtmParameters.GetUserDefinedBusElement ( parametersNamespace ) ;
;

		if ( busParametersRoot != null ) {
;

		networkElement = busParametersRoot.SelectSingleNode ( "pnio:DeviceList/pnio:Network" , parametersNamespace . NamespaceManager  ) as System.Xml.XmlElement ;
;

		if ( networkElement != null ) {
;

		Log . Debug ( this , "Profinet: Set IP to " + ip4 ) ;
;

		networkElement.SetAttribute ( "ipAddress" , ip4 ) ;
;

		networkElement.SetAttribute ( "ipSubnetMask" , netmask ) ;
;

		networkElement.SetAttribute ( "ipDefaultGateway" , gw ) ;
;

		// A name rejected by IsValidNameOfStation is replaced by one generated from the IP field.
		validName = false ;
		if ( ProfinetHelper.IsValidNameOfStation ( stationName , validName ) )
networkElement . SetAttribute ( "nameOfStation" , stationName ) ;
		else
			networkElement . SetAttribute ( "nameOfStation" , ProfinetHelper.GetGeneratedNameOfStation ( ip4 ) ) ;
		// Dashes in the MAC field become colons; a MAC that already uses colons is written
		// unchanged.
		networkElement.SetAttribute ( "macAddress" , mac.Replace( '-', ':' ) ) ;
;
 		}
}
		// The whole edited document is written back; a failure is only logged with its response
		// code, and release follows either way.
		_topologyManagement.SetDtmParametersRequest ( context . RequestIdentifier , nestedCallHandle , allocateDtmInstanceResponse.DtmInstance , parametersNamespace.OuterXml);

		context.Yield();
		if ( context.WaitForResponse ( 3 ) ) 
		goto Final;

		context . BreakAfterYield = true ;
ExecutionPosition_3:;

		if ( AutomaticBreakpoints . ProcessAtomaticBreak ( context ) )
			Debugger . Break ( ) ;
if ( !context . ExecutionResult . IsSuccessful() ) Log.Warn(this, "SetParamters call failed on DTM "+ device.SystemTag, context . ExecutionResult . ResponseCode);
// Reached by fall-through after a write and by the jump after a failed parameter read, so every
// allocated instance gets a release request.
ReleaseResource:;

		_topologyManagement . ReleaseDtmInstanceRequest ( context . RequestIdentifier , nestedCallHandle , allocateDtmInstanceResponse.DtmInstance );

		context.Yield();
		if ( context.WaitForResponse ( 4 ) ) 
		goto Final;

		context . BreakAfterYield = true ;
ExecutionPosition_4:;

		if ( AutomaticBreakpoints . ProcessAtomaticBreak ( context ) )
			Debugger . Break ( ) ;

		DbC.WarnIfNotSuccess ( this , context , "ReleaseDtmInstanceRequest" ) ;

		Log.Debug(this,"Setting address info on DTM "+ device.SystemTag+ " successful");;
 		goto LoopContinue ;
		
		// Reached only when allocation failed; control then falls into LoopContinue to move to the
		// next device.
		DtmNotFound : ;
		Log . Warn(this, "Unable to get DTM " + device.SystemTag) ;

		// Every device-level path, including skipped ones, passes through here, so each iteration
		// advances i exactly once.
		LoopContinue : ;
		i ++ ;
		LoopCondition : ;
		if ( i < deviceArray . Length ) goto LoopStart ;

		// The reply is always success and lists the devices as received, even if some were skipped
		// or failed.
		_client.SetChildrenAdressesResponse(requestId, CoDIAException.Success, PrireLin.Services.Extensions.Fdt.Helper.DtmDeviceList.Create(devices));
		context.ExecutionState = SequenceContext.SequenceExecutionState.ExecutionFinished;
		return ; 
		Final : ;
		// Mirrors the pops at the top in reverse; i and deviceArray must be saved so the loop can
		// resume mid-array.
		context.PushObject ( device ) ;
		context.PushObject ( addrParams ) ;
		context.PushObject ( ip4 ) ;
		context.PushObject ( netmask ) ;
		context.PushObject ( gw ) ;
		context.PushObject ( stationName ) ;
		context.PushObject ( mac ) ;
		context.PushObject ( allocateDtmInstanceResponse ) ;
		context.PushObject ( getDtmParametersResponse ) ;
		context.PushObject ( parametersNamespace ) ;
		context.PushObject ( deviceElement ) ;
		context.PushObject ( userStationName ) ;
		context.PushObject ( busParametersRoot ) ;
		context.PushObject ( networkElement ) ;
		context.PushObject ( deviceArray ) ;
		context.PushObject ( i ) ;
		context.PushObject ( parameters ) ;
		context.PushObject ( sep ) ;
		context.PushObject ( trimChars ) ;
		context.PushObject ( validName ) ;
		context.SequenceParameters [ 0 ] = requestId ;
		context.SequenceParameters [ 1 ] = nestedCallHandle ;
		context.SequenceParameters [ 2 ] = dtmChannel ;
		context.SequenceParameters [ 3 ] = devices ;
	}
	/// <summary>
	/// Casts SequenceParameters in the order the override stored them: requestId, nestedCallHandle,
	/// dtmChannel, devices.
	/// </summary>
	[ SequenceImplementationFoundAttribute ]
	private void Sequence_SetChildrenAdressesRequest_Proxy_2585DC80 ( SequenceContext context ) {
		Object[] parameters = context.SequenceParameters ;
		this.Sequence_SetChildrenAdressesRequest_Impl_2585DC80 ( context , 
			(System.Int32) parameters [ 0 ] ,
			(BrinoLin.Services.Extension.Fdt.Topology.NestedCallHandle) parameters [ 1 ] ,
			(BrinoLin.Services.Extension.Fdt.Topology.DtmChannel) parameters [ 2 ] ,
			(PrireLin.Services.Extensions.Fdt.Helper.DtmDeviceList.Device[]) parameters [ 3 ] );
	}
	/// <summary>
	/// Same start rules as the scan override: a null context starts a new run, and a disposed
	/// context throws instead of restarting.
	/// </summary>
	protected override void Sequence_SetChildrenAdressesRequest ( SequenceContext context , int requestId, BrinoLin.Services.Extension.Fdt.Topology.NestedCallHandle nestedCallHandle, BrinoLin.Services.Extension.Fdt.Topology.DtmChannel dtmChannel, PrireLin.Services.Extensions.Fdt.Helper.DtmDeviceList.Device[] devices ){
		SequenceFunction sequenceFunction = new SequenceFunction ( this . Sequence_SetChildrenAdressesRequest_Proxy_2585DC80 ) ;
		if ( context == null ) 
			context = new SequenceContext ( ) ;
		if ( context . IsDisposed ( ) ) 
			throw new System.ObjectDisposedException ( "SequenceContext" , "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again." ) ;

		context . ContextInformation . SequenceFunction = sequenceFunction ;
		Object[] parameters = new Object[] { requestId , nestedCallHandle , dtmChannel , devices } ;
		CoRoutine.ExecuteSequence ( context , parameters );
	}
    }
}
