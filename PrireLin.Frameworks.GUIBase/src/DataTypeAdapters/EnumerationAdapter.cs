using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using BrinoLin.Services.Application.DataAccess;
using PrireLin.DataTypes;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Infrastructure.DesignByContract;


namespace PrireLin.Frameworks.GUIBase.DataTypeAdapters
{
	/// <summary>
	/// Description of EnumerationAdapter.
	/// </summary>
	public class EnumerationAdapter : DataTypeAdapterBase, ITextAdapter, IImageAdapter, IListAdapter
	{
		// This enumeration defines the subscription IDs used in this
		// class. If you extend this class, don't forget to create an
		// identifier for each subscription that doesn't use one of
		// the pre-defined subscription identifiers.
		enum SubscriptionID
		{
			EnumerationList = 1
		}

		// The event stores the bindings to all methods that want to receive the ListChanged event.
		private static readonly object Event_ListChanged = new object();


		// This variable stores the current data value.
		int currentValue;
		
		// This variable stores the current string value. If not null, this
		// value is different from the corresponding entry in the enumeration list.
		// This variable will be set to null again, if the entry corresponding with
		// the string value could be found in the enumeration list. Otherwise the
		// field stays alive until there has been validated against.
		string currentStringValue;
		
		// This variable stores the identifier used, when retrieving dependent
		// images. Set by parameter control to make sure the parameter control
		// can provide the best reasonable image in its current context.
		string subImageIdentifier;
		
		// This variable contains the base tooltip this parameter has without value.
		// It will be concatenated with the value considerate help text an stored
		// in the help property.
		string baseTooltip;
		
		// This variable will be used after having received notifications about
		// an updated enumeration list. Each update will change this value to true
		// if the value of the adapter didn't change or the value entry in the updated
		// list is not visible. In this cases the List-Changed event needs to be fired.
		bool enumerationListChanged;
		
		// This variable contains all list entries.
		List<EnumerationAdapterListEntry> enumerationListEntries = new List<EnumerationAdapterListEntry>();
		
		
		
		
		
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public EnumerationAdapter()
			: this(null, null)
		{ }

		
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="ownerDataPathProvider">Is used to get the data identifier of the data container,
		/// whose value the datatype adapter represents.</param>
		/// <param name="ownerDataStateProvider">
		/// Is used to query and manipulate the data state of the data container, whose value the
		/// datatype adapter represents.
		/// </param>
		public EnumerationAdapter(IDataPathProvider ownerDataPathProvider, IDataStateProvider ownerDataStateProvider)
			: base(ownerDataPathProvider, ownerDataStateProvider)
		{
			// Starts at DefaultValue so the first Value assignment has a defined comparison base;
			// a subclass overriding DefaultValue changes what an unset or null value maps to.
			this.currentValue = this.DefaultValue;
			
			// Most of the subclassed DataTypeAdapters don't need validation at all, so we turn it off for performance reasons.
			// If you going to subclass this class, and want to do manual validation (=ValidateContent()), simply call the
			// method ValidationEnabled = true from your constructor.
			this.ValidationEnabled = false;
		}
		
		
		
		
		
		
		
		/// <summary>
		/// Contains the default value, that gets returned, when the value isn't explicitely set yet.
		/// </summary>
		protected virtual Int32 DefaultValue
		{
			get { return 0; }
		}
		
		
		
