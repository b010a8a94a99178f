/*
 * Grid-level view model state: an optional frozen column and a sorted flag. Both are virtual, and
 * both raise PropertyChanged on every set, including when the value does not change.
 */
namespace IxmeLix.WPF.Classes.ViewModel
{
    public class clsVMGridBase : clsVMBase
    {
        /// <summary>
        /// Stays null until a column is assigned.
        /// </summary>
        private enumProjectViewColumn? m_FrozenColumn;
        private bool m_IsSorted;

        public virtual enumProjectViewColumn? FrozenColumn
        {
            get { return this.m_FrozenColumn; }
            set
            {
                this.m_FrozenColumn = value;
                this.OnPropertyChanged(nameof(FrozenColumn));
            }
        }

        public virtual bool IsSorted
        {
            get { return this.m_IsSorted; }
            set
            {
                this.m_IsSorted = value;
                this.OnPropertyChanged(nameof(this.IsSorted));
            }
        }
    }
}
