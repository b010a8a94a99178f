using System.Text.RegularExpressions;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.DataTypes;
using PrireLin.Services;

namespace PrireLin.Frameworks.DataObjects
{
	/// <summary>
	/// <para>
	/// Implements a dataobject used for regex values.
	/// </para>
	/// </summary>
	public class RegexDataObject : SimpleDataObjectBase, IRegexValue
	{
		#region Construction/destruction

		/// <summary>
		/// Constructs a new <see cref="RegexDataObject"/>.
		/// </summary>
		public RegexDataObject()
		{
			// Starts from the shared default instance rather than creating a new regex.
			this._value = RegexValue.DefaultInstance;
		}

		/// <summary>
		/// Constructs a new <see cref="RegexDataObject"/>.
		/// </summary>
		/// <param name="regex">regex</param>
		public RegexDataObject(string regex)
		{
			this._value = new RegexValue(regex);
		}

		/// <summary>
		/// Constructs a new <see cref="RegexDataObject"/>.
		/// </summary>
		/// <param name="regex">regex</param>
		/// <param name="options">options</param>
		public RegexDataObject(string regex, RegexOptions options)
		{
			this._value = new RegexValue(regex, options);
		}

		#endregion

		#region StaticTemplate

		/// <summary>
		/// <para>
		/// Implementation of the static <see cref="DataObjectTemplate"/>.
		/// </para>
		/// </summary>
		private class TemplateImplementation : DataObjectTemplate
		{
			/// <summary>
			/// Created lazily on first access and then reused for all instances.
			/// </summary>
			private static TemplateImplementation _instance;

			private TemplateImplementation()
			{
				// Inherits the attributes of the base data object template, and adds its own
				// Default on top.
				this.Parent = PrireLin.Frameworks.DataObjects.Framework.DataObjectBase.GetStaticTemplate;

				this.Name = "RegexDataObjectStaticTemplate";

				// The Default attribute is itself a RegexDataObject that holds the default regex.
				this.AddAttribute("Default", new RegexDataObject());
			}

			public static DataObjectTemplate Instance()
			{
				if(_instance == null)
					_instance = new TemplateImplementation();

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
			get { return TemplateImplementation.Instance(); }
		}

		#endregion

		#region Properties
		/// <summary>
		/// <para>
		/// Returns or sets the current value of this instance.
		/// </para>
		/// </summary>
		public Regex Value
		{
			get { return ((RegexValue)this.VariantValue).Value; }
			// The setter replaces the whole value object rather than changing it in place.
			set { this.VariantValue = new RegexValue( value ); }
		}

		/// <summary>
		/// <para>
		/// Returns or sets the default value of this instance.
		/// </para>
		/// </summary>
		public Regex Default
		{
			// The Default attribute is read as a RegexValue here. The GenericValue classes, by
			// contrast, cast it to their data object type.
			get { return ((RegexValue)this["Default"]).Value; }
			set { this["Default"] = new RegexValue( value ); }
		}
		#endregion
	}
}
