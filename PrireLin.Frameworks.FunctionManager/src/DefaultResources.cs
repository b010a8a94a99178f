namespace PrireLin.Frameworks.FunctionManager
{
  using BrinoLin.Infrastructure.Localization;

  /// <summary>
  ///   Contains Default images that are known by the FunctionManager.
  /// </summary>
  public sealed class DefaultResources
  {
    /// <summary>
    ///   LocalizedImage of icon for offline functions.
    /// </summary>
    public static readonly LocalizedImage GuiOfflineFunctionIcon =
      new LocalizedImage(
      "FunctionManager.DefaultImages",
      "GuiOfflineFunctionIcon");

    /// <summary>
    ///   LocalizedImage of icon for online functions.
    /// </summary>
    public static readonly LocalizedImage GuiOnlineFunctionIcon =
      new LocalizedImage(
      "FunctionManager.DefaultImages",
      "GuiOnlineFunctionIcon");

    /// <summary>
    ///   LocalizedImage of icon for non-gui functions.
    /// </summary>
    public static readonly LocalizedImage NonGuiFunctionIcon =
      new LocalizedImage(
      "FunctionManager.DefaultImages",
      "NonGuiFunctionIcon");
  }
}
