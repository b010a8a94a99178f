using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Interfaces;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Interfaces.Entry;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;

namespace BrinoLin.Components.Hosts.FDT12Host.BaseFilter
{
	/// <summary>
	/// This class represents an filter Component which contain two or more
	/// concrete filter. The concrete filters are implementations of the interface "IHostFilter".
	/// <para>
	/// This class sign itself as "IAsyncCallExecutionServer" and "IAsyncCallExecutionClient" and
	/// "ISyncCallExecution" for architecture representation.
	/// </para>
	/// <para>
	/// Furthermore this class also implement the interface "FilterComponentConfiguration"
	/// to initialize the class, to get an sync/async connectionpoints (ISyncEntryPoint, IAsyncCallExecutionServer, 
	/// IAsyncCallExecutionClient) from the filter component.
	/// </para>
	/// </summary>
	public abstract class CompoundFilterBase : HostFilterBase, IAsyncCallExecutionServer, IAsyncCallExecutionClient, ISyncCallExecution
	{
		#region member variables

		/// <summary>
		/// When empty, both are null; with one filter, both point to the same instance.
		/// </summary>
		private IHostFilterConfiguration _FirstFilter;		// first filter component of the chain
		private IHostFilterConfiguration _LastFilter;		// last filter component of the chain
		/// <summary>
		/// These targets are where this compound forwards its own entry points. They are set in Add
		/// and OnInitialized, and they stay null until a filter is added or initialisation runs.
		/// </summary>
		private ISyncCallExecution _NextSyncExecution = null;
		private IAsyncCallExecutionServer _NextRequiredAsyncServer = null;
		private IAsyncCallExecutionClient _NextProvidedAsyncClient = null;

		#endregion

		#region constructors

		/// <summary>
		/// This constructor creates an instance and sets all necessary values.
		/// </summary>
		/// <param name="hostRuntimeInformation">public host runtime information</param>
		protected CompoundFilterBase(HostRuntimeInformation hostRuntimeInformation)
			: base(hostRuntimeInformation)
		{
			_FirstFilter = null;
			_LastFilter = null;
			_NextProvidedAsyncClient = null;
			_NextRequiredAsyncServer = null;
			_NextSyncExecution = null;
		}

		#endregion

		#region Implementation of interface ISyncCallExecution

		/// <summary>
		/// This call sends the sync call to the filter chain.
		/// </summary>
		/// <param name="syncCall">an object which represents the data of the call</param>
		/// <returns>the result object from the execution of the call (only 'BrinoLinError' will be returned if a general error has been occured).</returns>
		object ISyncCallExecution.Execute(ISyncCallContainer syncCall)
		{
			// Fails if called before any filter was added and before OnInitialized has run.
			DbC.RequireMemberNotNull(this, _NextSyncExecution);
			return _NextSyncExecution.Execute(syncCall);
		}

		#endregion

		#region Implementation of interface IAsyncCallExecutionServer

		/// <summary>
		/// This method starts the executing of an asynchronous request in the filter chain.
		/// </summary>
		/// <param name="requestId">unique id for the request</param>
		/// <param name="requestCall">an object which represents the data of the call</param>
		void IAsyncCallExecutionServer.ExecuteRequest(int requestId, IAsyncCallContainer requestCall)
		{
			DbC.RequireMemberNotNull(this, _NextRequiredAsyncServer);
			_NextRequiredAsyncServer.ExecuteRequest(requestId, requestCall);
		}

		#endregion

		#region Implementation of interface IAsyncCallExecutionClient

		/// <summary>
		/// This method sends an result of an executed request in the filter chain.
		/// </summary>
		/// <param name="requestId">unique id for the request</param>
		/// <param name="result">result of the the execution</param>
		/// <param name="responseCall">an object which represents the data of the call</param>
		void IAsyncCallExecutionClient.ExecuteResponse(int requestId, BrinoLinException result, IAsyncCallContainer responseCall)
		{
			DbC.RequireMemberNotNull(this, _NextProvidedAsyncClient);
			_NextProvidedAsyncClient.ExecuteResponse(requestId, result, responseCall);
		}

		#endregion

		#region Template method

