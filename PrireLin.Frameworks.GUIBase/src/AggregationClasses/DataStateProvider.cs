using System;
using System.Collections.Generic;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.GUIBase.AggregationClasses
{
    /// <summary>
    /// This class implements the interface IDataStateProvider and is mainly
    /// used for aggregation.
    /// </summary>
    /// <category>Codia .NET: Frameworks.GUIBase</category>
    public class DataStateProvider : IDataStateProvider
    {
        /// <summary>
        /// Holds a reference to the parent object to make sure that it will never be summarized.
        /// </summary>
        private IDataStateProvider parentObject;

        /// <summary>
        /// Holds an integer value which represents the summarized DataStates of all
        /// registered providers plus internalDataState.
        /// </summary>
        private DataState dataState;

        /// <summary>
        /// Holds the user-set DataState.
        /// </summary>
        private DataState internalDataState;

        /// <summary>
        /// The reference to the IDataStateProvider of the summarizer.
        /// </summary>
        private IDataStateProvider stateSummarizer;

        /// <summary>
        /// List of all providers which have been registered with this provider.
        /// </summary>
        private List<IDataStateProvider> registeredProviders = new List<IDataStateProvider>();

        #region public properties

        /// <summary>
        /// Public constructor which sets the readonly parentObject.
        /// </summary>
        /// <param name="parentObject">The new parentObject.</param>
        public DataStateProvider(IDataStateProvider parentObject)
        {
            this.parentObject = parentObject;
        }

        /// <summary>
        /// Read or write the internal DataState property.
        /// Summarized DataState and subproviders will be handled by CalculateNewDataState()
        /// </summary>
        /// <category>Frameworks.GUIBase</category>
        public DataState DataState
        {
            get { return dataState; }
            set
            {
                // Only the user-set part is compared here; the returned DataState is the
                // summarized value and may differ from what was set.
                if (value != internalDataState)
                {
                    internalDataState = value;
                    CalculateNewDataState();
                }
            }
        }

        /// <summary>
        /// The DataStateProvider might have a summarizing instance
        /// which normally is the window that is showing the parameter controls or
        /// the parameter source (ed. DisplayModel).
        /// </summary>
        /// <category>Frameworks.GUIBase</category>
        public IDataStateProvider StateSummarizer
        {
            get { return stateSummarizer; }
            set
            {
                // The check is against the parent object, not this instance, because the parent is
                // what gets registered with the summarizer.
                if (value == (IDataStateProvider)this.parentObject)
                {
                    throw new ArgumentException("Can not set StateSummarizer to myself (circular reference).", "StateSummarizer");
                }

                // The parent is first removed from the old summarizer so that it is never
                // summarized by two summarizers at once.
                if (this.stateSummarizer != null)
                {
                    this.stateSummarizer.UnregisterStateProvider(this.parentObject);
                }

                stateSummarizer = value;

                if (this.stateSummarizer != null)
                {
                    this.stateSummarizer.RegisterStateProvider(this.parentObject);
                }
            }
        }
        #endregion


        #region Event DataStateChanged, registering and unregistering methods

        /// <summary>
        /// Raised when the DataState gets changed.
        /// </summary>
        /// <category>Frameworks.GUIBase</category>
        public event DataStateChangedEventHandler DataStateChanged;

        /// <summary>
        /// Used by aggregation.
        /// </summary>
        /// <param name="stateProvider">The state provider you want to have summarized by this DataStateProvider.</param>
        /// <remarks>Required by IDataStateProvider.</remarks>
        /// <category>Frameworks.GUIBase</category>
        public void RegisterStateProvider(IDataStateProvider stateProvider)
        {
            // A provider that is already registered is ignored, so registering twice neither
            // doubles the event subscription nor triggers a recalculation.
            if (!this.registeredProviders.Contains(stateProvider))
            {
                // The self check runs after the duplicate check, so registering the parent fails
                // only while the parent is not in the list.
                if (stateProvider == (IDataStateProvider)this.parentObject)
                {
                    throw new InvalidOperationException("Can not register myself as StateProvider (circular reference).");
                }

                this.registeredProviders.Add(stateProvider);
                // Subscribing before recalculating means the new provider's state is already
                // included when the first DataStateChanged event is raised.
                stateProvider.DataStateChanged += ProviderDataStateChanged;
                CalculateNewDataState();
            }
        }

        /// <summary>
        /// Used by aggregation.
        /// </summary>
        /// <param name="stateProvider">The state provider you don't want to have summarized by this DataStateProvider anymore.</param>
        /// <remarks>Required by IDataStateProvider.</remarks>
        /// <category>Frameworks.GUIBase</category>
        public void UnregisterStateProvider(IDataStateProvider stateProvider)
        {
            if (this.registeredProviders.Contains(stateProvider))
            {
                // Unsubscribing before removal keeps a late event from this provider from reaching
                // the registration check below.
                stateProvider.DataStateChanged -= ProviderDataStateChanged;
                this.registeredProviders.Remove(stateProvider);
                CalculateNewDataState();
            }
        }

        #endregion

        #region private aggregation methods

        /// <summary>
        /// Every registered provider uses this method to notify about data state changes.
        /// Recalculation of the summarized data state will be triggered if necessary.
        /// </summary>
        /// <param name="sender">The DataStateProvider that sent the notification.</param>
        /// <param name="e">The state of the provider and the old state.</param>
        private void ProviderDataStateChanged(object sender, DataStateChangedEventArgs e)
        {
            IDataStateProvider provider = sender as IDataStateProvider;
            // A null sender or an unregistered sender is reported through DbC.Fail, and the
            // recalculation check below still runs afterwards.
            if (provider == null || !this.registeredProviders.Contains(provider))
            {
                DbC.Fail(this, "Got an update event by a not registered StateProvider!");
            }
            // I wanted to do this less complex, but this is the only possible solution
            // to not fail on sideeffects in ReadOnly <-> Normal transitions
            if (DataStateHelper.IsSummarizedDataStateRecalculationRequired(dataState, e.DataState, e.OldDataState))
            {
                CalculateNewDataState();
            }
        }

        /// <summary>
        /// Summarize DataStates and set dataState to the result. Triggers recalculation of the
        /// confirmHighestState, too
        /// </summary>
        private void CalculateNewDataState()
        {
            DataState calculatedDataState = DataStateHelper.CalculateSummarizedDataState(
                this.registeredProviders, this.internalDataState);

            // The event fires only on a real change, which stops endless notification between
            // nested providers whose states are equal.
            if (this.dataState != calculatedDataState)
            {
                // The arguments are built before dataState is overwritten so that the old
                // summarized value is still available.
                DataStateChangedEventArgs args = new DataStateChangedEventArgs(calculatedDataState, this.dataState);
                this.dataState = calculatedDataState;

                if (DataStateChanged != null)
                {
                    // The parent object is passed as sender because summarizers register the
                    // parent, and their registration check compares the sender against that.
                    DataStateChanged(this.parentObject, args);
                }
            }
        }
        #endregion
    }
}
