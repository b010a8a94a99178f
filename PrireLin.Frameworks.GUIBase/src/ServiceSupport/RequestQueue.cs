using System;
using System.Collections.Generic;

namespace PrireLin.Frameworks.GUIBase.ServiceSupport
{
    /// <summary>
    /// The requests a GUI service has sent and whose responses are still open, by request id. Empty is
    /// raised when the last open request is cut out.
    /// </summary>
    public class RequestQueue
    {
        private readonly Dictionary<int, QueuedRequest> requests = new Dictionary<int, QueuedRequest>();

        public event EventHandler Empty;

        public int Count
        {
            get { lock (this.requests) { return this.requests.Count; } }
        }

        public void Add(QueuedRequest request)
        {
            lock (this.requests)
            {
                this.requests.Add(request.RequestId, request);
            }
        }

        public bool Contains(int requestId)
        {
            lock (this.requests)
            {
                return this.requests.ContainsKey(requestId);
            }
        }

        /// <summary>
        /// Removes and returns the request with that id (null if it is not queued).
        /// </summary>
        public QueuedRequest Cut(int requestId)
        {
            QueuedRequest request;
            bool nowEmpty;
            lock (this.requests)
            {
                if (!this.requests.TryGetValue(requestId, out request))
                {
                    return null;
                }
                this.requests.Remove(requestId);
                nowEmpty = this.requests.Count == 0;
            }
            if (nowEmpty && this.Empty != null)
            {
                this.Empty(this, EventArgs.Empty);
            }
            return request;
        }
    }
}
