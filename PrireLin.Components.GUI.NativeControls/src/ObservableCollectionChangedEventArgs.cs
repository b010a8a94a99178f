/*
 * Carries the details of one collection change to event handlers: the kind of action, the removed
 * and added item lists, and the index where each list starts. All values are fixed in the
 * constructor and exposed only through getters.
 */
using System;
using System.Collections;

namespace PrireLin.Components.GUI.NativeControls
{
  /// <summary>
  /// Provides notification event data for collection changes.
  /// </summary>
  public class ObservableCollectionChangedEventArgs : EventArgs
  {
    /// <summary>
    /// The lists are stored exactly as passed, with no copy or validation, so later changes to them
    /// show through the properties.
    /// </summary>
    ObservableCollectionChangedAction action;
    IList newItems;
    IList oldItems;
    int newStartingIndex;
    int oldStartingIndex;

    /// <summary>
    /// The parameters come in old-then-new order. The properties list the new values first, so
    /// check the argument order when constructing.
    /// </summary>
    public ObservableCollectionChangedEventArgs(
      ObservableCollectionChangedAction action,
      IList oldItems,
      int oldStartingIndex,
      IList newItems,
      int newStartingIndex)
    {
      this.action = action;
      this.oldItems = oldItems;
      this.oldStartingIndex = oldStartingIndex;
      this.newItems = newItems;
      this.newStartingIndex = newStartingIndex;
    }

    public ObservableCollectionChangedAction Action
    {
      get { return action; }
    }

    public IList NewItems
    {
      get { return newItems; }
    }

    public IList OldItems
    {
      get { return oldItems; }
    }

    public int NewStartingIndex
    {
      get { return newStartingIndex; }
    }

    public int OldStartingIndex
    {
      get { return oldStartingIndex; }
    }

  }
}
