/*
 * Wraps one diagnosis history entry for display in a history grid, deriving its timestamp, state
 * icon and state text on each read from the wrapped item's TimeStamp and State.
 */
using PWID.Classes;
using IxmeLix.WPF.Classes.General;
using IxmeLix5;
using IxmeLix.WPF.Classes.ViewModel;
using System;
using System.Windows.Controls;

namespace PWDiagnosisDeviceStateManager.Classes.ViewModel
{
    internal class clsVMHistoryItem : clsVMBase
    {
        public clsVMHistoryItem(QuaneVelDiagnosisDataItem diagitem)
        {
            DiagnosisDataItem = diagitem;
        }
        public QuaneVelDiagnosisDataItem DiagnosisDataItem
        {
            get;
            private set;
        }
        /// <summary>
        /// Returns null instead of DateTime.MinValue, so an entry whose timestamp was never set
        /// shows no time; any later value is passed through unchanged.
        /// </summary>
        public DateTime? TimeStamp
        {
            get
            {
                DateTime? timestamp = null;
                if (DiagnosisDataItem.TimeStamp > DateTime.MinValue)
                {
                    timestamp = DiagnosisDataItem.TimeStamp;
                }
                return timestamp;
            }
        }
        public Viewbox StateIcon
        {
            get
            {
                return clsWpfHelper.GetImage(DiagnosisDataItem.State);
            }
        }
        public string StateText
        {
            get
            {
                return IxmeLix5.DiagnosisInfo.GetText(DiagnosisDataItem.State);
            }
        }
    }
}
