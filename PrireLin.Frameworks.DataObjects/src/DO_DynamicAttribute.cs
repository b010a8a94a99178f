using PrireLin.Infrastructure.Helper;
using PrireLin.Services.Units;
using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Localization;
using System.ComponentModel;
using PrireLin.DataTypes;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
  /// <summary>
  /// Use this attribute to define a dynamic GUI label.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
  public sealed class DynamicLabelAttribute : DynamicValueInitializerAttributeBase
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="DynamicLabelAttribute"/> class.
    /// </summary>
    /// <param name="ns">Namespace of label localizer Id (&lt;ns&gt;.&lt;id&gt;).</param>
    /// <param name="id">Id of label localizer Id (&lt;ns&gt;.&lt;id&gt;).</param>
    /// <param name="uuid">Universal unique id in Guid format.</param>
    /// <param name="defaultText">The default text.</param>
    /// <param name="metaInfo">Some meta information about the localized string.</param>
    public DynamicLabelAttribute(string ns, string id, string uuid, string defaultText, string metaInfo)
      : base("Label", new LocalizedStringValue(ns, id, uuid, defaultText, metaInfo))
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DynamicLabelAttribute"/> class.
    /// </summary>
    /// <param name="ns">Namespace of label localizer Id (&lt;ns&gt;.&lt;id&gt;).</param>
    /// <param name="id">Id of label localizer Id (&lt;ns&gt;.&lt;id&gt;).</param>
    /// <param name="uuid">Universal unique id in Guid format.</param>
    /// <param name="defaultText">The default text.</param>
    /// <param name="metaInfo">Some meta information about the localized string.</param>
    /// <param name="stringArgs">Additional string arguments which can be inserted into the labels default text.</param>
    public DynamicLabelAttribute(string ns, string id, string uuid, string defaultText, string metaInfo, params object[] stringArgs)
      : base("Label", new LocalizedStringValue(ns, id, uuid, defaultText, metaInfo, stringArgs))
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DynamicLabelAttribute"/> class.
    /// </summary>
    /// <param name="unlocalizedString">String to use.</param>
    /// <remarks>Will be removed! DataObjects should use localized strings!</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public DynamicLabelAttribute(string unlocalizedString)
      : base("Label", new LocalizedStringValue(new UnlocalizedString(unlocalizedString)))
    {
    }
  }

  /// <summary>
  /// Use this attribute to define a dynamic GUI help.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
  public sealed class DynamicHelpAttribute : DynamicValueInitializerAttributeBase
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="DynamicHelpAttribute"/> class.
    /// </summary>
    /// <param name="ns">Namespace of label localizer Id (&lt;ns&gt;.&lt;id&gt;).</param>
    /// <param name="id">Id of label localizer Id (&lt;ns&gt;.&lt;id&gt;).</param>
    /// <param name="uuid">Universal unique id in Guid format.</param>
    /// <param name="defaultText">The default text.</param>
    /// <param name="metaInfo">Some meta information about the localized string.</param>
    public DynamicHelpAttribute(string ns, string id, string uuid, string defaultText, string metaInfo)
      : base("Help", new LocalizedStringValue(ns, id, uuid, defaultText, metaInfo))
    {
    }



    /// <summary>
    /// Initializes a new instance of the <see cref="DynamicHelpAttribute"/> class.
    /// </summary>
    /// <param name="ns">Namespace of label localizer Id (&lt;ns&gt;.&lt;id&gt;).</param>
    /// <param name="id">Id of label localizer Id (&lt;ns&gt;.&lt;id&gt;).</param>
    /// <param name="uuid">Universal unique id in Guid format.</param>
    /// <param name="defaultText">The default text.</param>
    /// <param name="metaInfo">Some meta information about the localized string.</param>
    /// <param name="stringArgs">Additional string arguments which can be inserted into the labels default text.</param>
    public DynamicHelpAttribute(string ns, string id, string uuid, string defaultText, string metaInfo, params object[] stringArgs)
      : base("Help", new LocalizedStringValue(ns, id, uuid, defaultText, metaInfo, stringArgs))
    {
    }

  }

  /// <summary>
  /// Use this attribute to define that a data object has no constraints.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
  public sealed class NoConstraintsAttribute : DataObjectDecoratorAttributeBase
  {
    /// <summary>
    /// Applies the attribut to the given data Object.
    /// </summary>
    /// <param name="dataObject">The dataobject.</param>
    public override void ApplyToDataObject(IDataObjectBase dataObject)
    {
      ((IDataObjectStateWritable)dataObject).AreConstraintsSatisfied = true;
    }
  }
}