		/// <summary>
		/// This property returns the adapter's value. The getter returns null, if the adapter
		/// has never been linked to a valid data value. If the adapter contains invalid data,
		/// it'll still return the value. Use the DataState property to determine, whether the
		/// value is ok.
		/// 
		/// The setter sets the value, if not already so. This will mark the adapter modified, so
		/// the ModifiedValueAvailable will get raised, if the value gets validated successfully.<br />
		/// 
		/// If initialization of the adapter hasn't been completed, yet, the setter will throw
		/// an InvalidOperationException.
		/// </summary>
		public Int32? Value
		{
			get
			{
				// Checks the "Was" state, so a value that was initialized and compliant at the
				// last validation is still reported while a newer value awaits validation.
				if (this.parameterState.WasInitialized == false || this.parameterState.IsDataTypeCompliant == false)
				{
					return null;
				}
				else
				{
					return this.currentValue;
				}
			}
			set
			{
				if (this.parameterState.IsInitialized == false)
				{
					throw new InvalidOperationException("Setting value of an uninitialized datatype adapter is not allowed!");
				}

				// A null assignment is stored as DefaultValue (0 here), so the adapter never holds
				// a null integer.
				Int32 intValue = (value ?? this.DefaultValue);
				// The value is re-applied even when unchanged if a pending, unmodified string edit
				// must be discarded, or if the last validation found the adapter uninitialized or
				// non-compliant; otherwise CoreValueChanged would not run and the stale state
				// would stay.
				if (intValue != this.currentValue || (this.parameterState.IsModified == false && this.currentStringValue != null) ||
				    this.parameterState.WasDataTypeCompliant == false || this.parameterState.WasInitialized == false)
				{
					this.currentValue = intValue;
					// Any pending free-text edit is dropped because the integer now defines the
					// selection.
					this.currentStringValue = null;
					this.CoreValueChanged();
				}
			}
		}

		
		
		#region ITextAdapter implementation
		
		/// <summary>
		/// Returns the preferred alignment of the string representation of the value represented by
		/// this datatype. A constant value of HorizontalAlignment.Left is expected.
		/// </summary>
		public HorizontalAlignment DefaultStringAlignment
		{
			get { return HorizontalAlignment.Left; }
		}
		
		
		/// <summary>
		/// Returns true, if you do not want the text to be clipped in a control of best size. <br />
		/// A constant value of true is expected.
		/// </summary>
		public Boolean DefaultWordWrap
		{
			get { return true; }
		}
		
		
		
		/// <summary>
		/// This gets or sets the string representation of the value, represented by this datatype adapter.
		/// The getter of this property will return null, if it was not possible to retrieve a string representation
		/// of the value.<br />
		/// 
		/// The setter will get called when either the underlying value has changed, or the property
		/// was set from outside. In this case false will be passed to the nextValue parameter, because
		/// this value was not provided by the datatype adapter itself.<br /> 
		/// 
		/// If initialization of the adapter hasn't been completed, yet, the setter will throw
		/// an InvalidOperationException.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public String StringValue
		{
			get
			{
				if (parameterState.WasInitialized == false)
				{
					return null;
				}
				else if (currentStringValue != null)
				{
					return currentStringValue;
				}
				else
				{
					EnumerationAdapterListEntry entry = this.CurrentEntry;
					if (entry != null)
					{
						return entry.Label;
					}
					else
					{
						return null;
					}
				}
			}
			set
			{
				if (parameterState.IsInitialized == false)
				{
					throw new InvalidOperationException("Setting value of an uninitialized datatype adapter is not allowed!");
				}

				if (value == null)
				{
					// Null is normalized to an empty string, so clearing the text still counts as
					// a pending edit rather than a return to the entry's label.
					value = String.Empty;
				}
				// Compares against the displayed text, not the raw field, so setting the label
				// already shown for the current entry does not mark the adapter changed.
				if (value != this.StringValue)
				{
					currentStringValue = value;
					this.CoreValueChanged();
				}
			}
		}
		
		
		/// <summary>
		/// String cannot support sorting on far Xceed Data Grids, that's why we return the string-representation.
		/// </summary>
		public object StringSortValue
		{
			get { return this.StringValue; }
		}
		
		
		/// <summary>
		/// If true, the string value property may be set to another value. This in turn will change the underlying value.
		/// 
		/// If initialization of the adapter hasn't been completed, yet, the setter will throw
		/// an InvalidOperationException.
		/// </summary>
		public Boolean StringValueWritable
		{
			get { return true; }
		}
		
		#endregion
		
