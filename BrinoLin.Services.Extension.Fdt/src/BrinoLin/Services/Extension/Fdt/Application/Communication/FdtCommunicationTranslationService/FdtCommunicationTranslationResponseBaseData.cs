/*
 * Defines abstract bases for translation-service response data: a shared root, a device variant
 * that holds an exception-style result, and a communication variant that holds a reference string.
 * Each variant adds its one field to the hash data through OnGetHashData.
 */
using System;
using System.Collections;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Exceptions;

namespace BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService
{
    [Serializable]
    public abstract class FdtCommunicationTranslationResponseBaseData : CustomHashDataServiceParameterBase
    {
        protected FdtCommunicationTranslationResponseBaseData() { }
    }

    [Serializable]
    public abstract class FdtCommunicationTranslationDeviceResponseData : FdtCommunicationTranslationResponseBaseData
    {
        private readonly BrinoLinException _communicationException;
        public BrinoLinException CommunicationException { get { return _communicationException; } }

        /// <summary>
        /// Without an explicit result the response counts as successful, because the field is set
        /// to BrinoLinException.Success.
        /// </summary>
        protected FdtCommunicationTranslationDeviceResponseData() { _communicationException = BrinoLinException.Success; }
        protected FdtCommunicationTranslationDeviceResponseData(BrinoLinException exception) { _communicationException = exception; }

        protected override void OnGetHashData(ArrayList customHashFields) { customHashFields.Add(_communicationException); }
    }

    [Serializable]
    public abstract class FdtCommunicationTranslationCommResponseData : FdtCommunicationTranslationResponseBaseData
    {
        private readonly string _communicationReference;

        public string CommunicationReference { get { return _communicationReference; } }

        /// <summary>
        /// The reference is stored as given; null is not rejected here and then also goes into the
        /// hash data.
        /// </summary>
        protected FdtCommunicationTranslationCommResponseData(string commReference) { _communicationReference = commReference; }

        protected override void OnGetHashData(ArrayList customHashFields) { customHashFields.Add(_communicationReference); }
    }
}
