/*
 * Simple data object holding a localized image value, built empty or from namespace, id, uuid and
 * meta info. Its static template is shared by all instances and registers a Default attribute. The
 * Default property reads and writes that attribute. Id, Uuid and ResourceNamespace read fields of
 * the current value.
 */
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;


namespace PrireLin.Frameworks.DataObjects
{
	public class LocalizedImageDataObject : SimpleDataObjectBase
	{
		/// <summary>
		/// Starts from the empty image value, so a new object always has a value to read.
		/// </summary>
		public LocalizedImageDataObject()
		{
			this._value = LocalizedImageValue.Empty;
		}

		public LocalizedImageDataObject(LocalizedImageValue value)
		{
			this._value = value;
		}

		public LocalizedImageDataObject(string ns, string id)
			: this(new LocalizedImageValue(ns, id))
		{ }

		public LocalizedImageDataObject(string ns, string id, string uuid)
			: this(new LocalizedImageValue(ns, id, uuid))
		{ }

		public LocalizedImageDataObject(string ns, string id, string uuid, string metaInfo)
			: this(new LocalizedImageValue(ns, id, uuid, metaInfo))
		{ }

		public override DataObjectTemplate StaticTemplate
		{
			get
			{
				return GetStaticTemplate;
			}
		}

		public static DataObjectTemplate GetStaticTemplate
		{
			get
			{
				return LocalizedImageTemplate.Instance();
			}
		}

		public LocalizedImageValue Default
		{
			get
			{
				return this["Default"] as LocalizedImageValue;
			}
			set
			{
				// Writes to the Default attribute data object that the shared template registers,
				// while the getter reads the same name through the indexer.
				this.GetAttributeDataObject("Default").VariantValue = value;
			}
		}

		public LocalizedImageValue Value
		{
			get
			{
				return this.VariantValue as LocalizedImageValue;
			}
			set
			{
				this.VariantValue = value;
			}
		}

		public string Id
		{
			get
			{
				// Id, Uuid and ResourceNamespace all require the current value to be a
				// LocalizedImageValue.
				return (this.VariantValue as LocalizedImageValue).Id;
			}
		}

		public string Uuid
		{
			get
			{
				return (this.VariantValue as LocalizedImageValue).Uuid;
			}
		}

		public string ResourceNamespace
		{
			get
			{
				return (this.VariantValue as LocalizedImageValue).ResourceNamespace;
			}
		}

		private class LocalizedImageTemplate : DataObjectTemplate
		{
			private static LocalizedImageTemplate _instance;

			private LocalizedImageTemplate()
			{
				this.Parent = DataObjectBase.GetStaticTemplate;
				this.Name = "LocalizedImageDataObjectStaticTemplate";
				this.AddAttribute("Default", new LocalizedImageDataObject());
			}

			/// <summary>
			/// Creates the template on its first call and returns that same instance afterwards.
			/// </summary>
			public static DataObjectTemplate Instance()
			{
				if (_instance == null)
					_instance = new LocalizedImageTemplate();
				return _instance;
			}
		}
	}
}
