namespace BrinoLin.Services.Application.DataAccess.DataSynchronizationService
{
    /// <summary>
    /// Lock state of a dataset.
    /// </summary>
    public enum DatasetLockState
    {
        /// <summary>
        /// The dataset is not locked.
        /// </summary>
        Unlocked,

        /// <summary>
        /// The dataset is locked by this application (locally).
        /// </summary>
        Local,

        /// <summary>
        /// Second name of <see cref="Unlocked"/>.
        /// </summary>
        DatasetIsUnlocked = Unlocked,

        /// <summary>
        /// Second name of <see cref="Local"/>.
        /// </summary>
        DatasetIsLocked = Local
    }
}
