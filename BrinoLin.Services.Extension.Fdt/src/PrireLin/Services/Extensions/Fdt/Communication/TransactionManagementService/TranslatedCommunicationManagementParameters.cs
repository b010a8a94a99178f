/*
 * Parameter types that carry a parsed XmlDocument for each message kind through the generic
 * communication service. Every XmlDocument field is marked NonSerialized, so it is left out of
 * binary serialization and is null after deserialization, while the other fields are kept. Each
 * class adds the document to its hash list. The close request, transaction request, abort request
 * and close response classes put the base fields first; the open request, open response and
 * transaction response classes do not call the base implementation.
 */
using System;
using System.Xml;
using System.Collections;
using BrinoLin.Services.Extension.Fdt.Topology;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using PrireLin.Services.Application.Communication.TransactionManagementService;

namespace PrireLin.Services.Extensions.Fdt.Communication.TransactionManagementService
{
    [Serializable]
    public class TranslatedOpenRequestParameters : OpenRequestParameters
    {
        /// <summary>
        /// Not serialized, so code on the receiving side of a serialization boundary sees null
        /// here.
        /// </summary>
        [NonSerialized]
        public readonly XmlDocument XmlDocument;
        public readonly string ProtocolId;
        public readonly DtmChannel DtmChannel;

        public TranslatedOpenRequestParameters(XmlDocument xmlDocument,
            DtmChannel channel, string protocolId)
            : base(channel == null ? String.Empty : channel.Identifier)
        {
            DtmChannel = channel;
            XmlDocument = xmlDocument;
            ProtocolId = protocolId;
        }

        /// <summary>
        /// Hashes the document and then the protocol id; DtmChannel is not added here.
        /// </summary>
        protected override void OnGetHashData(ArrayList customHashFields)
        {
            customHashFields.Add(XmlDocument);
            customHashFields.Add(ProtocolId);
        }
    }

    [Serializable]
    public class TranslatedCloseRequestParameters : CloseRequestParameters
    {
        [NonSerialized]
        public readonly XmlDocument XmlDocument;

        public TranslatedCloseRequestParameters(XmlDocument xmlDocument)
        {
            XmlDocument = xmlDocument;
        }

        protected override void OnGetHashData(ArrayList customHashFields)
        {
            base.OnGetHashData(customHashFields);
            customHashFields.Add(XmlDocument);
        }
    }

    [Serializable]
    public class TranslatedTransactionRequestBase : TransactionRequestBase
    {
        [NonSerialized]
        public readonly XmlDocument XmlDocument;

        public TranslatedTransactionRequestBase(XmlDocument xmlDocument)
        {
            XmlDocument = xmlDocument;
        }

        protected override void OnGetHashData(ArrayList customHashFields)
        {
            base.OnGetHashData(customHashFields);
            customHashFields.Add(XmlDocument);
        }
    }

	[Serializable]
	public class TranslatedAbortRequestParameters : AbortRequestParameters
	{
        [NonSerialized]
        public readonly XmlDocument XmlDocument;

		public TranslatedAbortRequestParameters(XmlDocument xmlDocument)
		{
			XmlDocument = xmlDocument;
		}

		protected override void OnGetHashData(ArrayList customHashFields)
		{
			base.OnGetHashData(customHashFields);
			customHashFields.Add(XmlDocument);
		}
	}

    [Serializable]
    public class TranslatedOpenResponseParameters : OpenResponseParameters
    {
        [NonSerialized]
        public readonly XmlDocument XmlDocument;

        public TranslatedOpenResponseParameters(XmlDocument xmlDocument)
        {
            XmlDocument = xmlDocument;
        }

        /// <summary>
        /// Only the document goes into the hash list; base fields are not added.
        /// </summary>
        protected override void OnGetHashData(ArrayList customHashFields)
        {
            customHashFields.Add(XmlDocument);
        }
    }


    [Serializable]
    public class TranslatedCloseResponseParameters : CloseResponseParameters
    {
        [NonSerialized]
        public readonly XmlDocument XmlDocument;

        public TranslatedCloseResponseParameters(XmlDocument xmlDocument)
        {
            XmlDocument = xmlDocument;
        }

        protected override void OnGetHashData(ArrayList customHashFields)
        {
            base.OnGetHashData(customHashFields);
            customHashFields.Add(XmlDocument);
        }
    }

    [Serializable]
    public class TranslatedTransactionResponseBase : TransactionResponseBase
    {
        [NonSerialized]
        public readonly XmlDocument XmlDocument;

        public TranslatedTransactionResponseBase(XmlDocument xmlDocument)
        {
            XmlDocument = xmlDocument;
        }

        protected override void OnGetHashData(ArrayList customHashFields)
        {
            // Only the document goes into the hash list; base fields are not added.
            customHashFields.Add(XmlDocument);
        }

        public override string ToString()
        {
            // The document is null when a check threw before a document was returned, when an
            // empty document was passed in, or after deserialization; that case prints "Empty
            // document" instead of the XML.
            if (XmlDocument != null)
            {
                return base.ToString() + "; XML: " + XmlDocument.OuterXml;
            }
            else
            {
                return base.ToString() + "; XML: Empty document";
            }
        }
    }
}
