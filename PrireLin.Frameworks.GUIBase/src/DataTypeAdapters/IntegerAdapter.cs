using System;
using System.Collections.Specialized;
using System.Globalization;

using System.Windows.Forms;

using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Application.DataAccess;

namespace PrireLin.Frameworks.GUIBase.DataTypeAdapters
{
	/// <summary>
	/// Describes a Adapter for Integer Values
	/// </summary>
	public class IntegerAdapter : DataTypeAdapterBase, ITextAdapter
	{
		/// <summary>
		/// Subscription ids start at 1; the value and out-of-range text cases below use ids near
		/// int.MinValue, so the two ranges never meet.
		/// </summary>
		private enum SubscriptionID
		{
			Minimum = 1,
			Maximum,
			FormatString,
			InvalidRangeTooltip
		}

		// structures for speed up checie
		private static readonly Type _Int32Type = typeof(System.Int32);
		private static readonly Type _Int16Type = typeof(System.Int16);
		private static readonly Type _SByteType = typeof(System.SByte);
		private static readonly Type _UInt32Type = typeof(System.UInt32);
		private static readonly Type _UInt16Type = typeof(System.UInt16);
		private static readonly Type _ByteType = typeof(System.Byte);

		/// <summary>
		/// Set by the first value update and cleared on reset; Value and GetCurrentValue convert
		/// back to its boxed type, so they need it set first.
		/// </summary>
		CoDIAValue codiaValueTemplate;

		// Value
		double currentValue;
		string currentStringValue;
		double editBeginValue;

		// Validation values
		double minimumValue;
		double maximumValue;
		/// <summary>
		/// Filled from the received value type, for example Byte gives 0 to 255 and Int16 gives
		/// -32768 to 32767.
		/// </summary>
		double dataTypeMinimumValue;
		double dataTypeMaximumValue;

		/// <summary>
		/// Standard Constructor
		/// </summary>
		public IntegerAdapter() : this (null, null) {}
		private string formatString = "";
		private string outOfRangeTextTemplate = "";
		private string invalidRangeString = "";
		private string invalidValueString = "";


		/// <summary>
		/// Constructor with DataPathProvider and TagStateProvider
		/// </summary>
		/// <param name="ownerDataPathProvider"></param>
		/// <param name="ownerDataStateProvider"></param>
		public IntegerAdapter(IDataPathProvider ownerDataPathProvider, IDataStateProvider ownerDataStateProvider)
			: base(ownerDataPathProvider, ownerDataStateProvider)
		{
			// Set default values
			currentValue = DefaultValue;

		}

		/// <summary>
		/// Default Value Null
		/// </summary>
		protected virtual double DefaultValue
		{
			get
			{
				return 0;
			}
		}

		#region Value
		/// <summary>
		/// Value
		/// </summary>
		public object Value
		{
			get
			{
				if (!parameterState.WasInitialized || !parameterState.IsDataTypeCompliant)
				{
					return null;
				}
				else
				{
					// currentValue is kept as a double and converted back to the live type here,
					// so 42.0 returns as Int16 42 for an Int16 tag.
					return Convert.ChangeType(currentValue, codiaValueTemplate.BoxedValue.GetType());
				}
			}
			set
			{
				if (!parameterState.IsInitialized)
				{
					throw new InvalidOperationException("Setting value of an uninitialized datatype adapter is not allowed!");
				}
				// A null value becomes DefaultValue, which is 0 here.
				SetValueInternal(ConvertToDouble(value));
			}
		}

		private void SetValueInternal(double value)
		{
			// check void update...
			if(value != currentValue || 
				(!parameterState.IsModified && currentStringValue != null) || 
				(!parameterState.WasDataTypeCompliant || !parameterState.WasInitialized))
			{
				currentValue = value;
				// Clearing the typed text makes StringValue show the formatted number again.
				currentStringValue = null;
				CoreValueChanged();
			}
		}

        /// <summary>
        /// Returns the default string alignment
        /// </summary>
        public HorizontalAlignment DefaultStringAlignment
        {
            get { return HorizontalAlignment.Right; }
        }

		/// <summary>
		/// Returns the default word wrap setting
		/// </summary>
		public bool DefaultWordWrap
		{
			get { return false; }
		}

