namespace PrireLin.Infrastructure.Helper
{
  /// <summary>
  /// Used for objects, that need to be able to create new instances of themselves, without an 
  /// external factory object and without knowing how these new instances need to be initialized
  /// (which is often necessary with factory methods).
  /// </summary>
  public interface IAllocatable
  {
    /// <summary>
    /// Creates a new instance of this object.
    /// </summary>
    /// <returns>The newly created object is returned.</returns>
    IAllocatable CreateNewInstance(); 
  }
}
