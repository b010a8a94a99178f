/*
 * Provides the scanning service for a dynamic port. The port hands out clients for its two
 * required services and, when the scanning server interface is asked for, returns one shared
 * server object that a derived class supplies. During service initialization the port passes the
 * topology management and progress servers into that server object, then answers the request. The
 * server checks incoming scan and device-list XML against FDT schemas. It forwards valid requests
 * to overridable sequence methods, each run with a new SequenceContext for the configured domain.
 * Invalid input or a thrown exception is answered through the client with an error.
 */
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Extension.Fdt.Topology;
using PrireLin.Services.Extension.Fdt.Topology.Fdt121ScanningService;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;
using BrinoLin.Services.Application.UserInteraction.ProgressInformationService;
using BrinoLin.Services.Implementation;
using BrinoLin.Services.Implementation.Clients.Application.UserInteraction.ProgressInformationService;
using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService;
using BrinoLin.Infrastructure.Exceptions;
using PrireLin.Services.Extensions.Fdt.Helper;
using PrireLin.Frameworks.FdtParametersAdapter.Fdt121Scanning;
using BrinoLin.Infrastructure.AsynchronousExecution;

namespace PrireLin.Frameworks.FdtParametersAdapter.Fdt121Scanning
{
	/// <summary>
	/// Derived ports must assign _scanningServer before services are initialized or requested,
	/// because both InitializeServicesRequest and GetService dereference it without a null check.
	/// </summary>
	[RequiredService("TopologyManagement", typeof(ITopologyManagementServer))]
	[ProvidedService(typeof(IFdt121ScanningServer), typeof(IFdt121ScanningClient))]
	[RequiredService("Progress", typeof(IProgressInformationServer))]
	public abstract class ScanningPortBase : DynamicPortBase
	{
		/// <summary>
		/// The alias of the topology management port
		/// </summary>
		protected const string TopologyManagementPortAlias = "TopologyManagement";
		/// <summary>
		/// The alias of the progress information port
		/// </summary>
		public const string ProgressPortAlias = "Progress";

		/// <summary>
		/// The reference to the server port
		/// </summary>
		protected ScanningServerBase _scanningServer;

		/// <summary>
		/// Creates an instance of the FDT scanning port base
		/// </summary>
		protected ScanningPortBase()
			: base(false)
		{
		}

		/// <summary>
		/// Gets called when all services are requested
		/// </summary>
		/// <param name="requiredServices">The required services</param>
		protected override void InitializeServicesRequest(RequiredServices requiredServices)
		{
			PortConnectClient.PortDeactivateRequest += PortConnectClient_PortDeactivateRequest;

			// The as cast leaves the server's topology reference null if the returned service is
			// not an ITopologyManagementServer.
			_scanningServer.SetTopologyManagement(
				requiredServices.GetService(TopologyManagementPortAlias, typeof(ITopologyManagementServer)) as ITopologyManagementServer);

			// Unlike the topology lookup, this call passes a third argument of true; the result
			// goes through the same as cast, so a null reference may be stored.
			_scanningServer.SetProgress(
				requiredServices.GetService(ProgressPortAlias, typeof(IProgressInformationServer), true) as IProgressInformationServer);

			// Called last so the scanning server already holds both service references when
			// initialization is answered.
			InitializeServicesResponse();
		}

		private void PortConnectClient_PortDeactivateRequest(int requestId)
		{
			DeactivateWhenNoRunningCoRoutines(requestId);
		}

		/// <summary>
		/// As requested by the required service
		/// </summary>
		public override IAbstractClient GetServiceClient(string portAliasName, System.Type requestedService)
		{
			// Each alias is matched together with its interface type; a matching name with another
			// type falls through to the base implementation.
			if ((portAliasName == TopologyManagementPortAlias) &&
				(requestedService == typeof(ITopologyManagementServer)))
				return new TopologyManagementClient();

			if ((portAliasName == ProgressPortAlias) &&
				(requestedService == typeof(IProgressInformationServer)))
				return new ProgressInformationClient();

			return base.GetServiceClient(portAliasName, requestedService);
		}

		/// <summary>
		/// As requested by the provided service
		/// </summary>
		public override IAbstractServer GetService(System.Type serviceName, IAbstractClient client)
		{
			// Every request for the scanning interface returns the same server instance and
			// rebinds its client, so the most recently bound client receives all later responses;
			// a client that is not an IFdt121ScanningClient is stored as null.
			if (serviceName == typeof(IFdt121ScanningServer))
			{
				_scanningServer.SetClient(client as IFdt121ScanningClient);

				return _scanningServer;
			}

			return base.GetService(serviceName, client);
		}
	}

	/// <summary>
	/// The basic functionality of an <see cref="IFdt121ScanningServer"/> implementation
	/// </summary>
	public abstract class ScanningServerBase : ServiceBase, IFdt121ScanningServer
	{
		/// <summary>
		/// The sequence domain
		/// </summary>
		protected readonly string _sequenceDomain;
		/// <summary>
		/// The reference to the client
		/// </summary>
		protected IFdt121ScanningClient _client;
		/// <summary>
		/// The reference to the topology management port
		/// </summary>
		protected ITopologyManagementServer _topologyManagement;
		/// <summary>
		/// The reference to the progress information port
		/// </summary>
		protected IProgressInformationServer _progress;

