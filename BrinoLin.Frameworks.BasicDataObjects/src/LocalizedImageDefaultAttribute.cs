/*
 * Field attribute that supplies a LocalizedImageValue as the default initializer. The constructors
 * pass the resource namespace and id, plus an optional uuid and meta info, into the value, and the
 * properties read them back from the base Value.
 */
using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.BasicDataObjects.Framework;

namespace BrinoLin.Frameworks.BasicDataObjects {
  /// <summary>
  /// Default initializer attribute for the localized image data type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple=false)]
	public sealed class LocalizedImageDefaultAttribute : BasicDefaultInitializerAttributeBase
	{
		public string ResourceNamespace {
			get { return (Value as LocalizedImageValue).ResourceNamespace; }
		}
		public string Id {
			get { return (Value as LocalizedImageValue).Id; }
    }
    public string Uuid {
      get { return (Value as LocalizedImageValue).Uuid; }
    }
    /// <summary>
    /// Static and always String.Empty. It does not return the metaInfo passed to a constructor.
    /// </summary>
    public static string MetaInfo { get { return String.Empty; } }

		public LocalizedImageDefaultAttribute(string resourceNamespace, string id) : base( new LocalizedImageValue(resourceNamespace,id)) {
		}
    public LocalizedImageDefaultAttribute(string resourceNamespace, string id, string uuid) : base( new LocalizedImageValue(resourceNamespace,id,uuid)) {
    }
    public LocalizedImageDefaultAttribute(string resourceNamespace, string id, string uuid, string metaInfo) : base( new LocalizedImageValue(resourceNamespace,id,uuid,metaInfo)) {
    }


	}
}
