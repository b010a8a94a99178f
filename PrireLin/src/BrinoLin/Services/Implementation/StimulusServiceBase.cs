namespace BrinoLin.Services.Implementation
{
    /// <summary>
    /// implementation of IExternalStimulusFinished interface
    /// </summary>
    public abstract class StimulusServiceBase : ServiceBase, IExternalStimulusFinished
    {
        /// <summary>
        /// event referred to as part of the interface IExternalStimulusFinished
        /// </summary>
        public event ExternalStimulusFinishedDelegate ExternalStimulusFinishedEvent;
        /// <summary>
        /// should be called by the derived class to indicate that the last external stimulus 
        /// (e.g. call_back function) has been processed
        /// </summary>
        protected void StimulusFinished()
        {
            // Raising the event tells listeners that the last external callback has finished
            // processing; with no listeners nothing happens.
            if (ExternalStimulusFinishedEvent != null)
            {
                ExternalStimulusFinishedEvent();
            }
        }
        /// <summary>
        /// releases the event subscribers when disposing
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the event is cleared here; base Dispose is not called by this override.
            if (disposing)
            {
                ExternalStimulusFinishedEvent = null;
            }
        }
    }
}
