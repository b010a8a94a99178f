/*
 * Adapts a plain delegate to ISyncSubscriber: each change indication is passed on unchanged to the
 * delegate given at construction.
 */
namespace BrinoLin.Frameworks.BasicDataObjects.Framework.Publishing
{
  /// <summary>
  /// A subscriber that forwards change indications to a delegate
  /// </summary>
  public class SyncMethodSubscriber : ISyncSubscriber
  {
    #region Construction, initialization and destruction
    public
      SyncMethodSubscriber( ChangedDelegate changedDelegate )
    {
      _changedDelegate = changedDelegate;
    }
    #endregion

    #region Delegates needed for callback
    /// <summary>
    /// Same parameters as ChangedIndication, so arguments pass straight through.
    /// </summary>
    public
      delegate void ChangedDelegate( object sender, IBasicPublishingReasons reason, object argument );
    #endregion

    #region ISyncSubscriber Members
    public void ChangedIndication( object sender, IBasicPublishingReasons reason, object argument )
    {
      // The constructor accepts a null delegate, in which case indications do nothing.
      if (_changedDelegate != null)
      {
        _changedDelegate( sender, reason, argument );
      }
    }

    #endregion

    #region Fields needed for subscribing
    private ChangedDelegate _changedDelegate;
    #endregion
  }
}
