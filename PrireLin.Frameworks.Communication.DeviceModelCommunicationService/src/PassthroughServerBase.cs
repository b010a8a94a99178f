using System;

using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Implementation;
using BrinoLin.Services.Application;


namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService
{

	/// <summary>
	/// Base for servers that keep track of open connection handles and tell listeners once the last
	/// one is closed.
	/// </summary>
	public class PassthroughServerBase : ServiceBase
	{
		/// <summary>
        /// Delegate method for to notify closed connections
		/// </summary>
        public delegate void ConnectionClosedDelegate();


        /// <summary>
        /// Event is called when a connection is closed
        /// </summary>
        public event ConnectionClosedDelegate ConnectionClosedEvent;

		/////////////////////////////////////////////////////////////////////////
		///////////////////////////// DISPOSE ///////////////////////////////////

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
                // Dropping the subscribers here means a raise after disposal finds no listeners
                // and does nothing.
                ConnectionClosedEvent = null;
				// After disposal the handle table is null, so every member below that reads it
				// throws.
				_openConnectionHandles = null;
			}
			base.Dispose (disposing);
		}

        /// <summary>
        /// Raises the Connection closed Event, when
        /// no open connections are available
        /// </summary>
        protected virtual void RaiseConnectionClosed()
        {
            // The event fires only when the table is empty; a removal that still leaves a handle
            // open raises nothing.
            if ((_openConnectionHandles.Count == 0) && (null != ConnectionClosedEvent))
                ConnectionClosedEvent();
        }

        /// <summary>
        /// Gets a value indicating whether all conenctions are closed.
        /// </summary>
        /// <value>
        /// <c>true</c> if all connections closed; otherwise, <c>false</c>.
        /// </value>
        public bool AllConnectionsClosed { get { return (_openConnectionHandles.Count == 0); } }

		/// <summary>
        /// Method checks if handle is an open connection
        /// </summary>
        /// <param name="handle">handle to check</param>
        /// <returns></returns>
        protected bool IsOpenConnection(ConnectionHandle handle)
        {
            return _openConnectionHandles.Contains(handle);
        }

		/// <summary>
        /// method to add an handle to the open connection
        /// </summary>
        /// <param name="handle"></param>
        protected void AddConnection(ConnectionHandle handle)
        {
            // The handle is both key and value, so adding the same handle twice keeps a single
            // entry instead of throwing.
            _openConnectionHandles[handle] = handle;
        }

		/// <summary>
        /// method to remove an handle from the open connection
        /// </summary>
        /// <param name="handle"></param>
        protected void RemoveConnection(ConnectionHandle handle)
        {
            // Removing a handle that was never added does nothing.
            _openConnectionHandles.Remove(handle);
        }



		////////////////////////////////////////////////////////////////////////
		///////////////////////// MEMBERS //////////////////////////////////////

		private System.Collections.IDictionary _openConnectionHandles = new System.Collections.Specialized.HybridDictionary();
	}
}
