/*
 * Declares marker attributes in the JetBrains.Annotations namespace that static analysis reads
 * from metadata to learn about localization, implicit use, format strings, nullability, paths and
 * ASP.NET MVC names. Each constructor only stores its arguments in get-only or privately set
 * properties, and the shorter overloads chain to the fullest one with Default flags. Nothing in
 * this code reads the stored values back. Warning 1591 is switched off for the whole block, so the
 * undocumented public members here raise no missing-XML-comment warnings.
 */
#region ReSharper

using System;

// ReSharper disable InconsistentNaming
#pragma warning disable 1591

namespace JetBrains.Annotations {

  /// <summary>
  /// Indicates that marked element should be localized or not 
  /// </summary>
  [AttributeUsage(AttributeTargets.All, AllowMultiple=false, Inherited=true)]
  public sealed class LocalizationRequiredAttribute : Attribute {

    /// <summary>
    /// Stores the flag given on the attribute, for example [LocalizationRequired(false)] stores
    /// false.
    /// </summary>
    public LocalizationRequiredAttribute(bool required) {
      Required = required;
    }

    /// <summary>
    /// Marked as implicitly used so analysis does not report the setter as unused even though only
    /// the constructor assigns it here.
    /// </summary>
    [UsedImplicitly]
    public bool Required { get; set; }

    /// <summary>
    /// Equality depends only on Required: two instances holding the same flag are equal, while null
    /// or any other attribute type gives false.
    /// </summary>
    public override bool Equals(object obj) {
      var attribute = obj as LocalizationRequiredAttribute;
      return attribute != null && attribute.Required == Required;
    }

    /// <summary>
    /// Delegates to the base Attribute hash and does not read Required directly.
    /// </summary>
    public override int GetHashCode() {
      return base.GetHashCode();
    }
  }

  /// <summary>
  /// Marks a symbol as used implicitly, so that it is not reported as unused
  /// </summary>
  [AttributeUsage(AttributeTargets.All, AllowMultiple=false, Inherited=true)]
  public sealed class UsedImplicitlyAttribute : Attribute {

    /// <summary>
    /// The parameterless form and the two single-flag forms all chain to the two-argument
    /// constructor, filling any flag they are not given with Default.
    /// </summary>
    [UsedImplicitly]
    public UsedImplicitlyAttribute()
      : this(ImplicitUseKindFlags.Default, ImplicitUseTargetFlags.Default) {
    }

    /// <summary>
    /// The only constructor that assigns both flags; every other overload ends up here.
    /// </summary>
    [UsedImplicitly]
    public UsedImplicitlyAttribute(ImplicitUseKindFlags useKindFlags, ImplicitUseTargetFlags targetFlags) {
      UseKindFlags = useKindFlags;
      TargetFlags = targetFlags;
    }

    [UsedImplicitly]
    public UsedImplicitlyAttribute(ImplicitUseKindFlags useKindFlags)
      : this(useKindFlags, ImplicitUseTargetFlags.Default) {
    }

    [UsedImplicitly]
    public UsedImplicitlyAttribute(ImplicitUseTargetFlags targetFlags)
      : this(ImplicitUseKindFlags.Default, targetFlags) {
    }

    /// <summary>
    /// Private setter: the flags are fixed once the attribute instance is built.
    /// </summary>
    [UsedImplicitly]
    public ImplicitUseKindFlags UseKindFlags { get; private set; }

    [UsedImplicitly]
    public ImplicitUseTargetFlags TargetFlags { get; private set; }
  }

