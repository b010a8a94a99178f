/*
 * Base class for a device-model communication server. It turns parameter read and write requests
 * into protocol-specific device transactions, and turns their responses back into values that are
 * reported to each request. Configuration is read from XML, using the datatype and converter type
 * names registered in the constructor, and every transaction in it is handed to the subclass for
 * preparation. Requests pass through GetRead/WriteTransactions and the subclass's
 * TransactionEntries2DeviceTransactions, with per-entry context dictionaries supplying priority,
 * refresh type, area and may-fail flags. Responses go through the subclass's
 * ProcessTransactionResponse, and a conversion exception leads to one AbortOnConversionError call
 * per batch. The instance may be initialized only once, and SetTransactionServer should be called
 * before any passthrough server is added.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using PrireLin.Services.Infrastructure.ModuleTimerService;
using PrireLin.DataTypes;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.Implementation.Application.Communication.CommunicationManagementService;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Implementation.Application.Communication.TransactionManagementService;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.DatatypeConversion;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.RequestDescriptions;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.Transactions;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation
{
	public abstract partial class DMCommMasterServer : IDeviceModelCommunicationMultiClientServer, ITransactionManagementMasterServer, ICommunicationManagementMasterServer, IDeviceParameterMonitoringMultiClientServer, IFilteringClientProxy, IDisposable, IInstanceInfo
	{
		#region private data

		/// <summary>
		/// Default limit on requests that may be in flight at once; it seeds _maxParallelRequests.
		/// </summary>
		private const int _defaultMaxParallelRequests = 2;

		/// <summary>
		/// Kept as text and parsed into _cyclicExecutionDiff, so the default minimum gap between
		/// cyclic runs is 200 ms.
		/// </summary>
		public const string DefaultCyclicExecutionDiffMS = "200";

		#endregion
		#region protected data

		/// <summary>
		/// Request/response packets of transactions issued by this server; subclasses share the
		/// list.
		/// </summary>
		protected List<TransactionRequestResponsePacket> _transactionRequestPackets = new List<TransactionRequestResponsePacket>();
		protected int _maxParallelRequests = _defaultMaxParallelRequests;
		protected ConnectionHandle _connectionHandle = null;
        private DeviceModelCommunicationOpenRequestParameters _lastOpenRequestParameters = null;
		/// <summary>
		/// How many transactions are grouped into one request, fixed by the constructor argument.
		/// </summary>
		protected int _transactionsPerRequest;
		/// <summary>
		/// Parameters read once rather than monitored cyclically, as chosen by a OneShot refresh
		/// type.
		/// </summary>
		private readonly List<DeviceParameterDescription> _oneShotMonitoredParameters = new List<DeviceParameterDescription>();
		/// <summary>
		/// Receives the messaging and timer servers passed to this class and is handed on to
		/// passthrough servers.
		/// </summary>
		private readonly ITransactionErrorUserInteraction _transactionErrorUI;
		/// <summary>
		/// Parent for passthrough servers; it stays null until SetTransactionServer is called.
		/// </summary>
		private ITransactionManagementServer _commServer = null;
		/// <summary>
		/// Active configuration; a non-null value means Initialize has already run.
		/// </summary>
		private DeviceCommunication _dmcommCfg = null;

		protected List<DeviceTransactionBase> _transactionRequestsPending = new List<DeviceTransactionBase>();

		private readonly string _sequenceDomainName;

		/// <summary>
		/// Maps type names used in the XML configuration to value types; filled in the constructor
		/// and passed to DeviceCommunication.LoadXml.
		/// </summary>
		protected IDictionary<string, Type> _datatypes;
		/// <summary>
		/// Maps converter names used in the XML configuration to converter types, in the same way
		/// as _datatypes.
		/// </summary>
		protected IDictionary<string, Type> _converters;
		protected TransactionList _transactions;
		protected TransactionList _transactionsPending;
		/// <summary>
		/// Separate queue for low-priority transactions, so that high-priority ones in
		/// _transactions are not held up behind them.
		/// </summary>
		protected TransactionList _transactionsLowPrio;
		private int _lowPrioEnqueued = 0;

		/// <summary>
		/// int.Parse("200") gives TimeSpan of 200 ms.
		/// </summary>
		protected TimeSpan _cyclicExecutionDiff = TimeSpan.FromMilliseconds(int.Parse(DefaultCyclicExecutionDiffMS));
		private int _numRequest = 0;
		/// <summary>
		/// Left protected so tests can force the open state.
		/// </summary>
		protected bool _connectionOpen = false;				// protected for testing
		private IDeviceCommunicationFilter _filter = null;
		protected bool _timerServerTestMode = false;
		private IModuleTimerServer _timerServer;
		private SequenceContext _lastSequenceContext;

		#endregion
		#region private implementation

		#region CommContext

		protected ContextListItem _knownContexts = null;
		/// <summary>
		/// Number of low-priority transactions allowed per cycle; the shorter constructor sets it
		/// to 1.
		/// </summary>
		protected readonly int _lowPriorityTransactionsPerCylce;

		#region CommunicationContext

		/// CommunicationContext is used to distinguish between certain events.
		///
		/// <li>Transactions:
		///		<ul> <b>RefreshType</b> Normal / Slow </ul>
		///		<ul> <b>Priority</b> High / Low </ul>
		///		<ul> <b>MayFail</b> Failure ignorable </ul>
		///		<ul> <b>Area</b> Transactions owning the same area cannot execute concurrently </ul>
		/// </li>
		///
		/// Only use new or modify CommunicationContext if IDictionary is not sufficient

        private PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.Priority ContextPriority(IDictionary context)
		{
			// A null context, a missing "Priority" entry or any value other than High all give
			// Low, so callers must opt in to high priority.
			if (context != null)
			{
				object val = context["Priority"];
                // The unboxing cast throws if the stored value is not this enum or its underlying
                // integer type.
                if (val != null && (PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.Priority)val == PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.Priority.High)
                    return PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.Priority.High;
			}
            return PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.Priority.Low;
		}

        /// <summary>
        /// Example: a context whose "RefreshType" entry is OneShot returns OneShot; an empty
        /// dictionary returns Cyclic.
        /// </summary>
        private static PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType ContextRefreshType(IDictionary context)
		{
			// A OneShot entry is read once; any other refresh type, or none, is monitored cyclically.
			if (context != null)
			{
				object val = context["RefreshType"];
                if (val != null && (PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType)val == PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.OneShot)
                    return PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.OneShot;
			}
            return PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.Cyclic;
		}

		/// <summary>
		/// Returns the "Area" entry as text, or null when the context or the entry is absent; any
		/// object is accepted through ToString.
		/// </summary>
		private string ContextArea(IDictionary context)
		{
			if (context != null)
			{
				object val = context["Area"];
				if (val != null)
					return val.ToString();
			}
			return null;
		}

		/// <summary>
		/// Missing context or entry means the transaction may not fail; a present value must be a
		/// boxed bool, or the cast throws.
		/// </summary>
		private bool ContextMayFail(IDictionary context)
		{
			if (context != null)
			{
				object val = context["MayFail"];
				if (val != null)
					return (bool)val;
			}
			return false;
		}

		#endregion // CommunicationContext

		#endregion

		#region Conversion

		/// <summary>
		/// Converts transaction entries to device transactions and marks those whose context allows
		/// failure. The subclass must return exactly one device transaction per entry, because
		/// index i links entry i to its device transaction.
		/// </summary>
		private DeviceTransactionBase[] GetTransactionRequests(
			TransactionEntry[] transactions, int transactionId)
		{
			DeviceTransactionBase[] devTransactions = TransactionEntries2DeviceTransactions(
				transactions, transactionId);

			// The MayFail loop below depends on this one-to-one order; a shorter array would cause
			// an index error.
			DbC.Assert(this, devTransactions.Length == transactions.Length, "transaction count mismatch");

			for (int i = 0; i < transactions.Length; i++)
			{
				// MayFail is only ever set here, never cleared, so a value the subclass already
				// set to true stays true.
				if (ContextMayFail(transactions[i].TransactionContext))
				{
					devTransactions[i].TransactionRequest.MayFail = true;
				}
			}
			return devTransactions;
		}

		#endregion

		#endregion
		#region protected cyclic

		/// <summary>
		/// Read-only view of the last sequence context, for subclasses.
		/// </summary>
		protected SequenceContext LastSequenceContext
		{
			get { return _lastSequenceContext; }
		}
		#endregion

		#region protected Configuration
		#endregion
		#region public

	    /// <summary>
	    /// True while the last sequence context is still running. Reading it has a side effect: a
	    /// finished context is dropped, so later reads return false without asking it again.
	    /// </summary>
	    protected bool Working
	    {
	        get
	        {
                if (_lastSequenceContext != null)
                {
                    if (_lastSequenceContext.IsFinished())
                    {
                        _lastSequenceContext = null;
                    }
                    else
                    {
                        return true;
                    }
                }
	            return false;
	        }
	    }
		#endregion
		#region event handling

		public event OnAbortConnectionDelegate OnAbortConnection;

		#region transaction reservation

        /// <summary>
        /// Domain name fixed at construction; every SequenceContext created by
        /// CreateSequenceContext carries it.
        /// </summary>
        public string SequenceDomainName
        {
            get => _sequenceDomainName;
        }

        #endregion

		/// <summary>
		/// Subclasses may override this to supply a specialised context; the abort notification
		/// path gets its context from here.
		/// </summary>
		protected virtual SequenceContext CreateSequenceContext()
		{
			return new SequenceContext(SequenceDomainName);
		}

		#endregion

		#region protected implementation

		#region internal cyclic
		/// <summary>
		/// No validation is done here, so zero or negative spans are stored as given. The default
		/// is 200 ms.
		/// </summary>
		public TimeSpan CyclicTransactionsMinimumDelay
		{
			set
			{
				_cyclicExecutionDiff = value;
			}
			get
			{
				return _cyclicExecutionDiff;
			}
		}

		#endregion

		#endregion

		#region abstract functions

		/// <summary>
		/// Called once for each transaction in a configuration when it is loaded, before that
		/// configuration is used.
		/// </summary>
		protected abstract void PrepareTransactionTypes(Transaction t);

		/// <summary>
		/// Must return one device transaction per entry, in the same order; GetTransactionRequests
		/// asserts equal counts.
		/// </summary>
		protected abstract DeviceTransactionBase[] TransactionEntries2DeviceTransactions(TransactionEntry[] transactions, int transactionId);

		/// <summary>
		/// Returns the per-transaction result and the converted values. Callers catch any exception
		/// it throws, report it to that request and then abort the connection.
		/// </summary>
		protected abstract CoDIAException ProcessTransactionResponse(
			int requestId, TransactionResponseBase transactionResponse,
			DeviceTransactionBase devTrans, out CoDIAValue[] values);

		#region conversions

        /// <summary>
        /// The device model's open parameters are open parameters of the protocol server as well;
        /// protocols that need others override this.
        /// </summary>
        public virtual BrinoLin.Services.Application.Communication.CommunicationManagementService.OpenRequestParameters
			ConvertOpenRequestParameters(PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceModelCommunicationOpenRequestParameters parameters)
		{
			// The same instance is returned; no copy is made.
			return parameters;
		}

        public abstract BrinoLin.Services.Application.Communication.CommunicationManagementService.OpenResponseParameters  
			ConvertOpenResponseParameters(
				BrinoLin.Services.Application.Communication.CommunicationManagementService.OpenRequestParameters relatedRequestParameters, CoDIAException result,
				ConnectionHandle handle,
                BrinoLin.Services.Application.Communication.CommunicationManagementService.OpenResponseParameters responseParameters);

        public abstract BrinoLin.Services.Application.Communication.CommunicationManagementService.CloseRequestParameters  
			ConvertCloseRequestParameters(PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceModelCommunicationCloseRequestParameters parameters);

        public abstract BrinoLin.Services.Application.Communication.CommunicationManagementService.CloseResponseParameters  
			ConvertCloseResponseParameters(
			BrinoLin.Services.Application.Communication.CommunicationManagementService.CloseRequestParameters relatedRequestParameters, CoDIAException result,
			ConnectionHandle handle,
            BrinoLin.Services.Application.Communication.CommunicationManagementService.CloseResponseParameters responseParameters);

        public abstract BrinoLin.Services.Application.Communication.CommunicationManagementService.AbortRequestParameters  
			ConvertAbortRequestParameters(PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceModelCommunicationAbortRequestParameters parameters);

        public abstract BrinoLin.Services.Application.Communication.CommunicationManagementService.AbortResponseParameters  
			ConvertAbortResponseParameters(
			BrinoLin.Services.Application.Communication.CommunicationManagementService.AbortRequestParameters relatedRequestParameters, CoDIAException result,
			ConnectionHandle handle,
            BrinoLin.Services.Application.Communication.CommunicationManagementService.AbortResponseParameters responseParameters);

		#endregion
		#region connection

        /// <summary>
        /// Builds close parameters from the last open request, so a connection can be closed
        /// without fresh parameters from the caller.
        /// </summary>
        protected abstract BrinoLin.Services.Application.Communication.CommunicationManagementService.CloseRequestParameters  
			CreateCloseRequestParametersFromOpenRequestParameters(PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceModelCommunicationOpenRequestParameters openParameters);

        protected abstract BrinoLin.Services.Application.Communication.CommunicationManagementService.AbortResponseParameters 
			CreateAbortNotificationParametersFromOpenRequestParameters(PrireLin.Services.Application.Communication.DeviceModelCommunicationService.DeviceModelCommunicationOpenRequestParameters openParameters);

		#endregion

		#endregion

		#region class init & exit

		/// <summary>
		/// Chains to the full constructor with one low-priority transaction per cycle.
		/// </summary>
		protected DMCommMasterServer(string sequenceDomainName, int transactionsPerRequest,
			ITransactionErrorUserInteraction transactionErrorUI) :
			this(sequenceDomainName, transactionsPerRequest, 1, transactionErrorUI)
		{
		}

		/// <summary>
		/// Sets up the transaction queues and the name-to-type tables needed before any
		/// configuration is loaded.
		/// </summary>
		protected DMCommMasterServer(string sequenceDomainName, int transactionsPerRequest,
			int lowPriorityTransactionsPerCycle, ITransactionErrorUserInteraction transactionErrorUI)
		{
			LogTrace.Method.Enter(this, "DMCommMasterServer", sequenceDomainName, transactionsPerRequest);

			_sequenceDomainName = sequenceDomainName;
			_transactionsPerRequest = transactionsPerRequest;
			_transactionErrorUI = transactionErrorUI;

			_transactions = new TransactionList();
			_transactionsLowPrio = new TransactionList();
			_transactionsPending = new TransactionList();
			_lowPriorityTransactionsPerCylce = lowPriorityTransactionsPerCycle;

			// These names must match the type names used in the XML configuration; Dictionary.Add
			// throws on a duplicate name.
			_datatypes = new Dictionary<string, Type>();
            _datatypes.Add("ByteArrayValue", typeof(ByteArrayValue));
            _datatypes.Add("U16ArrayValue", typeof(U16ArrayValue));
            _datatypes.Add("U32ArrayValue", typeof(U32ArrayValue));
            _datatypes.Add("U8Value", typeof(U8Value));
            _datatypes.Add("U16Value", typeof(U16Value));
            _datatypes.Add("U32Value", typeof(U32Value));
            _datatypes.Add("I8Value", typeof(I8Value));
            _datatypes.Add("I16Value", typeof(I16Value));
            _datatypes.Add("I32Value", typeof(I32Value));
            _datatypes.Add("FloatValue", typeof(FloatValue));
            _datatypes.Add("StringValue", typeof(StringValue));
            _datatypes.Add("StringArrayValue", typeof(StringArrayValue));

			// Converter names cover single values, big-endian variants and an 8-bit bitfield.
			_converters = new Dictionary<string, Type>();
			_converters.Add("ConvertU8Value", typeof(ConvertU8Value));
			_converters.Add("ConvertI8Value", typeof(ConvertI8Value));
			_converters.Add("ConvertU16ValueBE", typeof(ConvertU16ValueBE));
			_converters.Add("ConvertU32ValueBE", typeof(ConvertU32ValueBE));
			_converters.Add("ConvertI32ValueBE", typeof(ConvertI32ValueBE));
			_converters.Add("ConvertU16ArrayValueBE", typeof(ConvertU16ArrayValueBE));
			_converters.Add("ConvertByteArrayValueBE", typeof(ConvertByteArrayValueBE));
			_converters.Add("ConvertFloatValueBE", typeof(ConvertFloatValueBE));
			_converters.Add("ConvertBitfield8FF", typeof(ConvertBitfield8FF));

			LogTrace.Method.TerminateNormally(this, "DMCommMasterServer");
		}

		/// <summary>
		/// May be called only once per instance; a second call fails the assert, whether it comes
		/// directly or through LoadConfig.
		/// </summary>
		public void Initialize(DeviceCommunication configuration)
		{
			LogTrace.Method.Enter(this, "Initialize", configuration);

			DbC.Assert(this, _dmcommCfg == null, "Already initialized");

			_dmcommCfg = configuration;

			LogTrace.Method.TerminateNormally(this, "Initialize");
		}

		/// <summary>
		/// Loads a configuration by file name and makes it this instance's configuration. Parsed
		/// configurations are cached by file name under a lock, so loading the same file again
		/// reuses the cached object without reading the file. Initialize still asserts, so each
		/// instance can take only one configuration.
		/// </summary>
		public DeviceCommunication LoadConfig(string fileName)
		{
			LogTrace.Method.Enter(this, "LoadConfig", fileName);
			DeviceCommunication config;

			lock (_configs)
			{
				if (!_configs.TryGetValue(fileName, out config))
				{
					// File.OpenRead throws if the file is missing or unreadable; nothing is cached
					// in that case.
					FileStream file = File.OpenRead(fileName);

					config = LoadDeviceCommunicationCfg(file);
					file.Close();

					DbC.Assert(this, config != null, "Failed to load config file");

					// save for later use
					_configs[fileName] = config;
				}
			}
			// Checked again outside the lock because a cached entry skips the check inside.
			DbC.Assert(this, config != null, "Failed to load config file");
			// Initialization happens outside the lock, so the shared cache is held only while
			// reading and parsing.
			Initialize(config);

			LogTrace.Method.TerminateNormally(this, "LoadConfig");
			return config;
        }

		#region ITransactionManagement

		/// <summary>
		/// Required before AddPassthroughServer, which passes this value on as the parent.
		/// </summary>
		public void SetTransactionServer(ITransactionManagementServer transactionServer)
		{
			DbC.RequireParameterNotNull(this, transactionServer);
			_commServer = transactionServer;
		}

		/// <summary>
		/// Virtual so subclasses can route messaging elsewhere; the base only forwards to the error
		/// UI.
		/// </summary>
		public virtual void SetMessagingServer(IMessagingServer messagingServer)
		{
			this._transactionErrorUI.SetMessagingServer(messagingServer);
		}

		/// <summary>
		/// The timer server is kept here and also handed to the error UI.
		/// </summary>
		public void SetTimerServer(IModuleTimerServer timerServer)
		{
			this._timerServer = timerServer;
			_transactionErrorUI.SetTimerServer(timerServer);
		}

		/// <summary>
		/// Each call creates a new client subscribed to this server's abort handling, so every
		/// client adds another subscription.
		/// </summary>
		public ITransactionManagementClient GetTransactionClient()
		{
			TransactionManagementClient client = new TransactionManagementClient();

			client.ConnectionAborted += ConnectionAbortedNotification;

			return client;
		}

        /// <summary>
        /// The abort parameters from the client are dropped; a fresh sequence context and null are
        /// passed on.
        /// </summary>
        private void ConnectionAbortedNotification(ConnectionHandle handle, AbortResponseParameters parameters)
        {
            Sequence_ReceivedConnectionAbortedNotification(CreateSequenceContext(), handle, null);
        }

		#endregion 

        /// <summary>
        /// Only one filter is supported; adding a second fails the assert.
        /// </summary>
        public void AddFilter(IDeviceCommunicationFilter filter)
        {
            DbC.Assert(this, _filter == null, "Cannot add more than one filter yet");

            _filter = filter;
        }

        /// <summary>
        /// The caller must pass the same instance that was added; otherwise the assert fails.
        /// </summary>
        public void RemoveFilter(IDeviceCommunicationFilter filter)
        {
            DbC.Assert(this, _filter == filter, "Filter was not added before");

            _filter = null;
        }

		/// <summary>
		/// The current _commServer becomes the parent, so SetTransactionServer should run first;
		/// otherwise null is passed.
		/// </summary>
		public void AddPassthroughServer(DeviceModelCommunicationPassthroughServer passthroughServer)
		{
			passthroughServer.SetMasterServer(this);
			passthroughServer.SetParent(_commServer);

			passthroughServer.SetTransactionErrorUI(_transactionErrorUI);
		}

		/// <summary>
		/// This overload sets only the parent; no master or error UI is attached.
		/// </summary>
		public void AddPassthroughServer(TransactionManagementPassthroughServer passthroughServer)
		{
			passthroughServer.SetParent(_commServer);
		}

		#endregion
        #region Config

		/// <summary>
		/// Parses the XML with the registered datatype and converter tables, then prepares every
		/// transaction. The result is not stored here; LoadConfig does that through Initialize.
		/// </summary>
		protected DeviceCommunication LoadDeviceCommunicationCfg(Stream xmlFile)
		{
			LogTrace.Method.Enter(this, "LoadDeviceCommunicationCfg", xmlFile);
			DeviceCommunication dmcommCfg;

			dmcommCfg = DeviceCommunication.LoadXml(xmlFile, _datatypes, _converters);

			if (dmcommCfg == null)
				DbC.Fail(this, "Failed to load DeviceCommunication.xml configuration file!");
			
			InitializeDeviceCommunicationCfg(dmcommCfg);
			LogTrace.Method.TerminateNormally(this, "LoadDeviceCommunicationCfg", dmcommCfg);
			return dmcommCfg;
		}

		/// <summary>
		/// Lets the subclass prepare every transaction in the configuration, in the order
		/// GetAllTransactions returns them.
		/// </summary>
		protected void InitializeDeviceCommunicationCfg(DeviceCommunication cfg)
		{
			LogTrace.Method.Enter(this, "InitializeDeviceCommunicationCfg", cfg);
			Transaction[] transactions = cfg.GetAllTransactions();
			foreach (Transaction transaction in transactions)
				PrepareTransactionTypes(transaction);
			LogTrace.Method.TerminateNormally(this, "InitializeDeviceCommunicationCfg");
		}

        #endregion
        #region filter Device parameter notification

        /// <summary>
        /// Runs the filter, if one is set, before the client is notified. Both see the same array,
        /// so any change the filter makes in place reaches the client.
        /// </summary>
        void IFilteringClientProxy.CallDeviceParameterNotification(IDeviceParameterMonitoringClient client,
                                                                   ConnectionHandle handle,
                                                                   DeviceParameterValue[] deviceParameters)
        {
            if (_filter != null)
                _filter.FilterDeviceParameterNotification(deviceParameters);
            client.DeviceParameterValueNotification(handle, deviceParameters);
        }

        #endregion 

		#region DMCommServer/GSM interface

		/// <summary>
		/// Either a closed connection or a handle that does not match gives NotOpen; the failure
		/// details are dropped.
		/// </summary>
		public EGetConnectionState GetConnectionState(ConnectionHandle handle)
		{
			CoDIAException failMessage;
			if (!CheckConnection(out failMessage)){
				return EGetConnectionState.NotOpen;
			}
			if (!CheckConnectionHandle(handle, out failMessage)){
				return EGetConnectionState.NotOpen;
			}

			return EGetConnectionState.Open;
		}

		#region GSM conversion

	    /// <summary>
	    /// The entries are converted with transaction id 0 and may-fail flags applied; the array
	    /// returned is later passed back to ConvertReadDeviceParametersResponse.
	    /// </summary>
	    public DeviceTransactionBase[] ConvertReadDeviceParametersRequest(
			DeviceParameterDescription[] deviceParameters,
			ReadParameterRequestDescription requestDescription)
		{
			TransactionEntry[] transactions = GetReadTransactions(deviceParameters,
				requestDescription);

			DeviceTransactionBase[] devTransactions = GetTransactionRequests(transactions, 0);

			DbC.Assert(this, devTransactions != null,
				"Sequence_Work: DeviceTransactionBase array is null");

			return devTransactions;
		}

		/// <summary>
		/// Reports a result to every request in order, even when conversion of an earlier one
		/// failed. Example with three transactions: if result is a failure, each request gets null
		/// values and that failure, and nothing is aborted. If the second conversion throws, the
		/// second gets the wrapped exception, the third is still converted, and the connection is
		/// aborted once at the end.
		/// </summary>
		public void ConvertReadDeviceParametersResponse(
			DeviceTransactionBase[] devTransactions,
			TransactionResponseBase[] transactionResponses,
			CoDIAException result)
		{
			DbC.RequireParameterNotNull(this, devTransactions);
			DbC.RequireParameterNotNull(this, transactionResponses);
			// Responses are matched to requests by index, so both arrays must have the same
			// length.
			DbC.Require(this, devTransactions.Length == transactionResponses.Length, "Request/Response length not equal");

			CoDIAException localResult = CoDIAException.Success;

			// do this sequentially
			for (int respNo = 0; respNo < devTransactions.Length; respNo++)
			{
				DeviceTransactionBase devTrans = devTransactions[respNo];
				TransactionResponseBase transactionResponse = transactionResponses[respNo];
				CoDIAValue[] values = null;

				// A failed overall result is passed to every request unchanged, without any
				// conversion.
				CoDIAException responseResult = result;

				if (result.IsSuccess())
				{
					try
					{
						responseResult = ProcessTransactionResponse(
							0, transactionResponse, devTrans, out values);
					} catch (Exception e)
					{
						responseResult = new CoDIAException("Exception while converting read transactions: " + devTrans, e);
						// Only thrown exceptions mark the batch for abort; a failure returned by
						// ProcessTransactionResponse is reported but does not abort.
						localResult = responseResult;

						Log.Warn(this, responseResult.Message, responseResult.InnerException);
					}
				}

				// now report all results that can be processed.
				devTrans.CommRequest.Response(values, responseResult);
			}

			// Runs after all requests have had a response, so none is left without a result.
			if (!localResult.IsSuccess())
				AbortOnConversionError();
		}

		/// <summary>
		/// Mirrors the read conversion, using write transactions built from the parameter values.
		/// </summary>
		public DeviceTransactionBase[] ConvertWriteDeviceParametersRequest(
			DeviceParameterValue[] deviceParameters,
			WriteParameterRequestDescription requestDescription)
		{
			TransactionEntry[]
				transactions = GetWriteTransactions(deviceParameters, requestDescription);

			DeviceTransactionBase[]
				devTransactions = GetTransactionRequests(transactions, 0);

			DbC.Assert(this,
				devTransactions != null, "Sequence_Work: DeviceTransactionBase array is null");
			return devTransactions;
		}

		/// <summary>
		/// Same flow as the read response: each request gets a result, and a conversion exception
		/// aborts once after the loop. Example: with result a success and no exceptions, every
		/// request gets the values and result from ProcessTransactionResponse.
		/// </summary>
		public void ConvertWriteDeviceParametersResponse(
			DeviceTransactionBase[] devTransactions, 
			TransactionResponseBase[] transactionResponses,
			CoDIAException result)
		{
			DbC.RequireParameterNotNull(this, devTransactions);
			DbC.RequireParameterNotNull(this, transactionResponses);
			DbC.Require(this, devTransactions.Length == transactionResponses.Length, "Request/Response length not equal");

			CoDIAException localResult = CoDIAException.Success;

			// do this sequentially
			for (int respNo = 0; respNo < devTransactions.Length; respNo++)
			{
				DeviceTransactionBase devTrans = devTransactions[respNo];
				TransactionResponseBase transactionResponse = transactionResponses[respNo];
				CoDIAValue[] values = null;
				
				// As for reads, a failed overall result skips conversion and is reported to each
				// request.
				CoDIAException responseResult = result;

				if (result.IsSuccess())
				{
					try
					{	
						responseResult = ProcessTransactionResponse(
							0, transactionResponse, devTrans, out values);
					} catch (Exception e)
					{
						responseResult = new CoDIAException("Exception while converting write transactions: " + devTrans, e);
						localResult = responseResult;

						Log.Warn(this, responseResult.Message, responseResult.InnerException);
					}
				}

				// now report all results that can be processed.
				devTrans.CommRequest.Response(values, responseResult);
			}
			// Abort happens once per batch, however many conversions threw.
			if (!localResult.IsSuccess())
				AbortOnConversionError();
		}


		#endregion

		#endregion
	}
}
