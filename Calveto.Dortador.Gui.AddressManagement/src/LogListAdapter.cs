/*
 * Keeps a read-only GUI adapter's copy of a list of localized strings in step with a data
 * subscription. The constructor seeds an empty list and sets the control type to read-only.
 * AddObserver replaces any existing subscriptions with one on the adapter's full data path. Each
 * update tagged with that subscription's id is copied into the adapter, and the change is then
 * signalled.
 */
using System;
using System.Collections.Generic;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Application.DataAccess;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.AggregationClasses;
using PrireLin.Frameworks.GUIBase.DataTypeAdapters;

namespace Calveto.Dortador.Gui.AddressManagement
{
  /// <summary>
  /// Adapter to handle a list of <see cref="LocalizedStringValue"/> values.
  /// </summary>
	public class LogListAdapter : DataTypeAdapterBase
	{
		#region Fields

		/// <summary>
		/// Holds its own copy of the last received list, so later changes to the update's list do
		/// not reach it.
		/// </summary>
		List<LocalizedStringValue> currentValue;

		#endregion

		#region Construction

        public LogListAdapter()
            : this(null, null)
        {
        }

        public LogListAdapter(IDataPathProvider ownerDataPathProvider,
            IDataStateProvider ownerDataStateProvider)
            : base(ownerDataPathProvider, ownerDataStateProvider)
        {
            // Calls the virtual DefaultValue, so a subclass override runs here before that
            // subclass's constructor body has run.
            this.currentValue = this.DefaultValue;
            base.ControlType = ParameterControlType.ReadOnly;
        }
        #endregion

        #region Properties

        protected virtual List<LocalizedStringValue> DefaultValue
		{
            get
            {
                // Builds a new list on each call, so no two adapters share a default instance.
                return new List<LocalizedStringValue>();
            }
		}

        public List<LocalizedStringValue> Value
        {
            get
            {
                // Returns null rather than the empty default until the state is both initialized
                // and data-type compliant.
                if (parameterState.WasInitialized && parameterState.IsDataTypeCompliant == true)
                {
                    return currentValue;
                }
                else
                {
                    return null;
                }
            }
        }
        #endregion

		#region
		protected override void AddObserver(Observer parameterObserver)
		{
			// remove all existing subscriptions
			this.parameterObserver.Clear();
			this.parameterObserver.AddSubscription((int)BaseSubscriptionID.Value, base.FullDataPath);
		}

        protected override bool ObserverValueChanged(BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.SubscriptionData updateEvent,
            out bool validationParamaterChanged)
		{
			validationParamaterChanged = false;

            DataContainer dataContainer = updateEvent;
			// Only updates carrying the Value subscription id are handled; any other reference
			// returns false.
			if (dataContainer.ClientReference == (int)BaseSubscriptionID.Value)
			{
                GenericListValue<LocalizedStringValue> value = dataContainer.Value as GenericListValue<LocalizedStringValue>;
                if (value == null)
                {
                    string exceptionText = String.Format(
                        "Unexpected Datatype received in observer update. Expected '{0}' but got '{1}'",
                          typeof(GenericListValue<LocalizedStringValue>),
                          dataContainer.Value.GetType());
                    DbC.Fail(this, exceptionText);
                }

                currentValue = new List<LocalizedStringValue>(value.Value);
                              
                // Called only after currentValue already holds the new list.
                CoreValueChanged();

                // This adapter has no restictions, so there is no need to check
                // for a datatype change, but if one happend here, this would be the 
                // point to check validationParamaterChanged and to unload/reload all 
                // observers.
				return true;
			}
			else
			{
				return false;
			}
        }
		#endregion
	}
}
