using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Localization;
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
  /// <summary>
  /// Use this attribute to define a constant label.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
  public sealed class ConstantLabelAttribute : ConstantValueInitializerAttributeBase
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ConstantLabelAttribute"/> class.
    /// </summary>
    /// <param name="ns">Namespace of label localizer Id (&lt;ns&gt;.&lt;id&gt;).</param>
    /// <param name="id">Id of label localizer Id (&lt;ns&gt;.&lt;id&gt;).</param>
    /// <param name="uuid">Universal unique id in Guid format.</param>
    /// <param name="defaultText">The default text.</param>
    /// <param name="metaInfo">Some meta information about the localized string.</param>
    public ConstantLabelAttribute(string ns, string id, string uuid, string defaultText, string metaInfo)
      : base("Label", new LocalizedStringValue(ns, id, uuid, defaultText, metaInfo))
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConstantLabelAttribute"/> class.
    /// </summary>
    /// <param name="ns">Namespace of label localizer Id (&lt;ns&gt;.&lt;id&gt;).</param>
    /// <param name="id">Id of label localizer Id (&lt;ns&gt;.&lt;id&gt;).</param>
    /// <param name="uuid">Universal unique id in Guid format.</param>
    /// <param name="defaultText">The default text.</param>
    /// <param name="metaInfo">Some meta information about the localized string.</param>
    /// <param name="stringArgs">Additional string arguments which can be inserted into the labels default text.</param>
    public ConstantLabelAttribute(string ns, string id, string uuid, string defaultText, string metaInfo, params object[] stringArgs)
      : base("Label", new LocalizedStringValue(ns, id, uuid, defaultText, metaInfo, stringArgs))
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConstantLabelAttribute"/> class.
    /// </summary>
    /// <param name="unlocalizedString">String to use.</param>
    /// <remarks>Will be removed! DataObjects should use localized strings!</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public ConstantLabelAttribute(string unlocalizedString)
      : base("Label", new LocalizedStringValue(new UnlocalizedString(unlocalizedString)))
    {
    }
  }

  /// <summary>
  /// Use this attribute to define a constant help.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
  public sealed class ConstantHelpAttribute : ConstantValueInitializerAttributeBase
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ConstantHelpAttribute"/> class.
    /// </summary>
    /// <param name="ns">Namespace of label localizer Id (&lt;ns&gt;.&lt;id&gt;).</param>
    /// <param name="id">Id of label localizer Id (&lt;ns&gt;.&lt;id&gt;).</param>
    /// <param name="uuid">Universal unique id in Guid format.</param>
    /// <param name="defaultText">The default text.</param>
    /// <param name="metaInfo">Some meta information about the localized string.</param>
    public ConstantHelpAttribute(string ns, string id, string uuid, string defaultText, string metaInfo)
      : base("Help", new LocalizedStringValue(ns, id, uuid, defaultText, metaInfo))
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConstantHelpAttribute"/> class.
    /// </summary>
    /// <param name="unlocalizedString">String to use.</param>
    /// <remarks>Will be removed! DataObjects should use localized strings!</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public ConstantHelpAttribute(string unlocalizedString)
      : base("Help", new LocalizedStringValue(new UnlocalizedString(unlocalizedString)))
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConstantHelpAttribute"/> class.
    /// </summary>
    /// <param name="ns">Namespace of label localizer Id (&lt;ns&gt;.&lt;id&gt;).</param>
    /// <param name="id">Id of label localizer Id (&lt;ns&gt;.&lt;id&gt;).</param>
    /// <param name="uuid">Universal unique id in Guid format.</param>
    /// <param name="defaultText">The default text.</param>
    /// <param name="metaInfo">Some meta information about the localized string.</param>
    /// <param name="stringArgs">Additional string arguments which can be inserted into the labels default text.</param>
    public ConstantHelpAttribute(string ns, string id, string uuid, string defaultText, string metaInfo, params object[] stringArgs)
      : base("Help", new LocalizedStringValue(ns, id, uuid, defaultText, metaInfo, stringArgs))
    {
    }
  }


  /// <summary>
  /// Use this attribute to define a constant regular expression to validate a string.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
  public sealed class ConstantStringValidationRegexAttribute : StringValidationRegexAttributeBase
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ConstantStringValidationRegexAttribute"/> class.
    /// </summary>
    /// <param name="regex">The regex.</param>
    public ConstantStringValidationRegexAttribute(string regex)
      : this(regex, RegexOptions.None, -1, -1)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConstantStringValidationRegexAttribute"/> class to specify the minimum and maximum length for an textual value.
    /// </summary>
    /// <param name="regex">The regex.</param>
    /// <param name="minimumLength">The minimum length.</param>
    /// <param name="maximumLength">The maximum length.</param>
    public ConstantStringValidationRegexAttribute(string regex, int minimumLength, int maximumLength)
      : this(regex, RegexOptions.None, minimumLength, maximumLength)
    {
    }


    /// <summary>
    /// Initializes a new instance of the <see cref="ConstantStringValidationRegexAttribute"/> class.
    /// </summary>
    /// <param name="regex">The regex.</param>
    /// <param name="options">The options.</param>
    public ConstantStringValidationRegexAttribute(string regex, RegexOptions options)
      : this(regex, options, -1, -1)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConstantStringValidationRegexAttribute"/> class.
    /// </summary>
    /// <param name="regex">The regex.</param>
    /// <param name="options">The options.</param>
    /// <param name="minimumLength">The minimum length.</param>
    /// <param name="maximumLength">The maximum length.</param>
    public ConstantStringValidationRegexAttribute(string regex, RegexOptions options, int minimumLength, int maximumLength)
      : base(regex, options, minimumLength, maximumLength)
    {
    }

    /// <summary>
    /// Applies the attribut to the given data Object.
    /// </summary>
    /// <param name="dataObject">The dataobject.</param>
    public override void ApplyToDataObject(IDataObjectBase dataObject)
    {
      // Creates the ValidationRegex attribute on the template and stores the pattern as its
      // initial value, so every instance built from this template validates against it.
      IAttribute tmp = dataObject.Template.CreateDataObjectOnTemplate("ValidationRegex");
      tmp.InitialVariantValue = new DataTypes.RegexValue(_regex);
      // A minimum length of -1 means no length limits. The regex-only and regex-with-options
      // constructors pass -1 for both bounds, so they never create MinLength or MaxLength.
      if (_minLength != -1)
      {
        // Only the minimum length is checked. A call with a real minimum still creates MaxLength,
        // so a maximum of -1 is stored as it stands next to that minimum.
        tmp = dataObject.Template.CreateDataObjectOnTemplate("MinLength");
        tmp.InitialVariantValue = new I32Value(_minLength);
        // Passing (regex, 3, 10) creates MinLength = 3 and MaxLength = 10 as I32 values next to
        // ValidationRegex.
        tmp = dataObject.Template.CreateDataObjectOnTemplate("MaxLength");
        tmp.InitialVariantValue = new I32Value(_maxLength);
      }
    }

  }
}
