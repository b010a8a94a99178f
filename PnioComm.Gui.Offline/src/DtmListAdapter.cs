/*
 * Adapts a list of configured DTMs between a GUI parameter and the base data-type adapter
 * framework. The adapter keeps a local list and hands it out through Value only after the
 * parameter state was initialized and is compliant. When an observer update arrives under its one
 * fixed subscription code, it replaces that list. When writing, GetWriteValue handlers can supply
 * the list instead of the stored one. Validity is set from outside through IsValid and read back
 * during content validation.
 */
using System;
using System.Collections.Generic;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.AggregationClasses;
using PrireLin.Frameworks.GUIBase.DataTypeAdapters;
using BrinoLin.Services;
using BrinoLin.Services.Application.DataAccess;
using PnioComm.Shared;


namespace PnioComm.Gui.Offline
{
    public class DtmListAdapter : DataTypeAdapterBase
    {

        #region Type Definitions
        public class GetWriteValueEventArgs : EventArgs
        {
            public List<ConfiguredDtm> DtmList { get; private set; }

            public GetWriteValueEventArgs()
            {
                DtmList = new List<ConfiguredDtm>();
            }
        }

        #endregion

        #region Member fields
        /// <summary>
        /// Client reference that tags the single subscription this adapter registers;
        /// ObserverValueChanged ignores updates carrying any other reference.
        /// </summary>
        private const int SpecialSubscriptionCode = -2147483647;
        private List<ConfiguredDtm> currentValue;
        private bool isValid = true;
        #endregion

        public event EventHandler<GetWriteValueEventArgs> GetWriteValue;


        public DtmListAdapter()
            : this(null, null)
        {

        }

        public DtmListAdapter(IDataPathProvider ownerDataPathProvider, IDataStateProvider ownerDataStateProvider)
            : base(ownerDataPathProvider, ownerDataStateProvider)
        {
            this.currentValue = DefaultValue;

            this.ControlType = ParameterControlType.UserChangeable;
        }

        public bool IsValid
        {
            get { return isValid; }
            set
            {
                isValid = value;
            }
        }

        public bool IsModified
        {
            get { return parameterState.IsModified; }
        }

        protected virtual List<ConfiguredDtm> DefaultValue { get { return new List<ConfiguredDtm>(); } }

        public List<ConfiguredDtm> Value
        {
            get
            {
                // Returns null rather than the stored list until the state was initialized and the
                // content is data-type compliant.
                if (!this.parameterState.WasInitialized || !this.parameterState.IsDataTypeCompliant)
                    return null;

                return this.currentValue;
            }
            set
            {
                if (!this.parameterState.IsInitialized)
                    throw new InvalidOperationException("Setting value of an uninitialized datatype adapter is not allowed!");

                // A null assignment is replaced with a fresh empty list from DefaultValue, so the
                // stored value is never null after a set.
                this.currentValue = value ?? DefaultValue;
                CoreValueChanged();
            }
        }



        protected override CoDIAValue GetCurrentValue()
        {
            // If any handler is attached, the list the handlers fill into the event args is
            // written and the stored list is skipped.
            if (GetWriteValue != null)
            {
                GetWriteValueEventArgs args = new GetWriteValueEventArgs();
                GetWriteValue(this, args);
                return new GenericListValue<ConfiguredDtm>(args.DtmList);
            }
            else
                return new GenericListValue<ConfiguredDtm>(this.currentValue);
        }

        protected override void AddObserver(Observer parameterObserver)
        {
            // Clears any existing subscriptions so that only one remains, keyed by
            // SpecialSubscriptionCode on this adapter's full data path; the passed observer is not
            // used.
            this.parameterObserver.Clear();
            this.parameterObserver.AddSubscription(SpecialSubscriptionCode, this.FullDataPath);
        }

        protected override bool ObserverValueChanged(BaseSubscriptionService.SubscriptionData updateEvent, out bool validationParamaterChanged)
        {
            validationParamaterChanged = false;
            if (updateEvent.ClientReference == SpecialSubscriptionCode)
            {
                GenericListValue<ConfiguredDtm> generic = updateEvent.Value as GenericListValue<ConfiguredDtm>;
                if (generic == null)
                    BrinoLin.Infrastructure.DesignByContract.DbC.Fail(this, string.Format("Unexpected Datatype received in observer update. Expected '{0}' but got '{1}'", typeof(GenericListValue<ConfiguredDtm>), updateEvent.Value.GetType()), null);

                // Copies the received list and goes through the Value setter, so it throws if the
                // state is not initialized and raises a value change.
                Value = new List<ConfiguredDtm>(generic.Value);
                return true;
            }
            return false;
        }

        protected override void ValidateContent(out bool isValid, out bool isDataTypeCompliant)
        {
            // Compliance is always reported as true; validity only reflects what was last assigned
            // to IsValid.
            isDataTypeCompliant = true;
            isValid = IsValid;
        }

        public void TriggerValueChanged()
        {
            this.CoreValueChanged();
        }

        public void TriggerContentValidation()
        {
            this.ValidateContentInternal();
        }

       
    }
}
