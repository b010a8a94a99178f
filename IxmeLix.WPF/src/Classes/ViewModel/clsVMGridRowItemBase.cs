/*
 * Base for one row of a grid. It keeps change, read-only, sort, visibility, indent level and
 * progress state and raises PropertyChanged for each. IsSorted, IsVisible and Progress act only
 * when the value really changes, and then call a virtual hook so subclasses can react, as
 * clsVMNodeItemBase does. While IsSorted is true the row reports Level 0, which flattens the tree
 * indent.
 */
using System;

namespace IxmeLix.WPF.Classes.ViewModel
{
    public abstract class clsVMGridRowItemBase : clsVMBase
    {
        private bool m_IsChanged;
        private bool m_IsReadOnly;
        /// <summary>
        /// Rows start sorted, so Level reads 0 until IsSorted is cleared.
        /// </summary>
        private bool m_IsSorted = true;
        private int m_Level;
        private float m_Progress;
        private bool m_IsVisible = true;

        protected virtual void OnIsSortedChanged()
        {
        }

        protected virtual void OnIsVisibleChanged()
        {
        }

        /// <summary>
        /// Receives the value before the change; the new value is already in Progress.
        /// </summary>
        protected virtual void OnProgressChanged(float oldvalue)
        {
        }

        public virtual bool IsChanged
        {
            get { return this.m_IsChanged; }
            set
            {
                this.m_IsChanged = value;
                this.OnPropertyChanged(nameof(this.IsChanged));
            }
        }

        public virtual bool IsProgressVisible
        {
            // True for any value above zero; 0 and negative values give false. Nothing in this
            // class announces a change to it, so subclasses must do that, as clsVMNodeItemBase
            // does in OnProgressChanged.
            get { return this.m_Progress > 0; }
        }

        public virtual bool IsReadOnly
        {
            get { return this.m_IsReadOnly; }
            set
            {
                this.m_IsReadOnly = value;
                this.OnPropertyChanged(nameof(this.IsReadOnly));
            }
        }

        public bool IsSorted
        {
            get { return this.m_IsSorted; }
            set
            {
                if (this.m_IsSorted != value)
                {
                    this.m_IsSorted = value;
                    this.OnPropertyChanged(nameof(this.IsSorted));
                    // Level is announced as well because its getter depends on IsSorted.
                    this.OnPropertyChanged(nameof(this.Level));
                    this.OnIsSortedChanged();
                }
            }
        }

        public bool IsVisible
        {
            get { return this.m_IsVisible; }
            set
            {
                if (this.m_IsVisible != value)
                {
                    this.m_IsVisible = value;
                    this.OnPropertyChanged(nameof(this.IsVisible));
                    this.OnIsVisibleChanged();
                }
            }
        }

        public int Level
        {
            get
            {
                // Example: a row with stored level 2 reads 0 while sorted and reads 2 again once
                // IsSorted is cleared. The stored value is kept either way.
                if (this.IsSorted)
                {
                    return 0;
                }

                return this.m_Level;
            }
            set
            {
                // Compares against the stored value, not the 0 shown while sorted.
                if (this.m_Level != value)
                {
                    this.m_Level = value;
                    this.OnPropertyChanged(nameof(this.Level));
                }
            }
        }

        /// <summary>
        /// Always true here; subclasses may override it.
        /// </summary>
        public virtual bool IsSelectCheckboxVisible => true;

        public float Progress
        {
            get { return this.m_Progress; }
            set
            {
                // Exact float comparison: any different value counts as a change and reaches
                // OnProgressChanged with the previous value.
                if (this.m_Progress != value)
                {
                    var tmpoldvalue = this.m_Progress;
                    this.m_Progress = value;
                    this.OnPropertyChanged(nameof(this.Progress));
                    this.OnProgressChanged(tmpoldvalue);
                }
            }
        }
    }
}
