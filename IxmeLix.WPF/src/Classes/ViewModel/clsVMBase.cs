/*
 * Base class for the view models below. It raises PropertyChanged so that WPF bindings refresh,
 * and it gives a SetLanguage hook that does nothing unless a subclass overrides it.
 */
namespace IxmeLix.WPF.Classes.ViewModel
{
    #region Using

    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using IxmeLix5;

    #endregion Using

    public abstract class clsVMBase : clsBase, INotifyPropertyChanged
    {
        #region Constructor

        public clsVMBase()
            : base(false)
        {
        }

        #endregion Constructor

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Events

        #region Methods

        /// <summary>
        /// The parameter is the property name. CallerMemberName fills in the calling member's name
        /// when the argument is left out. When nothing is subscribed, no event is raised.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string value = "")
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(value));
            }
        }

        /// <summary>
        /// Does nothing here; subclasses override it to act on the given language.
        /// </summary>
        public virtual void SetLanguage(IxmeLix.Language.Classes.Language language)
        {
        }

        #endregion Methods
    }
}
