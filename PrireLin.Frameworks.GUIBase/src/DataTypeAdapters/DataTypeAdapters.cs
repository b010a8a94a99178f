using System;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

using PrireLin.Components.GUI.NativeControls;
using PrireLin.DataTypes;
using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.GUIBase.DataTypeAdapters
{
	/// <summary>
	/// Delegate to call, when a subscipted command/method property changed
	/// This occurs normally multiple times as the state changes e.g. to ECommandState.EXECUTING.
	/// </summary>
	public delegate void CommandPropertyChangedDelegate(object commandObject, BaseSubscriptionID id, LocalizedStringValue value);
	/// <summary>
	/// Delegate to call, when a subscipted command/method finishes with status result
	/// This occurs once and is normally EXECUTED or ERROR, etc.
	/// </summary>
	public delegate void CommandExecutionFinishedDelegate(ECommandState executionResult, string[] executionResultMessages);

	/// <summary>
	/// Event handler to call, when a command/method execution has finished.
	/// </summary>
	public delegate void CommandExecutionFinishedEventHandler(object sender, CommandExecutionFinishedEventArgs e);

	/// <summary>
	/// Delegate to call, when a command/method changes to state ENABLED or DISABLED.
	/// </summary>
	public delegate void CommandStateChangedDelegate(object commandObject, bool visible, bool enabled);

	/// <summary>
	/// Event handler to call, when the state of a command/method has changed.
	/// </summary>
	public delegate void CommandStateChangedEventHandler(object sender, CommandStateChangedEventArgs e);

	/// <summary>
	/// Adapter properties for items holding a boolean value
	/// </summary>
	public interface IBooleanAdapter
	{
		/// <summary>
		/// Tells whether all three states of a BooleanThreeState are supported.
		/// </summary>
		/// <value>True if three states are supported.</value>
		bool SupportsThreeState { get; }
		/// <summary>
		/// Tells whether the bool value is writable
		/// </summary>
		/// <value>True if the bool value is writable.</value>
		bool BoolValueWritable { get; }

		/// <summary>
		/// Getter/setter for a bool value - this is mostly used for check boxes and similar items.
		/// </summary>
		bool BoolValue { get; set; }

		/// <summary>
		/// Getter/setter for a tri-state value - only this is used for check boxes and similar items, when SupportsThreeState is true.
		/// </summary>
		BooleanThreeState BoolThreeStateValue { get; set; }
	}

	/// <summary>
	/// Adapter properties for items holding a bitcoded list
	/// </summary>
	public interface IFlagsListAdapter : IListAdapterBase
	{
		/// <summary>
		/// A list of values that belong to the list and are selected.
		/// Values do not necessarily equal list's ListAdapterEntryValue.
		/// </summary>
		/// <value>A list of values</value>
		object[] ListValues { get; set; }

		/// <summary>
		/// Tells whether the list values are writable.
		/// </summary>
		/// <value>True if the list values are writable</value>
		bool ListValuesWritable { get; }
	}

	/// <summary>
	/// Adapter properties for items holding an image.
	/// </summary>
	public interface IImageAdapter
	{
		/// <summary>
		/// An image that can be displayed.
		/// </summary>
		/// <value>The Image</value>
		Image ImageValue { get; }

		/// <summary>
		/// An object that can be used for an object refered to by an accessability attribute.
		/// </summary>
		/// <value>A possible accessible object</value>
		object ImageAccessibleValue { get; }

		/// <summary>
		/// A contain for the image controller that suggests the alignment of the image.
		/// </summary>
		/// <value>the alignment enumerator</value>
		HorizontalAlignment DefaultImageAlignment { get; }
	}

	/// <summary>
	/// Adapter properties for items holding a list value and providing the list
	/// </summary>
	public interface IListAdapterBase
	{
		/// <summary>
		/// Should be fired, when 'List' has changed as a whole or Value (of a TextField...) has changed.
		/// </summary>
		event EventHandler ListChanged;

		/// <summary>
		/// Getter for list of entries.
		/// </summary>
		/// <value>a list of entries as internal enumeration (not IEnumerator)</value>
		IList<IListAdapterEntry> List { get; }
	}

	/// <summary>
	/// Adapters for items holding a list value
	/// </summary>
	public interface IListAdapter : IListAdapterBase
	{

		/// <summary>
		/// Value to set / get from the list. This can be used instead of parameter's value...
		/// </summary>
		/// <value>A selected object from the list content</value>
		object ListValue { get; set; }
		/// <summary>
		/// True, if list value is writable - otherwise false
		/// </summary>
		/// <value>True, if the list has at least one writable item and Parameter's access is at least 'writeOnce'</value>
		bool ListValueWritable { get; }
	}


	/// <summary>
	/// A list item's adapter.
	/// </summary>
	public interface IListAdapterEntry
	{

		/// <summary>
		/// Returns the constant value of the entry
		/// </summary>
		/// <value>A value object, which suites the list adapter's value</value>
		object ListAdapterEntryValue { get; }
		///<summary>
		/// Tells whether this entry can be selected
		///</summary>
		/// <value>True if this entry can be selected, false otherwise.</value>
		bool ListAdapterEntrySelectable { get; }
		/// <summary>
		/// Returns the entry's label
		/// </summary>
		/// <value>The entry's label as string</value>
		string ListAdapterEntryLabel { get; }
	}

	/// <summary>
	/// Adapter properties for items holding a text parameter
	/// </summary>
	public interface ITextAdapter
	{
		/// <summary>
		/// Getter and setter for a string presentation of the text adapter value
		/// </summary>
		/// <value>string presentation of the adapter value</value>
		string StringValue { get; set; }

		/// <summary>
		/// Getter for a sort value of the text adapter
		/// </summary>
		/// <value>the sort value</value>
		object StringSortValue { get; }

		/// <summary>
		/// Tells whether the string value is writable.
		/// </summary>
		/// <value>True if the string value is writable.</value>
		bool StringValueWritable { get; }
        
		/// <summary>
		/// A contain for the value controller that suggests the alignment of a value string.
		/// </summary>
		/// <value>the suggested alignment as string enumerator</value>
		HorizontalAlignment DefaultStringAlignment { get; }

		/// <summary>
		/// A contain for the value controller that suggests whether a value string shall be wrapped.
		/// </summary>
		/// <value>true, id the string shall be wrapped</value>
		bool DefaultWordWrap { get; }
	}
}
