/*
 * Adapts a list of ObtanorDevice values between a subscribed data path and the GUI. An observer
 * subscription on FullDataPath delivers list updates, which replace the held list. The value to
 * write is built either from GetWriteValue handlers or from the held list. Validity is not
 * computed here: callers set IsValid, ValidateContent reports it, and the two Trigger methods let
 * callers re-run change notification and validation on demand.
 */
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using System;
using System.Collections.Generic;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.AggregationClasses;
using PrireLin.Frameworks.GUIBase.DataTypeAdapters;
using Calveto.Dortador.Shared;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;

namespace Calveto.Dortador.Gui.AddressManagement
{
    /// <summary>
    /// DataTypeAdapter used for Devicelists
    /// </summary>
    public class DeviceListAdapter : DataTypeAdapterBase
    {
        /// <summary>
        /// Starts as DefaultValue, and a null assigned through Value is replaced by DefaultValue.
        /// </summary>
        private List<ObtanorDevice> currentValue;
        
        /// <summary>
        /// Adapter for device lists
        /// </summary>
        public DeviceListAdapter() :
            this(null, null)
        {
        }
        /// <summary>
        /// DeviceListAdapter
        /// </summary>
        public DeviceListAdapter(IDataPathProvider ownerDataPathProvider, IDataStateProvider ownerDataStateProvider) :
            base(ownerDataPathProvider, ownerDataStateProvider)
        {
            this.currentValue = DefaultValue;
            this.ControlType = ParameterControlType.UserChangeable;
        }

        /// <summary>
        /// Set only by callers; ValidateContent passes it on as the validation result.
        /// </summary>
        private bool isValid = true;
        public bool IsValid
        {
            get { return this.isValid; }
            set { this.isValid = value;}
        }

        public bool IsModified { get { return this.parameterState.IsModified; } }

        /// <summary>
        /// Each read builds a new list, so one default instance is never shared between
        /// assignments.
        /// </summary>
        protected virtual List<ObtanorDevice> DefaultValue { get { return new List<ObtanorDevice>(); } }

        /// <summary>
        /// GetValue : gets a Value from the VAN
        /// </summary>
        public List<ObtanorDevice> Value
        {
            get
            {
                // Reads return null until the state was initialized and data-type compliant, so
                // callers must handle null even though the field itself is set.
                if ((!this.parameterState.WasInitialized) || (!this.parameterState.IsDataTypeCompliant))
                    return null;
                return this.currentValue;
            }
            set
            {
                if (!this.parameterState.IsInitialized)
                    throw new InvalidOperationException("Setting value of an uninitialized datatype adapter is not allowed!");

                // A null value becomes an empty default list, and CoreValueChanged runs only after
                // the field is updated so that observers see the new list.
                this.currentValue = value ?? this.DefaultValue;
                this.CoreValueChanged();
            }
        }

        public class GetWriteValueEventArgs : EventArgs
        {
            public List<ObtanorDevice> DeviceList { get; private set; }
            public GetWriteValueEventArgs()
            {
                this.DeviceList = new List<ObtanorDevice>();
            }
        }
        
        public event EventHandler<GetWriteValueEventArgs> GetWriteValue;

        /// <summary>
        /// GetCurrentValue : gives the current value that should be written to the VAN
        /// </summary>
        protected override CoDIAValue GetCurrentValue()
        {
            // With handlers attached, each handler fills the same fresh, initially empty list in
            // the event args, and that list is written instead of currentValue.
            if (GetWriteValue != null)
            {
                GetWriteValueEventArgs newWriteValue = new GetWriteValueEventArgs();
                GetWriteValue(this, newWriteValue);
                return new GenericListValue<ObtanorDevice>(newWriteValue.DeviceList);
            }
            else return new GenericListValue<ObtanorDevice>(this.currentValue);
        }
         

        protected override void AddObserver(Observer parameterObserver)
        {
            // Clearing first means repeated calls still leave just one Value subscription.
            this.parameterObserver.Clear();
            this.parameterObserver.AddSubscription((int)BaseSubscriptionID.Value, this.FullDataPath);
        }
        /// <summary>
        /// ObserverValueChanged
        /// </summary>
        protected override bool ObserverValueChanged(SubscriptionData updateEvent, out bool validationParamaterChanged)
        {
            validationParamaterChanged = false;

            // Updates carrying any other client reference return false and are ignored.
            if (updateEvent.ClientReference == (int)BaseSubscriptionID.Value)
            {
                GenericListValue<ObtanorDevice> coDIAValue = updateEvent.Value as GenericListValue<ObtanorDevice>;
                if (coDIAValue == null)
                    DbC.Fail(this,
                        String.Format("Unexpected Datatype received in observer update. Expected '{0}' but got '{1}'", typeof(GenericListValue<ObtanorDevice>), updateEvent.Value.GetType()), null);
                // The received elements are copied into a new list, and the assignment goes
                // through the Value setter, which throws if the state is not initialized and
                // raises a change notification.
                Value = new List<ObtanorDevice>(coDIAValue.Value);
                return true;
            }
            return false;
        }

      /// <summary>
      /// ValidateContent
      /// </summary>
        protected override void ValidateContent(out bool isValid, out bool isDataTypeCompliant)
        {
            // Data-type compliance is always reported, because validity rests on IsValid alone.
            isDataTypeCompliant = true;
            isValid = IsValid;
        }


        /// <summary>
        /// Lets callers raise a change notification after modifying the held list in place.
        /// </summary>
        public void TriggerValueChanged()
        {
            CoreValueChanged();
        }

        /// <summary>
        /// Lets callers re-run validation after changing IsValid.
        /// </summary>
        public void TriggerContentValidation()
        {
            ValidateContentInternal();
        }
    }
}
