using System;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.DataObjects
{
	/// <summary>
	/// <para>
	/// This generics based class implements a Dataobject for generic ValueTypes. It is typesafe and derived from the <see cref="SimpleDataObjectBase"/>.
	/// </para>
	/// </summary>
	/// <typeparam name="T">T - The type of the instance.</typeparam>
	public class GenericValueDataObject<T> : SimpleDataObjectBase where T: class, ICloneable, new()
	{
		#region Construction/destruction

		/// <summary>
		/// Constructs a new <see cref="GenericValueDataObject&lt;T&gt;"/>.
		/// </summary>
		public GenericValueDataObject() : base()
		{
			// Starts from the shared default instance of GenericValue<T>.
			this._value = GenericValue<T>.DefaultInstance;
		}
		
		/// <summary>
		/// Constructs a new <see cref="GenericValueDataObject&lt;T&gt;"/>.
		/// </summary>
		/// <param name="value">value</param>
		public GenericValueDataObject(T value) : base()
		{
			this._value = new GenericValue<T>( value );
		}

		#endregion

		#region StaticTemplate

		/// <summary>
		/// <para>
		/// Implementation of the static <see cref="DataObjectTemplate"/>.
		/// </para>
		/// </summary>
		/// <typeparam name="Q">Q - The type of the instance.</typeparam>
		private class TemplateImplementation<Q> : DataObjectTemplate where Q: class, ICloneable, new()
		{
			/// <summary>
			/// One template per closed type, because a static field in a generic class is separate
			/// for each type argument Q.
			/// </summary>
			private static TemplateImplementation<Q> _instance;

			private TemplateImplementation()
			{
				this.Parent = DataObjectBase.GetStaticTemplate;

				this.Name = "GenericValueDataObject";

				// The Default attribute is a GenericValueDataObject<Q>, which is why the Default
				// getter casts to that type.
				this.AddAttribute("Default", new GenericValueDataObject<Q>());
			}

			public static DataObjectTemplate Instance()
			{
				if(_instance == null)
					_instance = new TemplateImplementation<Q>();

				return _instance;
			}
		} 

		/// <summary>
		/// Returns the static <see cref="DataObjectTemplate"/> of this instance.
		/// </summary>
		public override DataObjectTemplate StaticTemplate
		{
			get { return GetStaticTemplate; }
		}


		/// <summary>
		/// Returns the static <see cref="DataObjectTemplate"/>.
		/// </summary>
		public static DataObjectTemplate GetStaticTemplate
		{
			// Closes the template over T, so each T gets its own template.
			get { return TemplateImplementation<T>.Instance(); }
		}

		#endregion
		#region Properties

		/// <summary>
		/// <para>
		/// Returns or sets the current value of this instance.
		/// </para>
		/// </summary>
		public T Value
		{
			get { return ((GenericValue<T>)this.VariantValue).Value; }
			// The setter wraps the value in a new GenericValue each time rather than changing the
			// stored one.
			set { this.VariantValue = new GenericValue<T>(value); }
		}

		/// <summary>
		/// <para>
		/// Returns or sets the default value of this instance.
		/// </para>
		/// </summary>
		public T Default
		{
			get { return ((GenericValue<T>)this["Default"]).Value; }
			// Changes the attribute object's value rather than replacing the attribute object.
			set { this.GetAttributeDataObject("Default").VariantValue = new GenericValue<T>( value ); }
		}
		#endregion
	}
}
