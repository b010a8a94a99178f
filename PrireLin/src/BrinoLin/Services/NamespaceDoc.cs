namespace BrinoLin.Services
{
  /// <summary>
  /// Namespace comment
  /// </summary>
  /// <exclude />
  public class NamespaceDoc
  {
  }
}
