namespace BrinoLin.Services.Implementation
{
    /// <summary>
    /// Handler called when a service client has finished processing an external stimulus
    /// (a response or notification that came from outside).
    /// </summary>
    public delegate void ExternalStimulusFinishedDelegate();

    /// <summary>
    /// Implemented by service clients that report the end of every external stimulus they process.
    /// </summary>
    public interface IExternalStimulusFinished
    {
        /// <summary>
        /// Raised after the last external stimulus (e.g. a call back) has been processed.
        /// </summary>
        event ExternalStimulusFinishedDelegate ExternalStimulusFinishedEvent;
    }
}