		#region IImageAdapter implementation
		
		
		/// <summary>
		/// Returns the preferred alignment of the image representation of the value represented by
		/// this datatype. A constant value of HorizontalAlignment.Center is expected.
		/// </summary>
		public HorizontalAlignment DefaultImageAlignment
		{
			get { return HorizontalAlignment.Center; }
		}
		
		
		/// <summary>
		/// Returns the image representation of the value, represented by this datatype.
		/// </summary>
		public Image ImageValue
		{
			get
			{
				EnumerationAdapterListEntry entry = this.CurrentEntry;
				if (entry != null)
				{
					return entry.Image;
				}
				else
				{
					return null;
				}
			}
		}
		
		
		/// <summary>
		/// Since it's not possible to provide a screen-reader friendly image representation,
		/// we simply return the Int32-value of the selected list entry.
		/// </summary>
		public Object ImageAccessibleValue
		{
			get { return this.Value; }
		}
		
		#endregion
		
		#region IListAdapter implementation
		
		/// <summary>
		/// This property implementes the IListAdapter.ListValue property.
		/// The getter returns null, if the adapter has never been linked to a valid data value.
		/// If the adapter contains invalid data, it'll still return the value. Use the DataState
		/// property to determine, whether the value is ok.
		/// The setter sets the value, if not already so. This will mark the adapter modified, so
		/// the ModifiedValueAvailable will get raised, if the value gets validated successfully.<br />
		/// If initialization of the adapter hasn't been completed, yet, the setter will throw
		/// an InvalidOperationException.
		/// </summary>
		public object ListValue
		{
			get
			{
				// Unlike Value, this getter checks IsInitialized and IsDataTypeCompliant, the
				// current rather than the last validated state.
				if (parameterState.IsInitialized == false || parameterState.IsDataTypeCompliant == false)
				{
					return null;
				}
				else
				{
					return this.currentValue;
				}
			}
			set
			{
				// Boxed values of any other type, including other integer widths such as Int64,
				// are rejected; only an exact Int32 is accepted.
				if (value == null || value.GetType() != typeof(Int32))
				{
					throw new ArgumentOutOfRangeException("value", "value has to be of type Int32!");
				}
				this.Value = (Int32)value;
			}
		}
		
		
		/// <summary>
		/// Returns true, if the underlying value may be modified.
		/// </summary>
		public bool ListValueWritable
		{
			get { return true; }
		}
		
		
		/// <summary>
		/// Gets all visible entries as an IList. The returned instance will not implement
		/// the IList.Add, IList.Insert and IList.IndexOf method directly. The IListAdapterHelper
		/// class provides generic implementations for these two methods. Use the generic list classes
		/// to get properly typed IList interfaces.
		/// </summary>
		public IList<IListAdapterEntry> List
		{
			get
			{
				List<IListAdapterEntry> visibleEntries = new List<IListAdapterEntry>();
				foreach (EnumerationAdapterListEntry entry in this.enumerationListEntries)
				{
					// Hidden entries are left out; ObserverUpdatesProcessed makes the entry of the
					// current value visible so the selection always appears in this list.
					if (entry.Visible == true)
					{
						visibleEntries.Add(entry);
					}
				}

				return visibleEntries;
			}
		}
		
		
		/// <summary>
		/// Occurs whenever the underlying enumeration list has changed.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public event EventHandler ListChanged
		{
			add { Events.AddHandler(Event_ListChanged, value); }
			remove	{ Events.RemoveHandler(Event_ListChanged, value); }
		}

		
		/// <summary>
		/// This method raises the ListChanged event.
		/// </summary>
		protected virtual void OnListChanged()
		{
			// No handlers are called before initialization, so list rebuilds during setup stay
			// silent.
			if (parameterState.IsInitialized == true)
			{
				EventHandler handlerList = Events[Event_ListChanged] as EventHandler;
				if (handlerList != null)
				{
					handlerList(this, EventArgs.Empty);
				}
			}
		}
		
		#endregion
		
		
		
		
		
