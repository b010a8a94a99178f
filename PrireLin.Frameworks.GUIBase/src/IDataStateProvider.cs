namespace PrireLin.Frameworks.GUIBase
{
    /// <summary>
    /// Providers register with a summarizer, which combines their states into one DataState.
    /// </summary>
    public interface IDataStateProvider
    {
        event DataStateChangedEventHandler DataStateChanged;

        void RegisterStateProvider(IDataStateProvider stateProvider);
        void UnregisterStateProvider(IDataStateProvider stateProvider);

        DataState DataState { get; }

        IDataStateProvider StateSummarizer { get; set; }
    }
}
