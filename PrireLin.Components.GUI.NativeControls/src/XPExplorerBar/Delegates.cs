/*
 * Event handler signatures for the explorer bar's task item, expando and task item switch events.
 */
namespace PrireLin.Components.GUI.NativeControls.XPExplorerBar
{
  #region Event Delegates

  public delegate void TaskItemEventHandler(object sender, TaskItemEventArgs e);
  public delegate void ExpandoEventHandler(object sender, ExpandoEventArgs e);
  public delegate void TaskItemSwitchEventHandler(object sender, TaskItemSwitchEventArgs e);

  #endregion
}
