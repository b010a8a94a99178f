namespace PrireLin.Frameworks.GUIBase.ServiceSupport
{
    /// <summary>
    /// Base class for queued requests. Derived classes contain all the parameters associated with the request.
    /// </summary>
    public abstract class QueuedRequest
    {
        /// <summary>
        /// The identifier is kept as given, with no check for uniqueness or range, and any holder
        /// of the request may overwrite it through the setter.
        /// </summary>
        protected int requestId;

        public int RequestId
        {
            get { return requestId; }
            set { requestId = value; }
        }

        public QueuedRequest(int requestId)
        {
            this.requestId = requestId;
        }
    }
}
