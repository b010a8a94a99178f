using System;
using System.Collections.Generic;
#if PNPBDTM
using PnpbDtm.Shared;
#else
using Calveto.Dortador.Shared;
#endif
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Application.DataAccess;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.DataTypeAdapters;

#if PNPBDTM
namespace PnpbDtm.Gui.Offline
#else
namespace Calveto.Dortador.Gui.Offline
#endif
{
    /// <summary>
    /// A <see cref="DataTypeAdapterBase"/> to transfer a list of dtm parameters.
    /// Resulting dialog parameter is of the type <see cref="GenericListValue{ConfiguredDtm}"/>.
    /// </summary>
    public class DtmListAdapter : DataTypeAdapterBase
    {
        /// <summary>
        /// The current value of the adapter.
        /// </summary>
        private List<ConfiguredDtm> currentValue;

        /// <summary>
        /// Event to request the writable value of this adapter.
        /// </summary>
        public event EventHandler<GetWriteValueEventArgs> GetWriteValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="DtmListAdapter"/> class.
        /// </summary>
        public DtmListAdapter()
            : this(null, null)
        {
        }

        private bool isValid = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="DtmListAdapter"/> class.
        /// </summary>
        /// <param name="ownerDataPathProvider">The data path provider.</param>
        /// <param name="ownerDataStateProvider">The state provider.</param>
        public DtmListAdapter(
            IDataPathProvider ownerDataPathProvider,
            IDataStateProvider ownerDataStateProvider)
            : base(ownerDataPathProvider, ownerDataStateProvider)
        {
            // Starts with an empty list. The Value getter still returns null until the state is
            // initialized.
            currentValue = DefaultValue;
            base.ControlType = PrireLin.Frameworks.GUIBase.AggregationClasses.ParameterControlType.UserChangeable;
        }

        /// <summary>
        /// Validity flag set by the dialog and reported through ValidateContent. It starts out
        /// true.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return this.isValid;
            }

            set
            {
                this.isValid = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is modified.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is modified; otherwise, <c>false</c>.
        /// </value>
        public bool IsModified
        {
            get { return parameterState.IsModified; }
        }

        /// <summary>
        /// Gets the default value.
        /// </summary>
        /// <value>The default value.</value>
        protected virtual List<ConfiguredDtm> DefaultValue
        {
            // Returns a new list on every call, so adapters and repeated resets never share one
            // list instance.
            get { return new List<ConfiguredDtm>(); }
        }

        /// <summary>
        /// Gets or sets the value of this parameter.
        /// </summary>
        /// <exception cref="InvalidOperationException">Setting value of an uninitialized datatype adapter is not allowed!</exception>
        public List<ConfiguredDtm> Value
        {
            get
            {
                // Callers get null, not an empty list, until the state reports initialization and
                // data type compliance.
                if (!parameterState.WasInitialized || !parameterState.IsDataTypeCompliant)
                {
                    return null;
                }

                return this.currentValue;
            }
            set
            {
                if (!parameterState.IsInitialized)
                {
                    throw new InvalidOperationException(
                        "Setting value of an uninitialized datatype adapter is not allowed!");
                }

                // A null assignment becomes a fresh empty list, so currentValue is never null
                // after a set.
                this.currentValue = value ?? DefaultValue;

                CoreValueChanged();
            }
        }

        /// <summary>
        /// Gets the currents value.
        /// </summary>
        protected override BrinoLin.BasicDataTypes.CoDIAValue GetCurrentValue()
        {
            // When the dialog handles GetWriteValue, its list is written back and currentValue is
            // ignored. The list starts empty, so a handler that adds nothing writes back an empty
            // list. All handlers fill the same args instance.
            if (GetWriteValue != null)
            {
                GetWriteValueEventArgs args = new GetWriteValueEventArgs();
                GetWriteValue(this, args);
                return new GenericListValue<ConfiguredDtm>(args.DtmList);
            }
            return new GenericListValue<ConfiguredDtm>(currentValue);
        }

        /// <summary>
        /// Adds an observer.
        /// </summary>
        /// <param name="parameterObserver">The parameter observer.</param>
        protected override void AddObserver(PrireLin.Frameworks.GUIBase.Observer parameterObserver)
        {
            this.parameterObserver.Clear();
            // Clear first so repeated calls leave exactly one subscription on this adapter's path.
            // The parameter argument is not used; the inherited observer field is. The client
            // reference here must match the one checked in ObserverValueChanged.
            this.parameterObserver.AddSubscription((int)BaseSubscriptionID.Value, FullDataPath);
        }

        /// <summary>
        /// Handles observer updates.
        /// </summary>
        /// <param name="updateEvent">The update event.</param>
        /// <returns>
        /// True, if the observer update was for this adapter.
        /// </returns>
        protected override bool ObserverValueChanged(BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.SubscriptionData updateEvent, out bool validationParamaterChanged)
        {
            // This adapter has no validation parameters, so this is always false.
            validationParamaterChanged = false;

            // Only updates carrying the client reference registered in AddObserver belong to this
            // adapter; returning false lets other handlers claim the update.
            if (updateEvent.ClientReference == (int)BaseSubscriptionID.Value)
            {
                var configuredDtms = updateEvent.Value as GenericListValue<ConfiguredDtm>;
                if (configuredDtms == null)
                {
                    DbC.Fail(
                        this,
                        string.Format("Unexpected Datatype received in observer update. Expected '{0}' but got '{1}'", typeof(GenericListValue<ConfiguredDtm>), updateEvent.Value.GetType()),
                        null);
                }

                // The update's elements are copied into a new list, so later changes to this
                // adapter's list do not alter the list held by the update. Assigning through Value
                // throws if the adapter is not initialized, and raises the value-changed
                // notification.
                Value = new List<ConfiguredDtm>(configuredDtms.Value);
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Validates the content of this parameter control.
        /// </summary>
        /// <param name="isValid">if set to <c>true</c> then the value of the UI-Control is valid.</param>
        /// <param name="isDataTypeCompliant">if set to <c>true</c> then the value of the UI-Control is in the data type domain.</param>
        protected override void ValidateContent(out bool isValid, out bool isDataTypeCompliant)
        {
            // Compliance is always reported, so validity depends only on IsValid. That flag is
            // never computed here: set IsValid, then call TriggerContentValidation so the
            // framework re-reads it.
            isDataTypeCompliant = true;
            isValid = IsValid;
        }

        /// <summary>
        /// Triggers the value changed.
        /// </summary>
        public void TriggerValueChanged()
        {
            // Lets the dialog report edits it made to the list in place, which the Value setter
            // would not notice.
            CoreValueChanged();
        }

        /// <summary>
        /// Triggers the content validation.
        /// </summary>
        public void TriggerContentValidation()
        {
            ValidateContentInternal();
        }

        /// <summary>
        /// Event args for transfer of a Dtm list
        /// </summary>
        public class GetWriteValueEventArgs : EventArgs
        {
            /// <summary>
            /// Default constructor
            /// </summary>
            public GetWriteValueEventArgs()
            {
                // Starts empty so handlers add entries without having to create the list.
                DtmList = new List<ConfiguredDtm>();
            }

            /// <summary>
            /// Dtm list
            /// </summary>
            public List<ConfiguredDtm> DtmList { get; private set; }
        }
    }
}
