/*
 * Project view state built on the grid base: an advanced-view flag and a select-mode flag. Both
 * start true, and unlike the grid base's setters, both raise PropertyChanged only when the value
 * actually changes.
 */
namespace IxmeLix.WPF.Classes.ViewModel
{
    public abstract class clsVMProjectViewBase : clsVMGridBase
    {
        private bool m_AdvancedView = true;
        private bool m_IsSelectModeActive = true;

        public virtual bool AdvancedView
        {
            get { return this.m_AdvancedView; }
            set
            {
                if (this.m_AdvancedView != value)
                {
                    this.m_AdvancedView = value;
                    this.OnPropertyChanged(nameof(this.AdvancedView));
                }
            }
        }

        /// <summary>
        /// Not virtual, unlike AdvancedView, so subclasses cannot replace its change check.
        /// </summary>
        public bool IsSelectModeActive
        {
            get { return this.m_IsSelectModeActive; }
            set
            {
                if (this.m_IsSelectModeActive != value)
                {
                    this.m_IsSelectModeActive = value;
                    this.OnPropertyChanged(nameof(IsSelectModeActive));
                }
            }
        }
    }
}