		/// <summary>
		/// Retrieves and sets a StringValue for user display of Value.
		/// A string that describes the value.
		/// Value returns a string that describes the value based on the data type of the <see cref="IDataValueAdapter"/>.
		/// </summary>
		[System.ComponentModel.Browsable(false),
		System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)
		]
		public string StringValue
		{
			get
			{
				if(!parameterState.WasInitialized)
				{
					return null;
				}
				else if (currentStringValue != null)
				{
					return currentStringValue;
				}
				else
				{
					return ConvertToString(currentValue);
				}

			}
			set
			{
				if (!parameterState.IsInitialized)
				{
					throw new InvalidOperationException("Setting value of an uninitialized datatype adapter is not allowed!");
				}

				if (value == null)
				{
					// Null counts as empty text, so clearing the field stores "" rather than
					// falling back to the formatted value.
					value = string.Empty;
				}

				// The comparison is with the displayed text, so retyping the same text does not
				// start a change.
				if (value != StringValue)
				{
					currentStringValue = value;
					CoreValueChanged();
				}
			}
		}

		/// <summary>
		/// If this property is true and a class uses this interface, then it must use linkback support and
		/// its control or data access technology must be able to write to the StringValue property.  
		/// If StringValueReritable is false, an exception may result if the StringValue property is attempted to be set.
		/// </summary>
		public bool StringValueWritable
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// StringSortValue is used to sort the values.  The object that is returned should be comparable to
		/// sort appropriately.  That is, if they are 2 Integer values, then StringSortValue should return an integer.
		/// </summary>
		public object StringSortValue
		{
			get
			{
				return Value;
			}
		}

		/// <summary>
		/// Enables or disables input validation
		/// </summary>
		[System.ComponentModel.DefaultValue(true)]
		public new bool ValidationEnabled
		{
			get
			{
				return base.ValidationEnabled;
			}
			set
			{
				base.ValidationEnabled = value;
			}
		}

		#endregion
		#region Core
		/// <summary>
		/// Retrieve Current Value object from DataTypeAdapterBase
		/// </summary>
		/// <returns></returns>
		protected override CoDIAValue GetCurrentValue()
		{
			return (CoDIAValue)Activator.CreateInstance(codiaValueTemplate.GetType(), Convert.ChangeType(currentValue, codiaValueTemplate.BoxedValue.GetType()));
		}

		/// <summary>
		/// Register all observer values
		/// </summary>
		/// <param name="parameterObserver"></param>
		protected override void AddObserver(Observer parameterObserver)
		{
			this.parameterObserver.AddSubscription((int)SubscriptionID.Minimum, FullDataPath.Append(new DataPath("Min")));
			this.parameterObserver.AddSubscription((int)SubscriptionID.Maximum, FullDataPath.Append(new DataPath("Max")));
			this.parameterObserver.AddSubscription((int)SubscriptionID.FormatString, FullDataPath.Append(new DataPath("FormatString")));
			this.parameterObserver.AddSubscription((int)SubscriptionID.InvalidRangeTooltip, FullDataPath.Append(new DataPath("InvalidRangeErrorHelp")));
		}

