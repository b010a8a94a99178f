/*
 * Event data for task item events: TaskItemEventArgs names one item, and TaskItemSwitchEventArgs
 * keeps the previously selected item in the base TaskItem and adds the newly selected one and a
 * Cancel flag.
 */
using System;

namespace PrireLin.Components.GUI.NativeControls.XPExplorerBar 
{
	public class TaskItemEventArgs : EventArgs
    {
        private TaskItem taskItem;
        public TaskItemEventArgs() 
        {
            taskItem = null; 
        }
        public TaskItemEventArgs(TaskItem taskItem) 
        {
            this.taskItem = taskItem;
        }
        public TaskItem TaskItem { get { return taskItem; } }
    }

    public class TaskItemSwitchEventArgs : TaskItemEventArgs 
    {
        private bool cancel;
        private TaskItem newTaskItem;
        /// <summary>
        /// Leaves both items null and Cancel false.
        /// </summary>
        public TaskItemSwitchEventArgs() 
        {
        }
        /// <summary>
        /// The previous item goes to the base class, so TaskItem returns it.
        /// </summary>
        public TaskItemSwitchEventArgs(TaskItem prevSelectedTaskItem, TaskItem newSelectedTaskItem) : base(prevSelectedTaskItem)
        {
            this.newTaskItem=newSelectedTaskItem;
        }
        
        public bool Cancel { get { return cancel; } set { cancel = value; } }
        public TaskItem NewSelectedTaskItem { get { return newTaskItem; } }
    }
}
