/*
 * Models a named template that holds default attribute data objects and can inherit from a parent
 * template. Attributes live in a singly linked list, newest first, and lookups check the local
 * list before walking up the Parent chain. CreateDataObjectOnTemplate copies an inherited entry
 * down into this template through CreateNewInstance. Names are built recursively from the root,
 * and change notifications and context requests are reported as DbC contract failures.
 */
using System;
using System.Collections.Generic;
using BrinoLin.Infrastructure.DesignByContract;
using System.Collections;

namespace PrireLin.Frameworks.DataObjects.Framework
{
	#region Class DataObjectTemplate
    public class DataObjectTemplate : IDataObjectParent, IDataObjectName, IDataObjectContext
    {
		#region Private fields
        /// <summary>
        /// Head of the attribute list; it is null while the template is empty, and each
        /// AddAttribute pushes onto the front.
        /// </summary>
        private ILinkedList _dataObject;
		private DataObjectTemplate _parent;
		private string _name;
		#endregion

		#region Constructors (4)
        public DataObjectTemplate() { Name = "Template"; }
        public DataObjectTemplate(DataObjectTemplate parent) : this() { Parent = parent; }
		public DataObjectTemplate(string name) : this() { Name = name; }
		public DataObjectTemplate(DataObjectTemplate parent, string name) : this() 
													{ Parent = parent; Name = name; }
		#endregion

		#region Public Properties (2)
		public DataObjectTemplate Parent
		{
			get { return _parent; }
			set { _parent = value; }
		}

		/// <summary>
		/// The name must resolve in this template or an ancestor, because the found attribute is
		/// dereferenced without a check.
		/// </summary>
		public BrinoLin.BasicDataTypes.CoDIAValue GetAttributeValue(string name)
		{
			return GetAttributeDataObject(name).VariantValue;
		}

		#endregion		

		#region Public Methods (1)
		/// <summary>
		/// Nothing checks for an existing entry, and lookups scan from the front, so a later entry
		/// with the same Name is found before an earlier one. The value must also implement
		/// ILinkedList.
		/// </summary>
		public void AddAttribute(string name, IAttribute value)
		{
			value.Tag = name;
			value.Parent = this;

            ILinkedList dom = value as ILinkedList;
            //Insert at begin of linked list
            dom.Next = _dataObject;
            _dataObject = dom;
		}
		#endregion

		#region Internal Methods (4)
        /// <summary>
        /// create a writeable instance with the correct name in the template. return it
        /// </summary>
        internal IDataObjectManagement CreateDataObjectOnTemplate(string name)
        {
			// An existing local entry is returned unchanged, so once an instance has been added,
			// later calls for that name return the same object.
			IDataObjectManagement retVal = GetInstanceDataObject(name);
			if (retVal == null)
			{
				retVal = CreateDataObjectFromTemplate(name);
                AddAttribute(name, retVal);
			}
            return retVal;
        }

		/// <summary>
		/// Example: with chain A → B → C and "X" defined only in C, a call on A recurses to C and
		/// returns C's entry.CreateNewInstance(). It returns null if no template in the chain has
		/// the name.
		/// </summary>
		internal IDataObjectManagement CreateDataObjectFromTemplate(string name)
        {
			if (GetInstanceDataObject(name) == null)
			{
				if (Parent != null)
				{
					return Parent.CreateDataObjectFromTemplate(name);
				}
				else
				{
					return null;
				}
			}
			else
			{
				return GetInstanceDataObject(name).CreateNewInstance();
			}
		}
		
		public IAttribute GetAttributeDataObject(string name)
		{
			IAttribute parentAttribute = null;
			IAttribute attribute = GetInstanceDataObject(name);
			if (attribute != null)
			{
				parentAttribute = attribute;
			}
			else if(Parent != null)
			{
				parentAttribute = Parent.GetAttributeDataObject(name);
			}
			
			return parentAttribute;
		}

        internal IDataObjectManagement GetInstanceDataObject(string name)
        {
            // The match is ordinal, case-sensitive string equality on Name, and the first hit from
            // the front wins.
            for (ILinkedList current = _dataObject;
                 current != null;
                 current = current.Next)
            {
                // place cast here to avoid delegation in ILinkedList
                if (current.Name == name)
                    return current as IDataObjectManagement;
            }

            return null;
        }

		#endregion

		#region IDataObjectName Members

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public BrinoLin.BasicDataTypes.DataObjectReferenceValue FullQualifiedName
		{
			get 
			{
				// Example: a template "B" whose parent "A" has no parent yields the reference
				// built from ("A") and extended by "B".
				if (Parent != null)
				{
					return new BrinoLin.BasicDataTypes.DataObjectReferenceValue(Parent.FullQualifiedName, Name);
				}
				else
				{
					return new BrinoLin.BasicDataTypes.DataObjectReferenceValue(Name);
				}
			}
		}

		public BrinoLin.BasicDataTypes.DataObjectReferenceValue BaseName
		{
			get
			{
				// Same recursion as FullQualifiedName, but built from the parents' BaseName.
				if (Parent != null)
				{
					return new BrinoLin.BasicDataTypes.DataObjectReferenceValue(Parent.BaseName, Name);
				}
				else
				{
					return new BrinoLin.BasicDataTypes.DataObjectReferenceValue(Name);
				}
			}
		}

		#endregion

		#region IDataObjectParent Members

        public void ChangeNotification(IAttribute dataObject, IPublishingReasons reason, object argument)
        {
			// Any change reaching a template from one of its attributes is treated as a contract
			// failure.
			BrinoLin.Infrastructure.DesignByContract.DbC.Fail(this, "Attribute " + dataObject.FullQualifiedName + " inside template " + FullQualifiedName + " has changed. Probably you forgot to make the attribute writeable");
        }

		#endregion

		#region IDataObjectParent Members

		public bool IsTemplate
		{
			get { return true; }
		}

		#endregion

		#region IDataObjectParent Members

        public virtual bool IsRecord
		{
			get { return false; }
		}

		#endregion

		#region IDataObjectContext Members

		public System.Collections.IDictionary Context
		{
			get 
			{
				DbC.Fail(this, "Templates do not have contexts - this error happens when you ask an attribute for context info");
				return null;
			}
		}

		public bool Decorating
		{
			get { return false; }
		}

		#endregion
	}
	#endregion
}
