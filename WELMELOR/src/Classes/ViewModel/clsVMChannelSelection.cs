using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

using IxmeLix.WPF.Classes.ViewModel;
using IxmeLix.WPF.Classes.General;
using System.Windows.Threading;

using IxmeLix5;

namespace WELMELOR.Classes.ViewModel
{
    /// <summary>
    /// View model for tree view (channel view...).
    /// </summary>
    internal class clsVMChannelSelection : clsVMBase
    {
        /// <summary>
        /// Channel selector.
        /// </summary>
        private Helpers.clsDTMChannelSelector m_ChannelSelector = null;

        /// <summary>
        /// Close UI function.
        /// </summary>
        private Action m_CloseUi = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        public clsVMChannelSelection(Helpers.clsDTMChannelSelector channelselector, Action closeui)
        {
            this.m_ChannelSelector = channelselector;
            this.m_CloseUi = closeui;

            this.CommandSetSelectedChannelId = new clsCommand(this.CommandSetSelectedChannelId_Action);
            this.ChannelList = new ObservableCollection<clsVMChannelNode>();
            // Channels are numbered from 1 in the order the selector returns them.
            int cnt = 0;
            foreach (var channel in channelselector.ChannelCol)
            {
                cnt += 1;
                this.ChannelList.Add(new clsVMChannelNode(cnt, channel));
            }
            // The first channel is preselected so the grid opens with a selection. An empty list
            // leaves SelectedItem null.
            if (this.ChannelList.Any())
            {
                this.SelectedItem = this.ChannelList[0];
            }
        }

        /// <summary>
        /// Wpf datagrid automatically updates, if there is any item of ObservableCollection,
        /// but no getter is required.
        /// </summary>
        public bool IsSorted { get { return true; } }

        /// <summary>
        /// ChannelList for grid.
        /// </summary>
        public ObservableCollection<clsVMChannelNode> ChannelList { get; private set; }
        /// <summary>
        /// SelectedItem for grid.
        /// </summary>
        public clsVMChannelNode SelectedItem { get; set; }

        /// <summary>
        /// ChannelSelectionCommand.
        /// </summary>
        public ICommand CommandSetSelectedChannelId { get; private set; }

        /// <summary>
        /// SetSelectedChannelIdCommand_Action.
        /// </summary>
        private void CommandSetSelectedChannelId_Action(object parameter)
        {
            try
            {
                PWDebug.TraceIn();

                // With no selection, the selector is left unchanged but the view still closes.
                if (this.SelectedItem != null)
                {
                    this.m_ChannelSelector.SetSelectedChannel(this.SelectedItem.Name);
                }
                // Closing follows the selection on both paths; an exception is only logged, so the
                // view may then stay open.
                this.m_CloseUi();

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }
    }
}
