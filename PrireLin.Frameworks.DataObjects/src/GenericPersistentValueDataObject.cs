using System;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.DataObjects
{
	/// <summary>
	/// <para>
	/// This generics based class implements a Dataobject for generic <see cref="IPersistenceSerializer"/>. It is typesafe and derived from the <see cref="SimpleDataObjectBase"/>.
	/// </para>
	/// </summary>
	/// <typeparam name="T">T - The type of the instance.</typeparam>
	public class GenericPersistentValueDataObject<T> : SimpleDataObjectBase where T : class, ICloneable, IPersistenceSerializer, new()
	{
		#region Construction/destruction

		/// <summary>
		/// Constructs a new uninitialized instance of the <see cref="GenericPersistentValueDataObject&lt;T&gt;"/>.
		/// </summary>
		public GenericPersistentValueDataObject() : base()
		{
			// Starts from the shared default instance of PersistentGenericValue<T>.
			this._value = PersistentGenericValue<T>.DefaultInstance;
		}
		
		/// <summary>
		/// Constructs a new instance of the <see cref="GenericPersistentValueDataObject&lt;T&gt;"/> with the specified value.
		/// </summary>
		/// <param name="value">value</param>
		public GenericPersistentValueDataObject(T value) : base()
		{
			this._value = new PersistentGenericValue<T>( value );
		}

		#endregion
		#region StaticTemplate

		/// <summary>
		/// <para>
		/// Implementation of the static <see cref="DataObjectTemplate"/>.
		/// </para>
		/// </summary>
		/// <typeparam name="Q">Q - The type of the instance.</typeparam>
		private class TemplateImplementation<Q> : DataObjectTemplate where Q : class, ICloneable, IPersistenceSerializer, new()
		{
			/// <summary>
			/// One template per closed type Q, because static fields are separate for each generic
			/// type argument.
			/// </summary>
			private static TemplateImplementation<Q> _instance;

			private TemplateImplementation()
			{
				this.Parent = DataObjectBase.GetStaticTemplate;

				this.Name = "GenericPersistentValueDataObject";

				// The Default attribute is a GenericPersistentValueDataObject<Q>, which matches
				// the cast in the Default getter.
				this.AddAttribute("Default", new GenericPersistentValueDataObject<Q>());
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
			// VariantValue must hold a PersistentGenericValue<T>, otherwise this cast throws.
			get { return ((PersistentGenericValue<T>)this.VariantValue).Value; }
			set { this.VariantValue = new PersistentGenericValue<T>(value); }
		}

		/// <summary>
		/// <para>
		/// Returns or sets the default value of this instance.
		/// </para>
		/// </summary>
		public T Default
		{
			get { return ((PersistentGenericValue<T>)this["Default"]).Value; }
			// Changes the value of the existing Default attribute object instead of replacing it.
			set { this.GetAttributeDataObject("Default").VariantValue = new PersistentGenericValue<T>( value ); }
		}
		#endregion
	}
}
