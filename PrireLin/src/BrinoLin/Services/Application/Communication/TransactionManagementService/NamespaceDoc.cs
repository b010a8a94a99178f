namespace BrinoLin.Services.Application.Communication.TransactionManagementService {

  /// <summary>
  /// Namespace documentation.
  /// </summary>
  public class NamespaceDoc {

    /// <summary>
    /// Initialization of the class.
    /// </summary>
    public NamespaceDoc() {
    }
  }
}
