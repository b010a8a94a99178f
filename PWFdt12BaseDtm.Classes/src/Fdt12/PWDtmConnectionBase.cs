/*
 * Acts as a communication object whose Connect, Disconnect, TransactionRequest and Abort calls are
 * answered asynchronously through Callback. It also implements IFdtCommunicationEvents, so
 * incoming responses are logged, a connect response is passed to Channel, and all of them are
 * forwarded to Callback. Each request method queues a thread-pool work item and returns at once;
 * the work item builds the reply XML and calls Callback with the caller's invoke id. The sequence
 * calls are accepted and do nothing.
 */
using System;
using System.IO;
using System.Threading;
using System.Xml;

using Jigfdt.Fdt100;

using PWFdt12BaseDtm.Classes.General;

namespace PWFdt12BaseDtm.Classes.Fdt12
{
    /// <summary>
    /// PWDtmConnectionBase
    /// </summary>
    public class PWDtmConnectionBase : PWDtmXmlBase, IFdtCommunicationEvents
    {
        /// <summary>
        /// PWDtmConnectionBase
        /// </summary>
        public PWDtmConnectionBase(PWDtmBase dtm, PWDtmFdtChannelCommBase channel, IFdtCommunicationEvents callback, string protocolid)
        {
            Dtm = dtm;
            Channel = channel;
            Callback = callback;
            Protocolid = protocolid;
            // Each instance gets a new GUID string. It is the only data the connect and disconnect
            // replies carry besides their element names.
            CommunicationReference = System.Guid.NewGuid().ToString();
        }

        public IFdtCommunicationEvents Callback { get; private set; }

        public PWDtmFdtChannelCommBase Channel { get; private set; }

        public string CommunicationReference { get; internal set; }

        public PWDtmBase Dtm { get; private set; }

        public string Protocolid { get; private set; }

        public virtual void Abort(string fieldbusframe)
        {
            // WaitCallback takes a single object, so the frame is wrapped in a one-field tuple.
            // Abort returns nothing, so failures in CallbackPerformAbort are only logged.
            ThreadPool.QueueUserWorkItem(new WaitCallback(CallbackPerformAbort), new PWTuple<string>(fieldbusframe));
        }

        protected virtual void CallbackPerformAbort(Object state)
        {
            try
            {
                PWTuple<string> ps = state as PWTuple<string>;
                // OnAbort receives the fieldbus frame string that was given to Abort.
                this.Callback.OnAbort(ps.Parameter1);
            }
            catch (System.Exception ex)
            {
                Log.TraceException(ex);
            }
        }

        public virtual bool Connect(string invokeid, string fieldbusframe)
        {
            // Returning true only means the work item was queued. The result reaches the caller
            // later through Callback.OnConnectResponse under the same invoke id; the frame travels
            // with the tuple but the callback does not read it.
            ThreadPool.QueueUserWorkItem(new WaitCallback(CallbackPerformConnect), new PWTuple<string, string>(invokeid, fieldbusframe));
            return true;
        }

        protected virtual void CallbackPerformConnect(Object state)
        {
            try
            {
                PWTuple<string, string> ps = state as PWTuple<string, string>;
                // The reply is built before Callback is called. If writing the XML throws, the
                // exception is logged and Callback is never invoked for that invoke id.
                string response = GetConnectResponseXml();
                this.Callback.OnConnectResponse(ps.Parameter1, response);
            }
            catch (System.Exception ex)
            {
                Log.TraceException(ex);
            }
        }

        public virtual bool Disconnect(string invokeid, string fieldbusframe)
        {
            // Works like Connect: returns true once queued, and the reply arrives later through
            // OnDisconnectResponse.
            ThreadPool.QueueUserWorkItem(new WaitCallback(CallbackPerformDisonnect), new PWTuple<string, string>(invokeid, fieldbusframe));
            return true;
        }

        protected virtual void CallbackPerformDisonnect(Object state)
        {
            try
            {
                PWTuple<string, string> ps = state as PWTuple<string, string>;
                string response = GetDisconnectResponseXml();

                this.Callback.OnDisconnectResponse(ps.Parameter1, response);
            }
            catch (System.Exception ex)
            {
                Log.TraceException(ex);
            }
        }

        /// <summary>
        /// The sequence methods do nothing and return true; derived classes can override them.
        /// </summary>
        public virtual bool SequenceBegin(string fieldbusframe)
        {
            return true;
        }

        public virtual bool SequenceEnd(string fieldbusframe)
        {
            return true;
        }

        public virtual bool SequenceStart(string fieldbusframe)
        {
            return true;
        }

