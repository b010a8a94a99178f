using System;

namespace BrinoLin.Infrastructure.Localization
{
  /// <summary>
  /// Marks an assembly as holding embedded resources under the given namespace.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
  public sealed class EmbeddedResXAttribute : Attribute, IComparable
  {
    /// <summary>
    /// Namespace of the embedded resources.
    /// </summary>
    public readonly string ResourceNamespace;

    /// <summary>
    /// Creates a new instance of the EmbeddedResXAttribute.
    /// </summary>
    /// <param name="resourceNamespace">Namespace of the embedded resources.</param>
    public EmbeddedResXAttribute(string resourceNamespace)
    {
      ResourceNamespace = resourceNamespace;
    }

    /// <summary>
    /// Compares the resource namespaces of both attributes.
    /// </summary>
    /// <param name="obj">Attribute to compare.</param>
    /// <returns>The result of the namespace comparison, -1 if obj is null.</returns>
    public int CompareTo(object obj)
    {
      // The cast throws InvalidCastException for other types; only null reaches the -1 branch.
      EmbeddedResXAttribute other = (EmbeddedResXAttribute)obj;
      if(other == null)
        return -1;

      // String.Compare is culture sensitive and sorts a null namespace before any string.
      return String.Compare(ResourceNamespace, other.ResourceNamespace);
    }
  }
}