  /// <summary>
  /// Marks a method whose parameter, named by FormatParameterName, holds a format string
  /// </summary>
  [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method, AllowMultiple=false, Inherited=true)]
  public sealed class StringFormatMethodAttribute : Attribute {

    /// <summary>
    /// Holds the name of the parameter, not its value, for example "format" for a method taking
    /// (string format, params object[] args).
    /// </summary>
    public StringFormatMethodAttribute(string formatParameterName) {
      FormatParameterName = formatParameterName;
    }

    [UsedImplicitly]
    public string FormatParameterName { get; private set; }
  }

  /// <summary>
  /// Marks a string parameter that holds the name of a parameter of the calling method
  /// </summary>
  [System.AttributeUsage(System.AttributeTargets.Parameter, AllowMultiple=false, Inherited=true)]
  public sealed class InvokerParameterNameAttribute : Attribute {
  }

  /// <summary>
  /// Tells ReSharper that code execution is terminated (for example, code ends with fatal error)
  /// </summary>
  [AttributeUsage(AttributeTargets.Method, AllowMultiple=false, Inherited=true)]
  public sealed class TerminatesProgramAttribute : Attribute {
  }

  /// <summary>
  /// Tells ReSharper to assume that this value can be null, even if it is not declared as nullable type
  /// </summary>
  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Delegate, AllowMultiple=false, Inherited=true)]
  public sealed class CanBeNullAttribute : Attribute {
  }

  /// <summary>
  /// Tells ReSharper that something cannot apply equality operator
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Struct, AllowMultiple=false, Inherited=true)]
  public sealed class CannotApplyEqualityOperatorAttribute : Attribute {
  }

  /// <summary>
  /// Applied to itself with typeof(Attribute), so it declares that the classes it marks must be
  /// attributes.
  /// </summary>
  [BaseTypeRequired(typeof(Attribute))]
  [AttributeUsage(AttributeTargets.Class, AllowMultiple=true, Inherited=true)]
  public sealed class BaseTypeRequiredAttribute : Attribute {
    public BaseTypeRequiredAttribute(Type baseType) {
      // The single given type is wrapped in a one-element array; AllowMultiple lets several
      // instances add further base types.
      BaseTypes = new[] { baseType };
    }

    public Type[] BaseTypes { get; private set; }
  }

  /// <summary>
  /// Same constructor chaining as UsedImplicitlyAttribute, but it targets attribute classes, so
  /// members marked with such an attribute count as used.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple=false, Inherited=true)]
  public sealed class MeansImplicitUseAttribute : Attribute {

    [UsedImplicitly]
    public MeansImplicitUseAttribute()
      : this(ImplicitUseKindFlags.Default, ImplicitUseTargetFlags.Default) {
    }

    [UsedImplicitly]
    public MeansImplicitUseAttribute(ImplicitUseKindFlags useKindFlags, ImplicitUseTargetFlags targetFlags) {
      UseKindFlags = useKindFlags;
      TargetFlags = targetFlags;
    }

    [UsedImplicitly]
    public MeansImplicitUseAttribute(ImplicitUseKindFlags useKindFlags)
      : this(useKindFlags, ImplicitUseTargetFlags.Default) {
    }

    [UsedImplicitly]
    public MeansImplicitUseAttribute(ImplicitUseTargetFlags targetFlags)
      : this(ImplicitUseKindFlags.Default, targetFlags) {
    }

    [UsedImplicitly]
    public ImplicitUseKindFlags UseKindFlags { get; private set; }

    [UsedImplicitly]
    public ImplicitUseTargetFlags TargetFlags { get; private set; }
  }

  /// <summary>
  /// Carries MeansImplicitUse, so members marked PublicAPI are treated as used without any caller.
  /// </summary>
  [MeansImplicitUse]
  public sealed class PublicAPIAttribute : Attribute {

    public PublicAPIAttribute() {
    }

    /// <summary>
    /// The comment text is accepted but not stored anywhere.
    /// </summary>
    public PublicAPIAttribute(string comment) {
    }
  }

  [AttributeUsage(AttributeTargets.Parameter, Inherited=true)]
  public sealed class InstantHandleAttribute : Attribute {
  }

  [AttributeUsage(AttributeTargets.Method, Inherited=true)]
  public sealed class PureAttribute : Attribute {
  }

  /// <summary>
  /// Not sealed because the MVC area, partial view and view attributes below derive from it.
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter)]
  public class PathReferenceAttribute : Attribute {

    public PathReferenceAttribute() {
    }

    /// <summary>
    /// The base path parameter is itself marked as a path reference.
    /// </summary>
    [UsedImplicitly]
    public PathReferenceAttribute([PathReference]string basePath) {
      BasePath = basePath;
    }

    [UsedImplicitly]
    public string BasePath { get; private set; }
  }

  // ASP.NET MVC attributes

  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
  public sealed class AspMvcActionAttribute : Attribute {

    /// <summary>
    /// Null when the parameterless constructor is used.
    /// </summary>
    [UsedImplicitly]
    public string AnonymousProperty { get; private set; }

    public AspMvcActionAttribute() {
    }

    public AspMvcActionAttribute(string anonymousProperty) {
      AnonymousProperty = anonymousProperty;
    }
  }

  /// <summary>
  /// Inherits BasePath from PathReferenceAttribute, which stays null because only the base
  /// parameterless constructor runs.
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter)]
  public sealed class AspMvcAreaAttribute : PathReferenceAttribute {

    /// <summary>
    /// Separate from BasePath; only the string constructor sets it.
    /// </summary>
    [UsedImplicitly]
    public string AnonymousProperty { get; private set; }

    [UsedImplicitly]
    public AspMvcAreaAttribute() {
    }

    public AspMvcAreaAttribute(string anonymousProperty) {
      AnonymousProperty = anonymousProperty;
    }
  }

  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
  public sealed class AspMvcControllerAttribute : Attribute {

    [UsedImplicitly]
    public string AnonymousProperty { get; private set; }

    public AspMvcControllerAttribute() {
    }

    public AspMvcControllerAttribute(string anonymousProperty) {
      AnonymousProperty = anonymousProperty;
    }
  }

  [AttributeUsage(AttributeTargets.Parameter)]
  public sealed class AspMvcMasterAttribute : Attribute {
  }

  [AttributeUsage(AttributeTargets.Parameter)]
  public sealed class AspMvcModelTypeAttribute : Attribute {
  }

  /// <summary>
  /// Adds no members; it only combines path-reference behaviour with method and parameter targets.
  /// </summary>
  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
  public sealed class AspMvcPartialViewAttribute : PathReferenceAttribute {
  }

  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
  public sealed class AspMvcSupressViewErrorAttribute : Attribute {
  }

  [AttributeUsage(AttributeTargets.Parameter)]
  public sealed class AspMvcTemplateAttribute : Attribute {
  }

  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
  public sealed class AspMvcViewAttribute : PathReferenceAttribute {
  }

  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter, Inherited=true)]
  public sealed class RazorSectionAttribute : Attribute {
  }
}
#pragma warning restore 1591
// ReSharper restore InconsistentNaming

#endregion