		/// <summary>
		/// Returns the currently selected enumeration entry. Returns null, if the current value
		/// could not be found in the current enumeration list entries.<br />
		/// This property is not of interest for the users of this class, but rather should
		/// be used by any parameter controls which need to interact with this adapter.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public EnumerationAdapterListEntry CurrentEntry
		{
			get
			{
				// Returns the first entry with a matching value; if the list holds duplicate
				// values, later ones are never selected.
				foreach (EnumerationAdapterListEntry entry in this.enumerationListEntries)
				{
					if (entry.Value == this.currentValue)
					{
						return entry;
					}
				}
				return null;
			}
		}

		
		
		/// <summary>
		/// This property specifies the id sub identifier, that will
		/// be used to retrieve the images from the entries of this list.
		/// If the entries of the list can provide different images for
		/// different purposes, the images can be selected accordingly by
		/// setting the subImageIdentification. If this property is null,
		/// the entry will always return the default image.
		/// 
		/// If initialization of the adapter hasn't been completed, yet, the setter will throw
		/// an InvalidOperationException.
		/// </summary>
		[Category("Codia Settings"), DefaultValue(null)]
		public String SubImageIdentifier
		{
			get { return this.subImageIdentifier; }
			set
			{
				if (value != subImageIdentifier)
				{
					subImageIdentifier = value;
					// Entries are only updated after initialization; entries built later take the
					// identifier through their constructor instead.
					if (parameterState.IsInitialized == true && this.enumerationListEntries != null && this.enumerationListEntries.Count > 0)
					{
						foreach (EnumerationAdapterListEntry entry in enumerationListEntries)
						{
							entry.SubImageIdentifier = this.subImageIdentifier;
						}
						// Each entry dropped its cached image, so consumers are told to fetch the
						// images again.
						this.OnListChanged();
					}
				}
			}
		}
		
		
		
		
		
		
		#region DataTypeAdapterBase members
		
