/*
 * Routes connection and transaction requests to one of several transaction-management servers by
 * looking for a namespace string inside the XML document carried with each request. Each routing
 * method casts its parameters to a translated type, takes that type's XmlDocument, asks GetServer
 * for the matching server, forwards the call with the context's request identifier, then yields
 * the context. GetServer maps namespace text to a protocol name through _nsToProtocol, then maps
 * that protocol name to a server through _servers, so both dictionaries must use the same protocol
 * names. Client registration and the lock and unlock requests route nothing.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.Extensions.Fdt.Communication.TransactionManagementService;
using PrireLin.Services.Implementation.Application.Communication.TransactionManagementService;
using PrireLin.Services.Implementation.Application.Communication.CommunicationManagementService;

namespace PrireLin.Components.FdtProtocolSplitter
{
    internal class TransactionProtocolSplitter : ITransactionManagementMasterServer, ICommunicationManagementMasterServer
    {
        /// <summary>
        /// Servers keyed by protocol name; these keys are the values that _nsToProtocol maps to.
        /// </summary>
        private readonly Dictionary<string, ITransactionManagementServer> _servers;
        /// <summary>
        /// Maps namespace text to protocol name; keys are matched as plain substrings of the whole
        /// serialized document, not as parsed namespace URIs.
        /// </summary>
        private readonly Dictionary<string, string> _nsToProtocol;

        /// <summary>
        /// Both dictionaries are stored by reference, so later changes the caller makes to them
        /// change routing.
        /// </summary>
        public TransactionProtocolSplitter(Dictionary<string, ITransactionManagementServer> servers, Dictionary<string, string> nsToProtocol)
        {
            _servers = servers;
            _nsToProtocol = nsToProtocol;
        }

        #region ITransactionManagementMasterServer Members

        public void AddClient(String clientSequenceDomain, ICommunicationManagementClient client)
        {
        }

        public void RemoveClient(ICommunicationManagementClient client)
        {
        }

        [Sequence]
        public void Sequence_OpenConnectionRequest(SequenceContext context, ICommunicationManagementClient client, Int32 clientReference, String connectionName, OpenRequestParameters parameters)
        {
            // Dispatch request
            var trParams = parameters as TranslatedOpenRequestParameters;
            var server = GetServer(trParams.XmlDocument);
            // The original parameters object, not the translated cast, is forwarded, together with
            // the request identifier taken from the sequence context.
            server.OpenConnectionRequest(context.RequestIdentifier, clientReference, connectionName, parameters);
            context.Yield();
        }

        [Sequence]
        public void Sequence_CloseConnectionRequest(SequenceContext context, ICommunicationManagementClient client, ConnectionHandle handle, CloseRequestParameters parameters)
        {
            // Dispatch request
            var trParams = parameters as TranslatedCloseRequestParameters;
            var server = GetServer(trParams.XmlDocument);
            server.CloseConnectionRequest(context.RequestIdentifier, handle, parameters);
            context.Yield();
        }

        [Sequence]
        public void Sequence_AbortConnectionRequest(SequenceContext context, ICommunicationManagementClient client, ConnectionHandle handle, AbortRequestParameters parameters)
        {
            // Dispatch request
            var trParams = parameters as TranslatedAbortRequestParameters;
            var server = GetServer(trParams.XmlDocument);
            server.AbortConnectionRequest(context.RequestIdentifier, handle, parameters);
            context.Yield();
        }

        [Sequence]
        public void Sequence_ExecuteTransactionsRequest(SequenceContext context, ITransactionManagementClient client, ConnectionHandle handle, String lockKey, TransactionRequestBase[] transactions)
        {
            // Dispatch request
            var trParams = transactions[0] as TranslatedTransactionRequestBase;
            var server = GetServer(trParams.XmlDocument);
            server.ExecuteTransactionsRequest(context.RequestIdentifier, handle, lockKey, transactions);
            context.Yield();
        }

        [Sequence]
        public void Sequence_LockConnectionRequest(SequenceContext context, ITransactionManagementClient client, ConnectionHandle handle)
        {
            throw new NotImplementedException();
        }

        [Sequence]
        public void Sequence_UnlockConnectionRequest(SequenceContext context, ITransactionManagementClient client, ConnectionHandle handle, String lockContext)
        {
            throw new NotImplementedException();
        }

        #endregion ITransactionManagementMasterServer Members

        /// <summary>
        /// Determines the appropriate FDT server based on the namespace defined in the document.
        /// </summary>
        /// <param name="document">XmlDocument that defines the namespace we are looking for.</param>
        /// <returns>The server that fills the request.</returns>
        private ITransactionManagementServer GetServer(XmlDocument document)
        {
            // OuterXml holds the full document text, so a key matches wherever it appears, whether
            // in a namespace declaration, an attribute or element text. For example, the key
            // "urn:x" also matches a document containing "urn:xy".
            var fullns = document.OuterXml;

            foreach(var kvp in _nsToProtocol)
            {
                // Returns on the first key found in dictionary enumeration order, so if a document
                // contains several keys, that order decides the server. A protocol name that is
                // absent from _servers makes the indexer throw KeyNotFoundException.
                if (fullns.Contains(kvp.Key)) return _servers[kvp.Value];
            }

            // Reached only when no key occurs in the document; the whole XML text is put into the
            // failure message.
            DbC.Fail(this, "Unknown document " + fullns, null);
            return null;

        }
    }
}
