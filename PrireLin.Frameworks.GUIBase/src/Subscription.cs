using System;
using System.ComponentModel;
using System.Text;

using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;
using BrinoLin.Services.Application.DataAccess;

namespace PrireLin.Frameworks.GUIBase
{
/// <summary>
/// Generic implementation of Subscription for GUI-components.
/// </summary>
public class Subscription
{
	#region Class members
	private int clientReference;
	private DataPath dataPath;
	private Observer parent;
	
	private CoDIAValue value;
	
	private object tag;
	#endregion

	#region Class constructors / finalizers
	/// <summary>
	/// Creates a new empty Subscription instance.
	/// This will be initailized with default values ("empty").
	/// </summary>
	public Subscription()
	{
	this.clientReference = (int)TemplateProtocol.InternalClientReferences.Void;
	this.dataPath = DataPath.Empty;
	this.parent = null;
	}
	
	public Subscription(int clientReference, DataPath dataPath)
	{
	this.clientReference = clientReference;
	this.dataPath = dataPath;
	this.parent = null;
}
	#endregion

	#region Interface: Public Events
	/// <summary>
	/// Value has changed. The value is set by the observer before this event is triggered.
	/// </summary>
	public event SubscriptionValueChangedEventHandler Update;
	#endregion

	#region Interface: Public Attributes
	/// <summary>
	/// Set the reference. 
	/// Every subscriber cann modify this value freely.
	/// </summary>
	public int ClientReference
	{
	get
	{
		return this.clientReference;
	}
	// Changing the reference tells the owning observer, so the subscription is registered again
	// with the new key.
	set
	{
		this.clientReference = value;
		if (this.parent != null)
		{
		this.parent.SubscriptionChanged(this);
		}
	}
	}

	/// <summary>
	/// Path to the data.
	/// </summary>
	public DataPath DataPath
	{
	get
	{
		return this.dataPath;
	}
	// A new path is also passed to the parent right away; without a parent, only the field
	// changes.
	set
	{
		this.dataPath = value;
		if (this.parent != null)
		{
		this.parent.SubscriptionChanged(this);
		}
	}
	}

    /// <summary>
    /// Parent containing this subscription object.
    /// </summary>
    internal Observer Parent
    {
	get
	{
		return this.parent;
	}
	// The setter does not notify anyone, so the owner has to register the subscription itself
	// after assigning it.
	set
	{
		this.parent = value;
	}
    }

	/// <summary>
	/// User definable tag object.
	/// </summary>
	public object Tag
	{
	get
	{
		return this.tag;
	}
	set
	{
		this.tag = value;
	}
	}

	/// <summary>
	/// The data ioself.
	/// </summary>
	public CoDIAValue Value
	{
	get
	{
		return this.value;
	}
	}
	#endregion

	#region Interface: Base Implementations (Public)
	/// <summary>
	/// Return a string representation of the object.
	/// </summary>
	/// <returns></returns>
	public override string ToString()
	{
	StringBuilder tmp = new StringBuilder(base.ToString());
	tmp.Append("; ClientReference: ");
	tmp.Append(this.clientReference.ToString());
	tmp.Append("; DataPath: ");
	tmp.Append(this.dataPath.ToString());
	return tmp.ToString();
	}
	#endregion

	#region Interface: Internal-Methods
	[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public void PerformUpdate(BaseSubscriptionService.SubscriptionData updateEvent)
    {
	// The value is stored before Update fires, so handlers that read Value see the new data.
	this.value = updateEvent.Value;
	
	// With no handlers attached, the value is still stored.
	if (this.Update != null)
	{
		this.Update(this, new SubscriptionValueChangedEventArgs(updateEvent));
	}
    }
	#endregion
}
}