		/// <summary>
		/// Callback when new data available
		/// </summary>
		/// <param name="updateEvent"></param>
		/// <param name="validationParamaterChanged"></param>
		/// <returns></returns>
		protected override bool ObserverValueChanged(BaseSubscriptionService.SubscriptionData updateEvent, out bool validationParamaterChanged)
		{
			var stringValueChanged = false;
			validationParamaterChanged = false;
			var outOfRangeHelpChanged = false;

			int id = updateEvent.ClientReference;

			switch (id)
			{
				// Update for the bound value itself; the first update fixes the value type and its
				// limits for all later updates.
				case int.MinValue + 1: // Value
					CoDIAValue newValue;
					if(codiaValueTemplate == null)
					{
						codiaValueTemplate = updateEvent.Value;
						SetDataTypeLimits(codiaValueTemplate.InternalType);
					}
					else
					{
						// Later updates must keep the same value type, since the limits and
						// conversions were set up for the first one.
						if (codiaValueTemplate.GetType() != updateEvent.Value.GetType())
						{
							DbC.Fail(this, string.Format("Unexpected Datatype received in observer update. Expected '{0}' but got '{1}'", codiaValueTemplate.GetType(), updateEvent.Value.GetType()));
						}
					}
					newValue = updateEvent.Value;

					SetValueInternal(Convert.ToDouble(newValue.BoxedValue));
					break;

				case (int)SubscriptionID.Minimum: // Minimum
					minimumValue = Convert.ToDouble(updateEvent.Value.BoxedValue);
					outOfRangeHelpChanged = true;
					validationParamaterChanged = true;
					break;

				case (int)SubscriptionID.Maximum: // Maximum
					maximumValue = Convert.ToDouble(updateEvent.Value.BoxedValue);
					outOfRangeHelpChanged = true;
					validationParamaterChanged = true;
					break;

				case int.MinValue + 5: // OutOfRange Text
					LocalizedStringValue lsv1 = updateEvent.Value as LocalizedStringValue;
					if (lsv1 == null)
					{
						DbC.Fail(this, string.Format("Unexpected Datatype received in observer update. Expected '{0}' but got '{1}'", typeof(LocalizedStringValue), updateEvent.Value.GetType()));
					}
					// The template may hold #min and #max, which are filled in below.
					outOfRangeTextTemplate = resourceManager.GetString(lsv1.Value);
					outOfRangeHelpChanged = true;
					stringValueChanged = true;
					break;
				case (int)SubscriptionID.InvalidRangeTooltip: // InvalidRange Text

					LocalizedStringValue lsv = updateEvent.Value as LocalizedStringValue;
					if (lsv == null)
					{
						DbC.Fail(this, string.Format("Unexpected Datatype received in observer update. Expected '{0}' but got '{1}'", typeof(LocalizedStringValue), updateEvent.Value.GetType()));
					}
					invalidRangeString = resourceManager.GetString((updateEvent.Value as LocalizedStringValue).Value);
					outOfRangeHelpChanged = true;
					break;

				case (int)SubscriptionID.FormatString: // FormatString

					StringValue sv = updateEvent.Value as StringValue;
					if (sv == null)
					{
						DbC.Fail(this, string.Format("Unexpected Datatype received in observer update. Expected '{0}' but got '{1}'", typeof(StringValue), updateEvent.Value.GetType()));
					}
					// The old display text is kept so a new format raises a change only when the
					// visible text really differs.
					string oldString = StringValue;
					formatString = sv.Value;
					if (StringValue != oldString)
					{
						OnValueChanged();
					}
					break;
			}

			if (outOfRangeHelpChanged)
			{
				// Example: template "Range #min..#max" with minimum 0 and maximum 100 gives "Range
				// 0..100".
				invalidValueString = outOfRangeTextTemplate.Replace("#min", minimumValue.ToString());
				invalidValueString = invalidValueString.Replace("#max", maximumValue.ToString());

				// A minimum above the maximum leaves no valid value, so the invalid-range text is
				// shown in place of the limits.
				if (minimumValue > maximumValue)
				{
					OutOfRangeHelp = invalidRangeString;
				}
				else
				{
					OutOfRangeHelp = invalidValueString;
				}
			}

			return stringValueChanged;
		}

		/// <summary>
		/// Change modify behavior to reset stringvalue if value not changed
		/// </summary>
		public override void EditBegin()
		{
			// Kept so EditDone can tell whether the edit changed the number.
			editBeginValue = currentValue;
			base.EditBegin();
		}

		/// <summary>
		/// Change modify behavior to reset stringvalue if value not changed
		/// </summary>
		public override void EditDone()
		{
			// In operator mode, text that parses to the starting number, such as "007" for 7, is
			// replaced by the formatted text.
			if (parameterState.IsCurrentlyModified &&
				parameterState.IsDataTypeCompliant &&
				currentValue == editBeginValue &&
				informationManager.InputMode == InputMode.OperatorMode)
			{
				StringValue = ConvertToString(currentValue);
			}

			base.EditDone();
		}

		/// <summary>
		/// Validate a String or Value
		/// </summary>
		/// <param name="isValid"></param>
		/// <param name="isDataTypeCompliant"></param>
		protected override void ValidateContent(out bool isValid, out bool isDataTypeCompliant)
		{
			isValid = false;
			isDataTypeCompliant = false;

			// Internally stored String
			if (currentStringValue != null)
			{
				double uiValue;
				// Only integer syntax in the current culture is accepted; "12.5" or "1e3" fails
				// and leaves the content neither valid nor type compliant.
				if (!double.TryParse(currentStringValue, NumberStyles.Integer, CultureInfo.CurrentCulture, out uiValue))
				{
					// DataType invalid
					return;

				}
				// Parsed text overwrites the number, so a later read of Value reflects what was
				// typed.
				currentValue = uiValue;
			}

			// Both bounds are inclusive; with minimum and maximum still 0, only 0 passes.
			if (currentValue >= minimumValue && currentValue <= maximumValue)
			{
				isValid = true;
				isDataTypeCompliant = true;
				return;
			}

			// Value out of Validate Range
			if (currentValue >= dataTypeMinimumValue && currentValue <= dataTypeMaximumValue)
			{
				isDataTypeCompliant = true;
			}
		}

