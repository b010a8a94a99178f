namespace PrireLin.Components.GUI.NativeControls.MsaaFramework
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// A <see cref="AccessibleContainerObject"/> is a <see cref="AccessibleCommandObject"/> that represents
	/// UI elements that can logically contain other UI elements.
	/// </summary>
	/// <remarks>
	/// <para>Although this class itself only acts a container for sub-objects, it also inherits from <see cref="AccessibleCommandObject"/>
	/// to enable logical ones, such as a "simple container" objects that does not represents a visible UI element,
	/// but only a logical (non displayed) tree level of UI objects. In this case wou would assign the 
	/// <see cref="AccessibleStates.Invisible"/> state forcing it to be logically hidden from the accessibility
	/// API. Furthemore, you would most likely also use the <see cref="AccessibleCommandObject.DoDefaultAction_"/>
	/// event to also provide an enable/disable mechanism to dynamically enable/disable the children of this container.</para>
	/// <para>A Container also provides <see cref="Count"/> property and built-in indexer property this[name] for 
	/// easy management of its children. Several variants of Add and Remove methods are also treated by this class, along with
	/// sub-object recognition support (<see cref="Contains(string)"/>, <see cref="Contains(AccessibleObjectBase)"/>, 
	/// <see cref="IndexOf(string)"/>, <see cref="IndexOf(AccessibleObjectBase)"/>).</para>
	/// </remarks>
	public class AccessibleContainerObject : AccessibleCommandObject
	{
		/// <summary>
		/// Rebuilt by GetChildCountCore and read by GetChildCore, so a child count must be taken
		/// before any child is fetched by index.
		/// </summary>
		private int[] addinOffsets;
		private ArrayList accessibleObjects = new ArrayList();
		private ArrayList addins = new ArrayList();

		/// <summary>
		/// Protected constructor for internal logical instantiations.
		/// </summary>
		protected AccessibleContainerObject() 
		{ 
		}

		/// <summary>
		/// Simple constructor.
		/// </summary>
		/// <param name="name">The accessibility name of this object.</param>
		public AccessibleContainerObject(string name) : this(name, AccessibleRole.Client)
		{
		}

		/// <summary>
		/// Constructor with role initialization.
		/// </summary>
		/// <param name="name">The accessibility name of this object.</param>
		/// <param name="containerRole">The <see cref="AccessibleRole"/> of this object.</param>
		public AccessibleContainerObject(string name, AccessibleRole containerRole)
		{
			// A null name would break the name lookups in the indexer, IndexOf and Remove(string).
			if (name == null)
				throw new ArgumentException("name must not be null!", "name");
			this.name = name;
			this.role = containerRole;
		}
		/// <summary>
		/// Event to handle the selection of this container by the user using MSAA programming.
		/// </summary>
		/// <remarks>
		/// This event is fired whenever an action is fired that should cause it's selection (e.g.
		/// clicking it or using the Tab key to focus it.
		/// </remarks>
		public event MsaaSelectEventHandler Select_
		{
			add
			{
				Events.AddHandler(EVENT_Select, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_Select, value);
			}
		}

		/// <summary>
		/// The textual description <see cref="AccessibleObject.Description"/>.
		/// </summary>
		/// <remarks>
		/// Setting this property will result in a "Description Changed" event to be fired, 
		/// so all active MSAA clients are updated with the new values.
		/// This remains compliant with COM specification for all MSAA client applications to remain
		/// semantically synchronized on values, without exchanging custom values other than the
		/// official COM MSAA properties.
		/// </remarks>
		public string Description_
		{
			get
			{
				return description;
			}
			set
			{
				// Null is rejected so clients always receive a string; an empty string is allowed.
				if (value == null)
					throw new ArgumentException("description must not be null!", "Description_");
				// Assigning the current value fires no DescriptionChange event.
				if (value != description)
				{
					description = value;
					NotifyClients(AccessibleEvents.DescriptionChange);
				}
			}
		}

		/// <summary>
		/// Gets the underlying <see cref="AccessibleObject"/>. Useful when AccessibleContainerObject
		/// is used as a container only for the actual instance(s) embedded in a system-like object.
		/// </summary>
		public virtual AccessibleObject AccessibilityInstance
		{
			get
			{
				return this;
			}
		}

		/// <summary>
		/// Provides count of actual children <see cref="AccessibleObjectBase"/> objects.
		/// </summary>
		public int Count
		{
			get
			{
				return accessibleObjects.Count;
			}
		}

		/// <summary>
		/// Provides count of children <see cref="IAccessibleContainerAddin"/> objects.
		/// </summary>
		public int AddinCount
		{
			get
			{
				return addins.Count;
			}
		}

		/// <summary>
		/// Indexer to quick access children <see cref="AccessibleObjectBase"/> objects by name.
		/// </summary>
		/// <remarks>
		/// Children <see cref="IAccessibleContainerAddin"/> objects are not possible to address by name.
		/// </remarks>
		public AccessibleObjectBase this[string name]
		{
			get
			{
				// Returns the first child whose Name matches, so with duplicate names the later
				// ones cannot be reached by name.
				foreach (AccessibleObjectBase o in accessibleObjects)
					if (o.Name == name)
						return o;
				return null;
			}
		}

		/// <summary>
		/// Indexer to quick access children <see cref="AccessibleObjectBase"/> objects by their index.
		/// </summary>
		public AccessibleObjectBase this[int index]
		{
			get
			{
				// Out-of-range indexes return null instead of throwing, and addin children are
				// never reached through this indexer.
				if (index >= 0 && index < accessibleObjects.Count)
					return accessibleObjects[index] as AccessibleObjectBase;
				else
					return null;
			}
		}

		/// <summary>
		/// This handles the MSAA API when this UI element is selected. Fires the <see cref="Select_"/> if
		/// attached for any custom actions or indications needed.
		/// </summary>
		/// <param name="flags">Optional behavior flags.</param>
		protected override void SelectCore(AccessibleSelection flags)
		{
			// Handled starts false, so unless a Select_ handler sets it the base selection runs as
			// well.
			MsaaSelectEventArgs e = new MsaaSelectEventArgs(false, flags);
			OnSelect(e);
			if (!e.Handled)
				Select(flags);
		}

		/// <summary>
		/// This indicates the total count of children provided (all children <see cref="AccessibleObjectBase"/>
		/// objects plus all children objects provided by the <see cref="IAccessibleContainerAddin"/> objects.
		/// </summary>
		protected override int GetChildCountCore()
		{
			// Own children come first; addin children follow in the order the addins were added.
			int count = accessibleObjects.Count;
			addinOffsets = new int[addins.Count];
			for (int i = 0; i < addins.Count; i++)
			{
				// The addin is asked again on every call, so its count may change between calls
				// and the offsets follow it.
				int addinCount = (addins[i] as IAccessibleContainerAddin).GetAccessibleObjectCount();
				if (addinCount > 0)
					addinOffsets[i] = count;
				else
					addinOffsets[i] = int.MaxValue;
				count += addinCount;
			}
			return count;
		}
		
		/// <summary>
		/// Provides a singular child object by its zero-based index which represents the total number of children
		/// provided by both all children and dynamic all addin objects summed up.
		/// </summary>
		protected override AccessibleObject GetChildCore(int index)
		{
			AccessibleObject childObject = null;
			// Searched from the last addin back, so the first offset not above the index belongs
			// to the addin that owns it; with offsets 3, MaxValue and 5, index 6 goes to the third
			// addin as local index 1.
			for (int i = addins.Count - 1; i >= 0; i--)
                if (index >= addinOffsets[i]) 
				{
					childObject = (addins[i] as IAccessibleContainerAddin).
						GetAccessibleObject(index - addinOffsets[i]);
					break;
				}
			// Indexes below the first addin offset, or ones an addin answered with null, fall back
			// to the own children.
			if (childObject == null && index >= 0 && index < this.Count)
                childObject = this[index];
			return childObject;
		}

		/// <summary>
		/// Provides navigation to the first and last child objects.
		/// </summary>
		protected override AccessibleObject NavigateCore(AccessibleNavigation navdir)
		{
			// Any direction other than FirstChild is treated as LastChild here.
			int childInt = GetChildCount();
			if (childInt > 0)
				if (navdir == AccessibleNavigation.FirstChild)
					return GetChild(0);
				else
					return GetChild(childInt - 1);
			return null;
		}

		/// <summary>
		/// This handles the associated Screen MSAA API for this UI element. It discovers all
		/// hierarchic children objects which are visible and bounding the hit testing coordinates.
		/// Inheriting this class allows for further ownerdrawn objects to support this accessibility information.
		/// </summary>
		protected override AccessibleObject HitTestCore(int x, int y)
		{
			// Own children are tested first and regardless of their Invisible state, so they win
			// over any addin object at the same point.
			for (int curObj = 0; curObj < this.Count; curObj++)
			{
				Rectangle curBounds = this[curObj].Bounds;
				if (curBounds.Contains(x, y))
					return this[curObj];
			}
			foreach (IAccessibleContainerAddin curProvider in addins)
			{
				for (int curObj = 0; curObj < curProvider.GetAccessibleObjectCount(); curObj++)
				{
					AccessibleObject curObject = curProvider.GetAccessibleObject(curObj);
					// Addin objects marked Invisible are skipped, so hidden elements cannot take a
					// hit test.
					if ((curObject.State & AccessibleStates.Invisible) == 0)
						if (curObject.Bounds.Contains(x, y))
							return curObject;
				}
			}
			return null;
		}

		/// <summary>
		/// Fires the <see cref="Select_"/> event.
		/// </summary>
		/// <param name="e">The <see cref="MsaaSelectEventArgs"/> with the event data.</param>
		protected virtual void OnSelect(MsaaSelectEventArgs e)
		{
			MsaaSelectEventHandler handler = Events[EVENT_Select] as MsaaSelectEventHandler;
			if (handler != null)
				handler(this, e);
		}

		//
		// Internal accessibility fashion
		//
		/// <summary>
		/// Provides the index value of a sub <see cref="AccessibleObject"/> in this container.
		/// </summary>
		/// <returns>Returns -1 if the specified object is not a child of this container.</returns>
		public int GetChildIndex(AccessibleObjectBase child)
		{
			// Counts through GetChildCount, so addin children are searched too, and the offsets
			// are refreshed on each pass.
			for (int i = 0; i < this.GetChildCount(); i++)
				if (GetChild(i) == child)
					return i;
			return -1;
		}

		/// <summary>
		/// Notifies the MSAA clients of a change in a child object or in this object.
		/// </summary>
		/// <remarks>
		/// This notification will only be visible to the exact physical instances as represented in all hierarchies.
		/// If a certain container is used as the container of several windows (i.e. as a system-object emulation),
		/// the notification must be explitly achieved in all involved hierarchies as defined in this implementation.
		/// </remarks>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public virtual void ChildNotifyClients(AccessibleObjectBase child, AccessibleEvents childEvent)
		{
			NotifyClients(childEvent);
		}

		/// <summary>
		/// Internally used as implementation behavior - do not use this!
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public AccessibleObject ChildNavigate(AccessibleObjectBase child, AccessibleNavigation navdir)
		{
			// Indexes span own children plus addin children, so sibling navigation can cross from
			// one into the other.
			int childCount = GetChildCount(),
				index = GetChildIndex(child);
			if (index >= 0) 
			{
				// Next, Down and Right all map to the following sibling; the last child has no
				// next sibling and returns null.
				if (navdir == AccessibleNavigation.Next || navdir == AccessibleNavigation.Down 
					|| navdir == AccessibleNavigation.Right)
					if (index < childCount-1)
						return GetChild(index+1);
				// Previous, Up and Left all map to the preceding sibling; the first child gets
				// null.
				if (navdir == AccessibleNavigation.Previous || navdir == AccessibleNavigation.Up 
					|| navdir == AccessibleNavigation.Left)
					if (index > 0)
						return GetChild(index-1);
			}
			return null;
		}

		/// <summary>
		/// Adds the provider <see cref="Control.ControlAccessibleObject"/> as a child control container.
		/// </summary>
		/// <remarks>
		/// WARNING: The AccessibilityInstance object must be written so that it's contructor relies
		/// only on the given providerControl - further, this call may only be used in the constructor,
		/// else the object will NOT function AT ALL!
		/// </remarks>
		public void AddControlChildrenProvider(Control providerControl)
		{
			// Addins cannot be removed; each call appends one more provider.
			addins.Add(new ControlChildrenProviderAddin(this, providerControl));
		}
		
		/// <summary>
		/// Adds the provider <see cref="ICustomAccessibleObjectProvider"/> as a child control container.
		/// </summary>
		/// <remarks>
		/// WARNING: The AccessibilityInstance object must be written so that it's contructor relies
		/// only on the given providerControl - further, this call may only be used in the constructor,
		/// else the object will NOT function AT ALL!
		/// </remarks>
		public void AddCustomAccessibleObjectProvider(ICustomAccessibleObjectProvider providerObject)
		{
			addins.Add(new CustomAccessibleObjectProviderAddin(this, providerObject));
		}

		/// <summary>
		/// Adds the provider <see cref="ISimpleCustomAccessibleObjectProvider"/> as a child control container.
		/// </summary>
		/// <remarks>
		/// WARNING: The AccessibilityInstance object must be written so that it's contructor relies
		/// only on the given providerControl - further, this call may only be used in the constructor,
		/// else the object will NOT function AT ALL!
		/// </remarks>
		public void AddSimpleCustomAccessibleObjectProvider(ISimpleCustomAccessibleObjectProvider providerObject)
		{
			addins.Add(new SimpleCustomAccessibleObjectProviderAddin(this, providerObject));
		}

		/// <summary>
		/// Adds the provider <see cref="System.Windows.Forms.AccessibleObject"/> as a child control container.
		/// </summary>
		/// <remarks>
		/// WARNING: The AccessibilityInstance object must be written so that it's contructor relies
		/// only on the given providerControl - further, this call may only be used in the constructor,
		/// else the object will NOT function AT ALL!
		/// </remarks>
		public void AddMsaaObjectChildrenProvider(AccessibleObject providerObject)
		{
			addins.Add(new MsaaObjectChildrenProviderAddin(this, providerObject));
		}

		/// <summary>
		/// A specific type of sub-child container <see cref="AccessibleObject"/> - which represents a text visible
		/// in the VS class hierarchy.
		/// </summary>
		public AccessibleTextObject AddAccessibleText(string name)
		{
			AccessibleTextObject returnObject = new AccessibleTextObject(name, "");
			Add(returnObject);
			return returnObject;
		}
		
		/// <summary>
		/// A specific type of sub-child container <see cref="AccessibleObject"/> - which represents a text visible
		/// in the VS class hierarchy.
		/// </summary>
		public AccessibleTextObject AddAccessibleText(string name, string value)
		{
			AccessibleTextObject returnObject = new AccessibleTextObject(name, value);
			Add(returnObject);
			return returnObject;
		}
		
		/// <summary>
		/// Adds a child object in this <see cref="AccessibleObject"/>.
		/// </summary>
		/// <returns>The index of this child object.</returns>
		public int Add(AccessibleObjectBase accessibleObject)
		{
			// Adding the same instance again only returns its existing index; it is not parented
			// or announced a second time.
			int index = accessibleObjects.IndexOf(accessibleObject);
			if (index < 0)
			{
				index = accessibleObjects.Add(accessibleObject);
				// The parent must be set before the Create notification so the child can be found
				// during it.
				accessibleObject.SetParent(this);
				// Sent through ChildNotifyClients so an AccessibilityStore override can pass the
				// child's position with the event.
				ChildNotifyClients(accessibleObject, AccessibleEvents.Create);
			}
			return index;
		}

		/// <summary>
		/// Checks if a child object is contained in this <see cref="AccessibleObject"/>.
		/// </summary>
		public bool Contains(string name)
		{
			return IndexOf(name) >= 0;
		}
		
		/// <summary>
		/// Checks if a child object is contained in this <see cref="AccessibleObject"/>.
		/// </summary>
		public bool Contains(AccessibleObjectBase accessibleObject)
		{
			return IndexOf(accessibleObject) >= 0;
		}
		
		/// <summary>
		/// Gets the index of a child object in this <see cref="AccessibleObject"/>.
		/// </summary>
		/// <returns>Returns -1 when it was not found.</returns>
		public int IndexOf(string name)
		{
			for (int i = 0; i < accessibleObjects.Count; i++)
				if ((accessibleObjects[i] as AccessibleObjectBase).Name == name)
					return i;
			return -1;
		}
		
		/// <summary>
		/// Gets the index of a child object in this <see cref="AccessibleObject"/>.
		/// </summary>
		/// <returns>Returns -1 when it was not found.</returns>
		public int IndexOf(AccessibleObjectBase accessibleObject)
		{
			return accessibleObjects.IndexOf(accessibleObject);
		}

		/// <summary>
		/// Removes a child object from this <see cref="AccessibleObject"/>.
		/// </summary>
		/// <param name="name">The name of a child object.</param>
		public void Remove(string name)
		{
			int index = IndexOf(name);
			if (index >= 0)
				Remove(index);
		}
		
		/// <summary>
		/// Removes a child object from this <see cref="AccessibleObject"/>.
		/// </summary>
		/// <param name="accessibleObject">The <see cref="AccessibleObject"/> to remove.</param>
		public void Remove(AccessibleObjectBase accessibleObject)
		{
			int index = IndexOf(accessibleObject);
			if (index >= 0)
				Remove(index);
		}
		
		/// <summary>
		/// Removes a child object from this <see cref="AccessibleObject"/>.
		/// </summary>
		/// <param name="index">The index of a child object to remove.</param>
		public void Remove(int index)
		{
			if (index >= 0 && index < accessibleObjects.Count) 
			{
				// Destroy is sent while the child is still in the list, so its index can still be
				// worked out for the event.
				ChildNotifyClients(accessibleObjects[index] as AccessibleObjectBase, AccessibleEvents.Destroy);
				accessibleObjects.RemoveAt(index);
			}
			else
				throw new IndexOutOfRangeException();
		}

		/// <summary>
		/// Event for the Select MSAA action on a <see cref="AccessibleObject"/>.
		/// </summary>
		protected static readonly object EVENT_Select = new object();
	}
}