		/// <summary>
		/// This method will be called, whenever the current value of the data type
		/// adapter needs to be retrieved. Just return a CoDIAValue instance, which has
		/// the same type as the underlying data element.
		/// </summary>
		/// <returns>The current value as a generic CoDIA value.</returns>
		protected override CoDIAValue GetCurrentValue()
		{
			return new I32Value(this.currentValue);
		}
		
		
		/// <summary>
		/// This method gets called, when the observer gets set from the owner
		/// data container. This allows you to register your subscriptions. You
		/// don't have to start receiving subscriptions from all, just subscribe
		/// to all the necessary data parameters. There's nothing wrong with
		/// registering the same subscription over and over again with the same
		/// observer, as long as you make sure, that the subscription ID
		/// is different, you're also not expecting to get all events at once,
		/// but only one after another.
		/// </summary>
		/// <param name="parameterObserver">The observer of this data type adapter.</param>
		protected override void AddObserver(Observer parameterObserver)
		{
			// Subscribes to the "EnumerationList" child of this adapter's data path; its
			// notifications arrive with SubscriptionID.EnumerationList as ClientReference.
			parameterObserver.AddSubscription((Int32)SubscriptionID.EnumerationList,
			                                  FullDataPath.Append(new DataPath("EnumerationList")));
		}
		
		
		/// <summary>
		/// This method gets called, when the observer starts processing an update event.
		/// You might want to initialize some stuff here, so start receiving your subscriptions.
		/// </summary>
		/// <param name="updateEventCount">
		/// This parameter is a hint, how many update events will follow. The data type adapter may
		/// use this information to garbage collect allocated ressources more efficiently, since it
		/// knows, how many events will get processed at once.
		/// </param>
		protected override void ObserverUpdateStarted(int updateEventCount)
		{
			// Reset at the start of each update batch so ListChanged fires at most once per batch,
			// in ObserverUpdatesProcessed.
			this.enumerationListChanged = false;
		}
		
		
		/// <summary>
		/// This method gets callled, when the observer receives an update from the
		/// system. Use the identifier of every update event, to select the actions
		/// to take, if your observer has more than one subscription.
		/// </summary>
		/// <param name="updateEvent">
		/// This class describes the container, in which the changed data is wrapped.
		/// You can get the ClientReference from this data, which is set to the SubscriptionID
		/// from within the AddObserver method.
		/// </param>
		/// <param name="validationParamaterChanged">
		/// You only need to set this event, if a subscription is received, that got created having
		/// the ValidateOnNotification flag of the SubscriptionProperties struct set to false. For all
		/// other cases the ValidateOnNotification is implicitely set to true, so the receiver does
		/// not need to validate the data. Set this output parameter to true, if the data this class
		/// is working with changed such way that a different validation outcome might be possible.
		/// If you are calling a subscription that has this flag disabled within an ObserverUpdateStarted/ObserverUpdateEventsEnded
		/// block, make sure you always call Revalidate at least once in the ObserverUpdateEventsEnded method, if any of the
		/// ValidationParameters changed, setting the current validation outcome in an internal cache. When ValidateContent is
		/// called afterwards, your class should return immediately with using the cached values instead of revalidating.
		/// The ObserverUpdateEventsEnded will get called for any ValidateOnNotification flag situation, so make sure the above
		/// describes situation doesn't happen, if you don't expect it. If ValidateOnNotification is used with a value of true,
		/// this value gets reset for every new update event so you don't have to come up with re-validation prevention algorithms.
		/// </param>
		/// <returns>
		/// Return true, if an update event was received that changed the current value
		/// of this data type adapter, and you want it to fire the ValueChanged event.
		/// If you return false, it's guaranteed not to raise any events toward the outside,
		/// violating this behaviour may yields to strange results, like unwanted update
		/// propagations.
		/// </returns>
		protected override bool ObserverValueChanged(BaseSubscriptionService.SubscriptionData updateEvent, out bool validationParamaterChanged)
		{
			Boolean valueChanged = false;
			validationParamaterChanged = false;
			
			switch (updateEvent.ClientReference)
			{
				case (Int32)BaseSubscriptionID.DataContainerValue:
					I32Value intValue = updateEvent.Value as I32Value;
					if (intValue == null)
					{
						// DbC.Fail reports the mismatch; if it returns, the following line
						// dereferences a null intValue.
						DbC.Fail(this, String.Format("Unexpected Datatype received in observer update. Expected '{0}' but got '{1}'", typeof(I32Value), updateEvent.Value.GetType()));
					}
					// Assigned through the property so state checks and CoreValueChanged apply;
					// the method still returns false, so this case does not itself request
					// ValueChanged.
					this.Value = intValue.Value;
					
					// Update the tooltip to include the help text of the enumeration value.
					this.UpdateTooltip();
					break;
				
				case (Int32)BaseSubscriptionID.TooltipText:
					// The parameter base did receive an new tooltip.
					// Save the received base tooltip, update the help string
					// and send us out to describe the changed value.
					LocalizedStringValue receivedTooltip = updateEvent.Value as LocalizedStringValue;
					if (receivedTooltip == null)
					{
						DbC.Fail(this, String.Format("Unexpected Datatype received in observer update. Expected '{0}' but got '{1}'", typeof(LocalizedStringValue), updateEvent.Value.GetType()));
					}
					// The received value is a resource identifier and is resolved to localized
					// text before it is stored.
					this.baseTooltip = resourceManager.GetString(receivedTooltip.Value);
					this.UpdateTooltip();
					
					// Returning true makes the base raise its change event, so controls pick up
					// the new Help text.
					valueChanged = true;
					break;
				
				case (Int32)SubscriptionID.EnumerationList:
					EnumerationListValue receivedList = updateEvent.Value as EnumerationListValue;
					if (receivedList == null)
					{
						DbC.Fail(this, String.Format("Unexpected Datatype received in observer update. Expected '{0}' but got '{1}'", typeof(EnumerationListValue), updateEvent.Value.GetType()));
					}
					// The list may arrive after the value, so the tooltip keeps the text built
					// from the previous list until the next value or tooltip update.
					this.UpdateEnumerationList(receivedList);
					this.enumerationListChanged = true;
					break;
			}
			return (valueChanged);
		}
		
		
		private void UpdateEnumerationList(EnumerationListValue list)
		{
			// The list is replaced completely on every notification; entries and their cached
			// labels and images are not reused.
			this.enumerationListEntries.Clear();
			
			for (int i = 0; i < list.Length; i++)
			{
				// Each entry receives the current subImageIdentifier, so a change made before the
				// list arrives is still applied.
				this.enumerationListEntries.Add(new EnumerationAdapterListEntry(list.Value[i], this.resourceManager, this.subImageIdentifier));
			}
		}
		
		
		/// <summary>
		/// This method gets called, when an update event was processed. If there
		/// was any sort of notification received from the system, we need to send
		/// the ListChanged event, but only once.
		/// </summary>
		protected override void ObserverUpdatesProcessed()
		{
			// Only the first entry matching currentValue is considered, the same one CurrentEntry
			// returns.
			foreach (EnumerationAdapterListEntry entry in enumerationListEntries)
			{
				if (entry.Value == this.currentValue)
				{
					if (entry.Visible == false)
					{
						// A hidden entry that holds the current value is forced visible so the
						// selection can be displayed; the list counts as changed even when no list
						// notification arrived.
						entry.Visible = true;
						this.enumerationListChanged = true;
					}
					break;
				}
			}

			if (this.enumerationListChanged == true)
			{
				this.OnListChanged();
			}
		}
		
		
		/// <summary>
		/// Validates the current value. Sets the parameter state, if anything happend with
		/// the current value.
		/// </summary>
		protected override void ValidateContent(out Boolean isValid, out Boolean isDataTypeCompliant)
		{
			isDataTypeCompliant = false;
			
			// A pending text edit is resolved by exact, case-sensitive label match; the first
			// matching entry wins and replaces currentValue.
			if (currentStringValue != null)
			{
				foreach (EnumerationAdapterListEntry entry in enumerationListEntries)
				{
					if (entry.Label == currentStringValue)
					{
						currentValue = entry.Value;
						// Cleared only on a match; an unmatched text stays pending and the adapter
						// remains non-compliant.
						currentStringValue = null;
						
						isDataTypeCompliant = true;
						break;
					}
				}
			}
			else
			{
				foreach (EnumerationAdapterListEntry entry in enumerationListEntries)
				{
					if (entry.Value == this.currentValue)
					{
						isDataTypeCompliant = true;
						break;
					}
				}
			}
			
			// Validity and type compliance are the same here: a value counts as valid only if it
			// has an entry in the list.
			isValid = isDataTypeCompliant;
		}
		