        public virtual bool TransactionRequest(string invokeid, string fieldbusframe)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(CallbackTransactionRequest), new PWTuple<string, string>(invokeid, fieldbusframe));
            return true;
        }

        protected virtual void CallbackTransactionRequest(Object state)
        {
            try
            {
                PWTuple<string, string> ps = state as PWTuple<string, string>;

                // Create the XmlWriterSettings.
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.ConformanceLevel = ConformanceLevel.Document;

                using (StringWriter sw = new StringWriter())
                {
                    using (XmlWriter xw = XmlWriter.Create(sw, settings))
                    {
                        // Every transaction request, whatever its frame, is answered with a
                        // CommunicationError whose communicationError attribute is
                        // notSupportedFeature, sent to OnTransactionResponse under the caller's
                        // invoke id.
                        xw.WriteStartElement("FDT");
                        // Writing an attribute named fdt in the reserved xmlns namespace declares
                        // the fdt prefix for CXMLDATATYPES on the root. Later elements and
                        // attributes in that namespace then use the fdt prefix.
                        xw.WriteAttributeString("fdt", "http://www.w3.org/2000/xmlns/", CXMLDATATYPES);
                        xw.WriteStartElement("CommunicationError", CXMLDATATYPES);
                        xw.WriteAttributeString("communicationError", CXMLDATATYPES, "notSupportedFeature");
                        xw.WriteEndElement();
                        xw.WriteEndElement();
                    }
                    // The string is read after the inner using has disposed the XmlWriter, which
                    // flushes the closing tags into the StringWriter first.
                    this.Callback.OnTransactionResponse(ps.Parameter1, sw.ToString());
                }
            }
            catch (System.Exception ex)
            {
                Log.TraceException(ex);
            }
        }

        /// <summary>
        /// This handler and the three after it log their arguments and forward them to Callback.
        /// Any exception is logged and rethrown to the caller, which skips TraceOut.
        /// </summary>
        public virtual void OnAbort(string communicationReference)
        {
            Log.TraceIn();
            try
            {
                Log.WriteLine("communicationReference: " + communicationReference);
                this.Callback.OnAbort(communicationReference);
            }
            catch (Exception ex)
            {
                Log.TraceException(ex);
                throw ex;
            }
            Log.TraceOut();
        }

        public virtual void OnConnectResponse(string invokeid, string response)
        {
            Log.TraceIn();
            try
            {
                Log.WriteLine("InvokeId: " + invokeid);
                Log.WriteLine("response: " + response);
                // For connect responses, a non-null Channel is informed before Callback sees the
                // response.
                if (Channel != null)
                {
                    Channel.InternalOnConnectResponse(invokeid, response);
                }
                this.Callback.OnConnectResponse(invokeid, response);
            }
            catch (Exception ex)
            {
                Log.TraceException(ex);
                throw ex;
            }
            Log.TraceOut();
        }

        public virtual void OnDisconnectResponse(string invokeid, string response)
        {
            Log.TraceIn();
            try
            {
                Log.WriteLine("InvokeId: " + invokeid);
                Log.WriteLine("response: " + response);
                this.Callback.OnDisconnectResponse(invokeid, response);
            }
            catch (Exception ex)
            {
                Log.TraceException(ex);
                throw ex;
            }
            Log.TraceOut();
        }

        public virtual void OnTransactionResponse(string invokeid, string response)
        {
            Log.TraceIn();
            try
            {
                Log.WriteLine("InvokeId: " + invokeid);
                Log.WriteLine("response: " + response);
                this.Callback.OnTransactionResponse(invokeid, response);
            }
            catch (Exception ex)
            {
                Log.TraceException(ex);
                throw ex;
            }
            Log.TraceOut();
        }

        /// <summary>
        /// Builds the indented reply for connect: an FDT root that declares the fdt prefix and
        /// contains a ConnectResponse carrying this connection's communicationReference.
        /// ConnectResponse is given no namespace, so it shares the root's empty namespace.
        /// </summary>
        protected virtual string GetConnectResponseXml()
        {
            string xml = "";
            // Create the XmlWriterSettings.
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.ConformanceLevel = ConformanceLevel.Document;

            using (StringWriter sw = new StringWriter())
            {
                using (XmlWriter xw = XmlWriter.Create(sw, settings))
                {
                    xw.WriteStartElement("FDT");
                    xw.WriteAttributeString("fdt", "http://www.w3.org/2000/xmlns/", CXMLDATATYPES);
                    xw.WriteStartElement("ConnectResponse");
                    xw.WriteAttributeString("communicationReference", CommunicationReference);
                    xw.WriteEndElement();
                    xw.WriteEndElement();
                }
                xml = sw.ToString();
            }
            return xml;
        }

        /// <summary>
        /// Same structure as GetConnectResponseXml, using a DisconnectResponse element.
        /// </summary>
        protected virtual string GetDisconnectResponseXml()
        {
            string xml = "";
            // Create the XmlWriterSettings.
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.ConformanceLevel = ConformanceLevel.Document;

            using (StringWriter sw = new StringWriter())
            {
                using (XmlWriter xw = XmlWriter.Create(sw, settings))
                {
                    xw.WriteStartElement("FDT");
                    xw.WriteAttributeString("fdt", "http://www.w3.org/2000/xmlns/", CXMLDATATYPES);
                    xw.WriteStartElement("DisconnectResponse");
                    xw.WriteAttributeString("communicationReference", CommunicationReference);
                    xw.WriteEndElement();
                    xw.WriteEndElement();
                }

                xml = sw.ToString();
            }

            return xml;
        }
    }

}
