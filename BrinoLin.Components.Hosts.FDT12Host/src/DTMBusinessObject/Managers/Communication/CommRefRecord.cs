using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Services.Application.Communication;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Communication
{
	/// <summary>
	/// <para>Objet that represents a connection.</para>
	/// </summary>
	internal class CommRefRecord
	{
		#region Private types.
		/// <summary>
		/// Connection status flags.
		/// </summary>
		[System.Flags]
		private enum ConnectionStatus
		{
			/// <summary>
			/// No connection.
			/// </summary>
			None				= 0,
			/// <summary>
			/// Aborting connection.
			/// </summary>
			Aborted				= 1,
			/// <summary>
			/// Closing connection.
			/// </summary>
			Closing				= 16,
			/// <summary>
			/// Closed connection.
			/// </summary>
			Closed				= 256,
			/// <summary>
			/// The DTM has be notified that the connection is gone.
			/// </summary>
			CloseNotification	= 4096
		}
		#endregion

		#region Private data members

		/// <summary>
		/// The communication reference.
		/// </summary>
		private readonly string _commRef;

		/// <summary>
		/// The connection handle.
		/// </summary>
		private readonly ConnectionHandle _handle;

		/// <summary>
		/// The communication service.
		/// </summary>
		private readonly TransactionManagementProvidedService	_providedService;

		/// <summary>
		/// All the pending parent transactions.
		/// </summary>
		private readonly List<SequenceContext> _transactions;

		/// <summary>
		/// The connection status.
		/// </summary>
		private ConnectionStatus _connectionStatus;
		/// <summary>
		/// The context provided when the close request is pending.
		/// </summary>
		private SequenceContext	_closeSequenceContext;

		#endregion
		
		#region Public properties
		/// <summary>
		/// Gets the communication reference.	
		/// </summary>
		/// <value>The communication reference.</value>
		public string CommRef
		{
			// The reference is already stored in upper case, so upper-casing it again changes
			// nothing.
			[SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
			get { return _commRef.ToUpper(System.Globalization.CultureInfo.InvariantCulture); }
		}
		/// <summary>
		/// Gets the connection handle.	
		/// </summary>
		/// <value>The connection handle.</value>
		public ConnectionHandle Handle
		{
			get { return _handle; }
		}
		/// <summary>
		/// Gets the connection service.	
		/// </summary>
		/// <value>The connection service.</value>
		public TransactionManagementProvidedService ProvidedService
		{
			get { return _providedService; }
		}
		/// <summary>
		/// Gets or sets the child transactions count.	
		/// </summary>
		/// <value>The child transactions count.</value>
		public int ChildTransactionsCount { get; set; }

		/// <summary>
		/// Gets the parent transactions queue.	
		/// </summary>
		/// <value>The parent transactions queue.</value>
		public List<SequenceContext> ParentTransactions
		{
			get { return _transactions; }
		}

		/// <summary>
		/// Gets the close sequence context.
		/// </summary>
		/// <value>The close sequence context.</value>
		public SequenceContext CloseSequenceContext
		{
			get { return _closeSequenceContext; }
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="CommRefRecord"/> class.	
		/// </summary>
		/// <param name="commRef">The communication reference.</param>
		/// <param name="handle">The connection handle.</param>
		/// <param name="providedService">The communication service.</param>
		public CommRefRecord(string commRef,
			ConnectionHandle handle,
			TransactionManagementProvidedService providedService)
		{
			// Stored in invariant upper case so that references differing only in case match; a
			// null commRef throws here.
			_commRef			= commRef.ToUpper(System.Globalization.CultureInfo.InvariantCulture);
			_handle				= handle;
			_providedService	= providedService;

			ChildTransactionsCount	= 0;
			_connectionStatus		= ConnectionStatus.None;
			_transactions			= new List<SequenceContext>();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CommRefRecord"/> class.	
		/// </summary>
		/// <param name="commRef">The communication reference.</param>
		/// <param name="handle">The connection handle.</param>
		/// <param name="providedService">The communication service.</param>
		public CommRefRecord(Guid commRef,
			ConnectionHandle handle,
			TransactionManagementProvidedService providedService)
		{
			// Guid references are turned into the same upper-case text form as string references,
			// so both constructors give comparable keys.
			_commRef			= commRef.ToString().ToUpper(System.Globalization.CultureInfo.InvariantCulture);
			_handle				= handle;
			_providedService	= providedService;

			ChildTransactionsCount	= 0;
			_connectionStatus		= ConnectionStatus.None;
			_transactions			= new List<SequenceContext>();
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Determines whether [is connection aborted or aborting].
		/// </summary>
		/// <returns><c>true</c> if [is connection aborted]; otherwise, <c>false</c>.</returns>
		public bool ConnectionAborted()
		{
			// Each state flag is a separate bit (1, 16, 256, 4096), so every check just tests its
			// own bit.
			return (_connectionStatus & ConnectionStatus.Aborted) != ConnectionStatus.None;
		}

		/// <summary>
		/// Determines whether [is connection closed].
		/// </summary>
		/// <returns><c>true</c> if [is connection closed]; otherwise, <c>false</c>.</returns>
		public bool ConnectionClosed()
		{
			return (_connectionStatus & ConnectionStatus.Closed) != ConnectionStatus.None;
		}

		/// <summary>
		/// Determines whether [is connection closing].
		/// </summary>
		/// <returns><c>true</c> if [is connection closing]; otherwise, <c>false</c>.</returns>
		public bool ConnectionClosing()
		{
			return (_connectionStatus & ConnectionStatus.Closing) != ConnectionStatus.None;
		}

		/// <summary>
		/// Determines whether [is connection aborted or closed].	
		/// </summary>
		/// <returns><c>true</c> if [is connection aborted or closed]; otherwise, <c>false</c>.</returns>
		public bool ConnectionAbortedOrClosed()
		{
			return ConnectionAborted() || ConnectionClosed();
		}
		
		/// <summary>
		/// Determines whether [is connection closed or closing].
		/// </summary>
		/// <returns><c>true</c> if [is connection closed or closing]; otherwise, <c>false</c>.</returns>
		public bool ConnectionClosedOrClosing()
		{
			return ConnectionClosing() || ConnectionClosed();
		}
		
		/// <summary>
		/// Determines whether [is connection aborted, closed or closing].	
		/// </summary>
		/// <returns><c>true</c> if [is connection aborted, closed or closing]; otherwise, <c>false</c>.</returns>
		public bool ConnectionAbortedClosedOrClosing()
		{
			return ConnectionAborted() || ConnectionClosed() || ConnectionClosing();
		}

		/// <summary>
		/// Determines whether [connection has been notified as closed].
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if [connection has been notified as closed]; otherwise, <c>false</c>.
		/// </returns>
		public bool ConnectionHasBeenNotifiedAsClosed()
		{
			return (_connectionStatus & ConnectionStatus.CloseNotification) != ConnectionStatus.None;
		}

		/// <summary>
		/// Determines whether [parent transactions are pending].	
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if [parent transactions are pending]; otherwise, <c>false</c>.
		/// </returns>
		public bool ParentTransactionsArePending()
		{
			// ParentTransactions is exposed as a mutable list; callers add and remove entries
			// directly.
			return ParentTransactions.Count > 0;
		}

		/// <summary>
		/// Marks the connection as aborted.
		/// </summary>
		public void MarkConnectionAborted()
		{
			// Aborted, Closing and Closed replace one another; only CloseNotification is kept
			// across state changes.
			_connectionStatus = (_connectionStatus & ConnectionStatus.CloseNotification) | ConnectionStatus.Aborted;
		}

		/// <summary>
		/// Marks the connection as closed.
		/// </summary>
		public void MarkConnectionClosed()
		{
			_connectionStatus = (_connectionStatus & ConnectionStatus.CloseNotification) | ConnectionStatus.Closed;
		}

		/// <summary>
		/// Marks the connection as closing and set the context associated with the request.
		/// </summary>
		public void MarkConnectionClosing(SequenceContext context)
		{
			// The context is kept so that the pending close request can be completed later; it is
			// not cleared when the state changes again.
			_connectionStatus = (_connectionStatus & ConnectionStatus.CloseNotification) | ConnectionStatus.Closing;
			_closeSequenceContext = context;
		}

		/// <summary>
		/// Marks the connection as notified closed.
		/// </summary>
		public void MarkConnectionClosedNotification()
		{
			// This flag is only ever added and is never cleared.
			_connectionStatus |= ConnectionStatus.CloseNotification;
		}
		#endregion
	}
}