		/// <summary>
		/// This method sets the connectionpoints (sync/async) for all internal
		/// filter components. Furthermore it sign the first filter as EntryPoint
		/// and the last filter as ExitPoint.
		/// </summary>
		protected override void OnInitialized()
		{
			// With no inner filters the compound is a pass-through and connects its entry points
			// straight to its own outer neighbours.
			if (_FirstFilter == null)
			{
				_NextProvidedAsyncClient = base.ProvidedClient;
				_NextRequiredAsyncServer = base.RequiredServer;
				_NextSyncExecution = base.ExitPoint;
			}
			else
			{
				// Only the two ends of the chain are tied to the outer neighbours; Add has already
				// linked the inner filters to one another.
				if (_FirstFilter != _LastFilter)
				{
					_FirstFilter.Initialize(_NextSyncExecution, _NextRequiredAsyncServer, base.ProvidedClient);
					// The last filter's response client is the one Add stored from the filter
					// before it.
					_LastFilter.Initialize(base.ExitPoint, base.RequiredServer, _NextProvidedAsyncClient);
					_NextProvidedAsyncClient = _LastFilter.GetRequiredClient();
				}
				else
				{
					// With a single filter, that filter is tied to the outer neighbours on both
					// sides.
					_FirstFilter.Initialize(base.ExitPoint, base.RequiredServer, base.ProvidedClient);
					_NextProvidedAsyncClient = _FirstFilter.GetRequiredClient();
				}
				// Calls into the compound are then forwarded to the first filter.
				_NextSyncExecution = _FirstFilter.GetEntryPoint();
				_NextRequiredAsyncServer = _FirstFilter.GetProvidedServer();
			}
		}

		#endregion

		#region implement abstract superclass Artifact methods

		/// <summary>
		/// This method returns the EntryPoint.
		/// </summary>
		/// <returns>an interface to the EntryPoint of the filter chain</returns>
		protected override ISyncCallExecution InternalGetEntryPoint() => this;

		/// <summary>
		/// This method returns the IAsyncCallExecutionServer of the FileterBase
		/// </summary>
		/// <returns>an interface to the AsyncServer of the filter chain</returns>
		protected override IAsyncCallExecutionServer InternalGetServer() => this;

		/// <summary>
		/// This method returns the IAsyncCallExecutionClient of the FilterBase.
		/// </summary>
		/// <returns>an interface to the AsyncClient of the filter chain</returns>
		protected override IAsyncCallExecutionClient InternalGetClient() => this;

		#endregion

		#region filter registration methods

		/// <summary>
		/// This method adds the filter component to the filter chain.
		/// </summary>
		/// <param name="next">filter component which should be added to the filter chain</param>
		protected void Add(IHostFilterConfiguration next)
		{
			// Chain order follows the order of the Add calls.
			DbC.RequireParameterNotNull(this, next);

			// When the chain already has two or more filters, the old last filter is linked
			// forward to the new one, and its response client is stored for linking the next
			// filter.
			if (_FirstFilter != _LastFilter)
			{
				IHostFilterConfiguration lastConfig = _LastFilter;
				lastConfig.Initialize(next.GetEntryPoint(), next.GetProvidedServer(), _NextProvidedAsyncClient);
				_NextProvidedAsyncClient = lastConfig.GetRequiredClient();
			}

			// For the first Add only, this filter becomes the head, and its required client is
			// kept so responses can be passed back to it.
			if (_FirstFilter == null)
			{
				_FirstFilter = next;
				_NextProvidedAsyncClient = _FirstFilter.GetRequiredClient();
			}

			// While the chain holds at most one filter, requests go straight to the new filter.
			if (_FirstFilter == _LastFilter)
			{
				_NextSyncExecution = next.GetEntryPoint();
				_NextRequiredAsyncServer = next.GetProvidedServer();
			}
			_LastFilter = next;
		}

		/// <summary>
		/// This method adds the filter component to the filter chain.
		/// </summary>
		/// <param name="next">filter component which should be added to the filter chain</param>
		public void Add(SimpleFilterBase next)
		{
			// Adding is allowed only before initialisation, since OnInitialized ties the chain
			// ends to the outer neighbours once.
			DbC.RequireParameterNotNull(this, !(this.IsInitialized));
			DbC.RequireParameterNotNull(this, next);
			Add((IHostFilterConfiguration)next);
		}

		#endregion
	}
}
