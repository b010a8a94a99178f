namespace PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService
{
    /// <summary>
    /// The entries of the communication context of a device parameter (the dictionary that
    /// travels with a <c>DeviceParameterDescription</c>) and their values. The callers name some
    /// values in several spellings; those spellings share one value.
    /// </summary>
    public static class CommunicationContext
    {
        /// <summary>
        /// Keys of the context dictionary.
        /// </summary>
        public enum EContextEntry
        {
            RefreshType,
            MayFail
        }

        /// <summary>
        /// When and how a device parameter is read from the device.
        /// </summary>
        public enum RefreshType
        {
            Normal = 0,
            Full,
            Static,
            Offline,
            OfflineFast,
            Slow,
            FAST,
            OneShot,
            Oneshot = OneShot,
            ONESHOT = OneShot,
            Cyclic,
            CYCLIC = Cyclic,
            CYCLICAL = Cyclic,
            OnChange,
            OnceAfterWrite,
            Implicit,
            Asynchronous,
            Externally,
            Freezable,
            NonRefresh,
            NoRefresh = NonRefresh,
            Never,
            ReadAll,
            RefreshAllowed,
            AutomaticRefresh,
            HighPriorityRefresh,
            PDIRefresh,
            PrimaryValue,
            ProcessValueOnly,
            ExecutingSessionContext,
            DEVICEINITIALISATIONONLY,
            EventBased,
            IdleParameterRefresh
        }

        /// <summary>
        /// Priority of the communication of a device parameter.
        /// </summary>
        public enum Priority
        {
            // What a transaction has when its context names no priority (TransactionEntry.Priority).
            None = 0,
            Low,
            LOW = Low,
            Low_Priority = Low,
            High,
            high = High
        }
    }
}
