namespace BrinoLin.Services.Application.Communication
{
    /// <summary>
    /// Error values that can be returned by the firstbyte property.
    /// </summary>
    public enum ECommunicationError
    {
        /// <summary>
        /// The requested function has not been processed due to a 
        /// abort service request.
        /// </summary>
        abort = 0,
        /// <summary>
        /// The requested function has not been processed because the 
        /// addressed device is busy.
        /// </summary>
        busy = 1,
        /// <summary>
        /// The specified communication reference is invalid.
        /// </summary>
        invalidCommunicationReference = 2,
        /// <summary>
        /// The communication connection between the process control system 
        /// and the communication interface is broken.
        /// </summary>
        noConnection = 3,
        /// <summary>
        /// The FDT communication interface cannot perform multiple communication 
        /// functions in parallel. The communication request has been rejected.
        /// </summary>
        noParallelServices = 4,
        /// <summary>
        /// The process control system has sent a response message without having 
        /// received a pending request.
        /// </summary>
        noPendingRequest = 5,
        /// <summary>
        /// An unknown error has occurred.
        /// </summary>
        unknownError = 6,
        /// <summary>
        /// A timeout etc.
        /// </summary>
        timeout = 7,
        /// <summary>
        /// An error specific to the DTM. Refer to additional information 
        /// provided by the CIE.
        /// </summary>
        dtmSpecific = 8,
        /// <summary>
        /// The requested action is not supported by the CIE.
        /// </summary>
        notSupportedFeature = 9,
        /// <summary>
        /// The requested action was not executed in the specified time.
        /// </summary>
        sequenceTimeExpired = 10
    }
}