		/// <summary>
		/// Reset Cached Ressources.
		/// </summary>
		protected override void OnReseted()
		{
			base.OnReseted();

			// Clearing the template lets the next value update set the type and limits again.
			codiaValueTemplate = null;
		}
		#endregion

		#region Converters
		/// <summary>
		/// Only the six integer types listed are supported; any other type fails the contract and
		/// leaves the limits unchanged.
		/// </summary>
		private void SetDataTypeLimits(Type currentType)
		{
			if (currentType == _Int32Type)
			{
				dataTypeMinimumValue = Convert.ToDouble(System.Int32.MinValue);
				dataTypeMaximumValue = Convert.ToDouble(System.Int32.MaxValue);
			}
			else if (currentType == _Int16Type)
			{
				dataTypeMinimumValue = Convert.ToDouble(System.Int16.MinValue);
				dataTypeMaximumValue = Convert.ToDouble(System.Int16.MaxValue);
			}
			else if (currentType == _SByteType)
			{
				dataTypeMinimumValue = Convert.ToDouble(System.SByte.MinValue);
				dataTypeMaximumValue = Convert.ToDouble(System.SByte.MaxValue);
			}
			else if (currentType == _UInt32Type)
			{
				dataTypeMinimumValue = Convert.ToDouble(System.UInt32.MinValue);
				dataTypeMaximumValue = Convert.ToDouble(System.UInt32.MaxValue);
			}
			else if (currentType == _UInt16Type)
			{
				dataTypeMinimumValue = Convert.ToDouble(System.UInt16.MinValue);
				dataTypeMaximumValue = Convert.ToDouble(System.UInt16.MaxValue);
			}
			else if (currentType == _ByteType)
			{
				dataTypeMinimumValue = Convert.ToDouble(System.Byte.MinValue);
				dataTypeMaximumValue = Convert.ToDouble(System.Byte.MaxValue);
			}
			else
			{
				DbC.Fail(this, "DataType not supported by this Adapter!");
			}
		}
		#endregion

		#region Converters

		private double ConvertToDouble(object value)
		{
			if (value == null)
			{
				// A null value converts to the default of 0.
				return DefaultValue;
			}
			Type parseType = value.GetType();
			if (parseType == _Int32Type ||
				parseType == _Int16Type ||
				parseType == _SByteType ||
				parseType == _UInt32Type ||
				parseType == _UInt16Type ||
				parseType == _ByteType)
			{
				return Convert.ToDouble(value);
			}
			DbC.Fail(this, "DataType not supported by this Adapter!");
			// NaN is returned only if the contract failure does not throw.
			return double.NaN;
		}

		private string ConvertToString(object value)
		{
			if (!string.IsNullOrEmpty(formatString))
			{
				// The format string gets the number as argument 0, for example "{0:D4}" turns 7
				// into "0007".
				return string.Format(formatString, Convert.ToInt64(value));
			}

			return value.ToString();
		}
		#endregion

		#region IAccessible
		/// <summary>
		/// Obtains the accessible objects
		/// </summary>
		/// <param name="objectIdentifiers"></param>
		public override void GetAccessibleObjects(StringCollection objectIdentifiers)
		{
			base.GetAccessibleObjects(objectIdentifiers);
			objectIdentifiers.Add("DataTypeMinimum");
			objectIdentifiers.Add("DataTypeMaximum");
			objectIdentifiers.Add("ValidRangeMinimum");
			objectIdentifiers.Add("ValidRangeMaximum");
			objectIdentifiers.Add("FormatString");
			
		}

		/// <summary>
		/// Returns the value of accessible values
		/// </summary>
		/// <param name="objectIdentifier"></param>
		/// <returns></returns>
		public override object GetAccessibleObject(string objectIdentifier)
		{
			switch (objectIdentifier)
			{
				case "DataTypeMinimum":
					// Limits are reported as text in the current culture.
					return dataTypeMinimumValue.ToString();

				case "DataTypeMaximum":
					return dataTypeMaximumValue.ToString();

				case "ValidRangeMinimum":
					return minimumValue.ToString();

				case "ValidRangeMaximum":
					return maximumValue.ToString();

				case "FormatString":
					return formatString;

			}
			return base.GetAccessibleObject(objectIdentifier);
		}
		#endregion
	}
}
