using System;

namespace PrireLin.Components.GUI.NativeControls.XPExplorerBar
{
    /// <summary>
    /// The system settings of the explorer bar parts; a task item merges its custom settings over
    /// <see cref="TaskItem"/>.
    /// </summary>
    public class ExplorerBarInfo
    {
        private TaskItemInfo taskItem = new TaskItemInfo();

        public TaskItemInfo TaskItem
        {
            get { return taskItem; }
        }
    }
}
