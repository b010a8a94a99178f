/*
 * An attribute data object whose value is a list of enumeration entries held inside an
 * EnumerationListValue. A lazily created singleton template, parented to DataObjectBase's static
 * template, carries a "Default" attribute that is itself an instance of this class. StaticTemplate
 * returns that singleton. Value and Default unwrap the list on read and wrap a new
 * EnumerationListValue on write.
 */
using BrinoLin.BasicDataTypes;
using PrireLin.DataTypes;
using PrireLin.Frameworks.DataObjects.Framework;
using System.Collections;
using System.Collections.Generic;


namespace PrireLin.Frameworks.DataObjects
{
	public class EnumerationListAttributeDataObject : SimpleDataObjectBase
	{

		/// <summary>
		/// collection of static properties
		/// </summary>
		private class LocalStaticTemplate : DataObjectTemplate
		{
			/// <summary>
			/// Stays null until the first Instance call, after which the same template is returned
			/// every time.
			/// </summary>
			private static LocalStaticTemplate _instance;
			
                                private LocalStaticTemplate()
                {
                    // Chains this template to the base data object template.
                    Parent = DataObjectBase.GetStaticTemplate;
                    Name = "EnumerationListAttributeDataObjectStaticTemplate";
					// The Default attribute is built with the parameterless constructor, so it
					// starts with EnumerationListValue.DefaultInstance.
					AddAttribute("Default", new EnumerationListAttributeDataObject());
                    
                }

            public static DataObjectTemplate Instance()
			{
				if (_instance == null)
					_instance = new LocalStaticTemplate();
				return _instance;
			}

		} // end of class StaticTemplate


		/// <summary>
		/// access to the static persistent attributes
		/// </summary>
		/// <value>static persistent attributes</value>
		public static DataObjectTemplate GetStaticTemplate
		{
			get { return LocalStaticTemplate.Instance(); }
		}

		/// <summary>
		/// insert static template into method
		/// </summary>
		/// <seealso cref="GetStaticTemplate"/>
		public override DataObjectTemplate StaticTemplate
		{
			get { return GetStaticTemplate; }
		}


	
		
		#region constructors
		/// <summary>
		/// standard constructor
		/// </summary>
        public EnumerationListAttributeDataObject()
        {
            _value = EnumerationListValue.DefaultInstance;
        }

		/// <summary>
		/// standard constructor
		/// </summary>
        public EnumerationListAttributeDataObject(IList<EnumerationListEntry> value)
        {
            _value = new EnumerationListValue(value);
        }

		/// <summary>
		/// standard constructor
		/// </summary>
        public EnumerationListAttributeDataObject(IEnumerationListProvider provider)
        {
            // The provider's list is read once here; later changes in the provider are not seen by
            // this object.
            _value = new EnumerationListValue(provider.GetList());
        }

		#endregion constructors

		#region properties
		#endregion properties

		#region customized read methods
		#endregion customized read methods
		#region customized write methods
		#endregion customized write methods

		#region interface implementation
		#endregion interface implementation

		#region extended properties
		public  IList<EnumerationListEntry> Value
		{
            // The cast assumes VariantValue holds an EnumerationListValue; any other value type
            // throws InvalidCastException.
            get { return ((EnumerationListValue)VariantValue).Value; }
            // Assigning replaces the whole wrapped value instead of changing the existing list.
            set { VariantValue = new EnumerationListValue(value); }
		}

		public  IList<EnumerationListEntry> Default
		{
            // Reads through the "Default" indexer, while the setter writes through the attribute
            // data object of the same name from the template.
            get { return ((EnumerationListValue)this["Default"]).Value; }
			set { GetAttributeDataObject("Default").VariantValue = new EnumerationListValue(value); }
        }
        #endregion extended properties
	} // end of EnumerationListAttributeDataObject
}