		protected override void OnReseted()
		{
			base.OnReseted();
			// Entries are dropped on reset so stale choices do not outlive the data link; the next
			// EnumerationList notification rebuilds them.
			this.enumerationListEntries.Clear();
		}
		
		
		private void UpdateTooltip()
		{
			EnumerationAdapterListEntry currentEntry = this.CurrentEntry;
			String tooltip = "";
			// Example: base "Mode", label "Fast", help "Uses cache" gives "Mode", a blank line,
			// then "Fast:" and "Uses cache" on the following line.
			if (currentEntry != null && (String.IsNullOrEmpty(currentEntry.Label) == false || String.IsNullOrEmpty(currentEntry.Help) == false))
			{
				if (String.IsNullOrEmpty(this.baseTooltip) == false)
				{
					tooltip = this.baseTooltip + Environment.NewLine + Environment.NewLine;
				}
				if (String.IsNullOrEmpty(currentEntry.Label) == false)
				{
					tooltip += currentEntry.Label;
					if (String.IsNullOrEmpty(currentEntry.Help) == false)
					{
						tooltip += ":" + Environment.NewLine + currentEntry.Help;
					}
				}
				else
				{
					tooltip += currentEntry.Help;
				}
			}
			else if (String.IsNullOrEmpty(this.baseTooltip) == false)
			{
				// Without a usable entry only the base tooltip is shown; with neither, Help
				// becomes an empty string rather than null.
				tooltip = this.baseTooltip;
			}
			
			this.Help = tooltip;
		}
		
		#endregion
	}
}
