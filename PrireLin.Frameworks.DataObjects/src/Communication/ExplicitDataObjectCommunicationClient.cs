/*
 * Receives read-multiple and write-multiple progress callbacks through explicit interface members
 * and re-raises each one as a public event with the same client reference and transaction counts.
 * After the handlers run, each callback calls the base class's StimulusFinished. Dispose first
 * runs the base disposal, then drops all subscribers of both events.
 */
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Implementation;


namespace PrireLin.Frameworks.DataObjects.Communication
{
	/// <summary>
	/// The client-instance of the IExplicitDataObjectCommunication.
	/// </summary>
	public class ExplicitDataObjectCommunicationClient : StimulusServiceBase, IExplicitDataObjectCommunicationClient, IAbstractClient
	{

		#region IExplicitDataObjectCommunicationClient Members

	    /// <summary>
	    /// Shared by both events; the three values are passed to handlers exactly as the callback
	    /// received them.
	    /// </summary>
	    public delegate void ReadWriteMultipleProgressNotification(int clientRef, int totalTransactions, int finishedTransactions);
		
		public event ReadWriteMultipleProgressNotification ReadMultipleProgressNotification;
		
		void IExplicitDataObjectCommunicationClient.ReadMultipleProgressNotification(
			int clientRef, 
			int totalTransactions, 
			int finishedTransactions)
		{
			// The null check skips raising when nothing is subscribed, but StimulusFinished below
			// is still reached.
			if (ReadMultipleProgressNotification != null) ReadMultipleProgressNotification(
			                                                                               	clientRef,
			                                                                               	totalTransactions,
			                                                                               	finishedTransactions);

			// Runs only after every handler has returned; if a handler throws, this call is
			// skipped.
			StimulusFinished();
		}

		public event ReadWriteMultipleProgressNotification WriteMultipleProgressNotification;
		
		void IExplicitDataObjectCommunicationClient.WriteMultipleProgressNotification(
			int clientRef, 
			int totalTransactions, 
			int finishedTransactions)
		{
			if (WriteMultipleProgressNotification != null) WriteMultipleProgressNotification(
			                                                                                clientRef,
			                                                                                totalTransactions,
			                                                                               	finishedTransactions);

			StimulusFinished();
        }

		#endregion IExplicitDataObjectCommunicationClient Members

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Subscribers are cleared only on explicit disposal, not on the finalizer path.
            if (disposing)
            {
                WriteMultipleProgressNotification = null;
                ReadMultipleProgressNotification = null;
            }
        }
	}
}
