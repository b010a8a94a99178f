/*
 * Field attribute that builds a LocalizedStringValue default from a resource namespace, id, uuid,
 * default text and meta information. Its properties read those parts back by casting the stored
 * Value.
 */
using PrireLin.DataTypes;
using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Frameworks.BasicDataObjects.DataAccessServiceProvider;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Frameworks.BasicDataObjects
{
	///<summary>
	/// Declares a <see cref="BrinoLin.BasicDataTypes.LocalizedStringValue"/> default for a data object field.
	///</summary>
	[System.AttributeUsage( System.AttributeTargets.Field, AllowMultiple = false )]
  public sealed class LocalizedStringDefaultAttribute : BasicDefaultInitializerAttributeBase
  {
    public string ResourceNamespace
    {
      get { return (Value as LocalizedStringValue).ResourceNamespace; }
    }

    public string Id
    {
      get { return (Value as LocalizedStringValue).Id; }
    }

    public string Uuid
    {
      get { return (Value as LocalizedStringValue).Uuid; }
    }
  
    public string DefaultText
    {
      get { return (Value as LocalizedStringValue).DefaultText; }
    }
  
    /// <summary>
    /// Static, and returns an empty string whatever any attribute instance was given.
    /// </summary>
    public static string MetaInfo
    {
      get { return ""; }
    }

    /// <summary>
    /// An empty object array is passed as the final constructor argument of the value.
    /// </summary>
    public
      LocalizedStringDefaultAttribute(
        string resourceNamespace, string id, string uuid, string  defaultText, string metaInfo )
      : base(
        new LocalizedStringValue( resourceNamespace, id, uuid, defaultText, metaInfo, new object[0] ) )
    {
    }
  }
}
