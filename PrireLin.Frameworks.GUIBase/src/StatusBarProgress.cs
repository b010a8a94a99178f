/*
 * Subscribes one observer to the parameter at the component's full data path and turns its
 * not-applicable flag into two events. Applicable means a progress is running. The data path
 * provider rebuilds the subscription whenever the path changes. Initialize registers the observer
 * with the data manager. The observer is enabled only while a data manager, a valid path and a
 * subscription are all present. Release disposes of the observer and reports the end of any
 * running progress. Events fire only on a change of the running state, so repeated updates do not
 * raise them twice.
 */
using System;
using System.ComponentModel;

using BrinoLin.Infrastructure.Localization;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using PrireLin.Frameworks.GUIBase.AggregationClasses;

namespace PrireLin.Frameworks.GUIBase
{
    /// <summary>
    /// Watches a progress parameter (the device model's up/download progress). The parameter is not
    /// applicable while nothing runs: ProgressStarted is raised when it becomes applicable, ProgressFinished
    /// when it is not applicable any more.
    /// </summary>
    public class StatusBarProgress : Component, IManagedDataComponent
    {
        /// <summary>
        /// Keys into the component's Events list; one shared object per event keeps the handler
        /// storage per instance.
        /// </summary>
        private static readonly object Event_ProgressStarted = new object();
        private static readonly object Event_ProgressFinished = new object();

        /// <summary>
        /// Client reference of the single subscription, used to pick its updates out of the
        /// observer's batch.
        /// </summary>
        private const int ProgressObserverRef = 0;

        private readonly DataPathProvider dataPathProviderImpl;
        private readonly Observer progressObserver;
        private IDataManager dataManager;
        /// <summary>
        /// The last state reported through the events; it starts false, so the first applicable
        /// update raises ProgressStarted.
        /// </summary>
        private bool progressRunning;

        /// <summary>
        /// The path-changed handler and the observer update handler are wired before any path can
        /// be set.
        /// </summary>
        public StatusBarProgress()
        {
            this.dataPathProviderImpl = new DataPathProvider(this);
            this.dataPathProviderImpl.FullDataPathChanged += new DataPathChangedEventHandler(this.DataPathProviderImpl_FullDataPathChanged);
            this.progressObserver = new Observer(this);
            this.progressObserver.Update += new ObserverUpdateEventHandler(this.ProgressObserver_Update);
        }

        public StatusBarProgress(IContainer container)
            : this()
        {
            container.Add(this);
        }

        public event EventHandler ProgressStarted
        {
            add { Events.AddHandler(Event_ProgressStarted, value); }
            remove { Events.RemoveHandler(Event_ProgressStarted, value); }
        }

        public event EventHandler ProgressFinished
        {
            add { Events.AddHandler(Event_ProgressFinished, value); }
            remove { Events.RemoveHandler(Event_ProgressFinished, value); }
        }

        #region IManagedDataComponent

        /// <summary>
        /// The observer is added to the manager before it is enabled; UpdateObserverState turns it
        /// on only if a valid path was already subscribed.
        /// </summary>
        public void Initialize(IDataManager dataManager, IInteractionManager interactionManager, IInformationManager informationManager, IResourceManager resourceManager)
        {
            this.dataManager = dataManager;
            this.dataManager.AddObserver(this.progressObserver);
            this.UpdateObserverState();
        }

        /// <summary>
        /// The data manager is cleared, and a progress still running ends with ProgressFinished, so
        /// listeners are not left in the started state.
        /// </summary>
        public void Release(ReleaseReason reason)
        {
            this.progressObserver.Release();
            this.dataManager = null;
            this.SetProgressRunning(false);
        }

        #endregion

        #region IDataPathProvider

        public event DataPathChangedEventHandler FullDataPathChanged
        {
            add { this.dataPathProviderImpl.FullDataPathChanged += value; }
            remove { this.dataPathProviderImpl.FullDataPathChanged -= value; }
        }

        public DataPath DataPath
        {
            get { return this.dataPathProviderImpl.DataPath; }
            set { this.dataPathProviderImpl.DataPath = value; }
        }

        public bool DataPathValid
        {
            get { return this.dataPathProviderImpl.DataPathValid; }
            set { this.dataPathProviderImpl.DataPathValid = value; }
        }

        public DataPath FullDataPath
        {
            get { return this.dataPathProviderImpl.FullDataPath; }
        }

        public bool FullDataPathValid
        {
            get { return this.dataPathProviderImpl.FullDataPathValid; }
        }

        public IDataPathProvider RootPathProvider
        {
            get { return this.dataPathProviderImpl.RootPathProvider; }
            set { this.dataPathProviderImpl.RootPathProvider = value; }
        }

        #endregion

        /// <summary>
        /// The observer is disabled and cleared before resubscribing, so no update for the old path
        /// arrives in between; an invalid path leaves it with no subscription and therefore
        /// disabled.
        /// </summary>
        private void DataPathProviderImpl_FullDataPathChanged(object sender, DataPathChangedEventArgs e)
        {
            this.progressObserver.Enabled = false;
            this.progressObserver.Clear();
            if (e.DataPathValid)
            {
                this.progressObserver.AddSubscription(ProgressObserverRef, e.DataPath);
            }
            this.UpdateObserverState();
        }

        private void UpdateObserverState()
        {
            // All three conditions are needed: before Initialize, with an invalid path or with
            // nothing subscribed, the observer stays off.
            this.progressObserver.Enabled = this.dataManager != null && this.FullDataPathValid && this.progressObserver.SubscriptionCount > 0;
        }

        /// <summary>
        /// Only updates for the progress reference that carry flags count; others in the same batch
        /// are ignored.
        /// </summary>
        private void ProgressObserver_Update(object sender, ObserverUpdateEventArgs e)
        {
            foreach (SubscriptionData update in e.Updates)
            {
                if (update.ClientReference == ProgressObserverRef && update.Flags != null)
                {
                    // Not applicable means no progress. For example, the updates applicable,
                    // applicable, not applicable raise ProgressStarted once and ProgressFinished
                    // once.
                    this.SetProgressRunning(!update.Flags.IsNotApplicable);
                }
            }
        }

        /// <summary>
        /// No change, no event: the early return makes repeated updates with the same state silent.
        /// </summary>
        private void SetProgressRunning(bool running)
        {
            if (running == this.progressRunning)
            {
                return;
            }
            this.progressRunning = running;

            // The running flag picks the key: true raises ProgressStarted and false raises
            // ProgressFinished.
            EventHandler handler = (EventHandler)Events[running ? Event_ProgressStarted : Event_ProgressFinished];
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