		/// <summary>
		/// Creates an instance of the IFdt121ScanningServer service
		/// </summary>
		protected ScanningServerBase(string sequenceDomain)
		{
			// The domain is stored once and given to a new SequenceContext at every request entry.
			_sequenceDomain = sequenceDomain;
		}

		/// <summary>
		/// Initializes the server
		/// </summary>
		public void SetTopologyManagement(ITopologyManagementServer server)
		{
			_topologyManagement = server;
		}

		/// <summary>
		/// Initializes the server
		/// </summary>
		public void SetProgress(IProgressInformationServer server)
		{
			_progress = server;
		}

		/// <summary>
		/// Initializes the server
		/// </summary>
		public void SetClient(IFdt121ScanningClient client)
		{
			_client = client;
		}

		/// <summary>
		/// Executes a scan request on the topology
		/// </summary>
		public void ScanRequestRequest(int requestId, DtmChannel dtmChannel, string invokeId, string requestXml)
		{
			// A schema failure and any exception, including one thrown from the sequence method,
			// both fall through to the warning and error response below.
			try
			{
				// The second argument names the schema that Valid is checked against before the
				// request is forwarded.
				FdtXmlDocument doc = new FdtXmlDocument(requestXml, "x-schema:FDTTopologyScanRequestSchema.xml");
				if (doc.Valid)
				{
					Sequence_ScanRequestRequest(new SequenceContext(_sequenceDomain), requestId, dtmChannel, invokeId, doc);

					// Returning here skips the error response, so answering the client is left to
					// the sequence method.
					return;
				}
			}
			catch (System.Exception exception)
			{
				// After an exception the validation warning below is logged as well, so this
				// failure produces two log entries.
				Log.Warn(this, "Exception in ScanRequestRequest", exception);
			}

			Log.Warn(this, "ScanRequest XML does not validate: " + requestXml);
			_client.ScanRequestResponse(requestId, new CoDIAException("ScanRequest XML does not validate"));
		}

		/// <summary>
		/// Derived servers must implement the scan; the document arrives already validated against
		/// the scan request schema.
		/// </summary>
		protected abstract void Sequence_ScanRequestRequest(SequenceContext context, int requestId, DtmChannel dtmChannel, string invokeId, FdtXmlDocument requestXml);

		public void CancelActionRequest(int requestId, DtmChannel dtmChannel, string invokeId)
		{
			Sequence_CancelActionRequest(new SequenceContext(_sequenceDomain), requestId, dtmChannel, invokeId);
		}

		/// <summary>
		/// The default rejects cancellation with a not implemented error; an override replaces
		/// this.
		/// </summary>
		[SequenceEntry()]
		protected virtual void Sequence_CancelActionRequest(SequenceContext context, int requestId, DtmChannel dtmChannel, string invokeId)
		{
			_client.CancelActionResponse(requestId, new CoDIAException("not implemented"));
		}

		public void SetChildrenAdressesRequest(int requestId, NestedCallHandle nestedCallHandle, DtmChannel dtmChannel, string dtmDeviceList)
		{
			try
			{
				// The device list must both validate against its schema and parse into a device
				// array before the sequence runs; if either step fails, the error path is taken.
				FdtXmlDocument doc = new FdtXmlDocument(dtmDeviceList, "x-schema:DTMDeviceListSchema.xml");
				PrireLin.Services.Extensions.Fdt.Helper.DtmDeviceList.Device[] devices;
				if (doc.Valid && PrireLin.Services.Extensions.Fdt.Helper.DtmDeviceList.Parse(doc, out devices))
				{
					Sequence_SetChildrenAdressesRequest(new SequenceContext(_sequenceDomain), requestId, nestedCallHandle, dtmChannel, devices);

					return;
				}
			}
			catch (System.Exception exception)
			{
				Log.Warn(this, "Exception in SetChildrenAdressesRequest", exception);
			}

			Log.Warn(this, "SetChildrenAdressesRequest dtmDeviceList does not validate: " + dtmDeviceList);
			// The failure response passes an empty string as its third argument.
			_client.SetChildrenAdressesResponse(requestId, new CoDIAException("SetChildrenAdresses XML does not validate"), string.Empty);
		}

		[SequenceEntry()]
		protected virtual void Sequence_SetChildrenAdressesRequest(SequenceContext context, int requestId, NestedCallHandle nestedCallHandle, DtmChannel dtmChannel, PrireLin.Services.Extensions.Fdt.Helper.DtmDeviceList.Device[] devices)
		{
			// The default rejects the request and ignores the parsed devices.
			_client.SetChildrenAdressesResponse(requestId, new CoDIAException("not implemented"), string.Empty);
		}
	}
}
