using System.ComponentModel;

namespace PWDCWPF.Classes.ViewModel
{
    /// <summary>
    /// General class for view models, implementing the <see cref="INotifyPropertyChanged"/>-interface.
    /// </summary>
    public class clsViewModelBase : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged members

        /// <summary>
        /// Helper function to raise the <see cref="PropertyChanged"/>-event.
        /// </summary>
        /// <param name="propertyName">the name of the property that changed</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // With no subscribers nothing is raised. Only the name is sent, so listeners read the
            // new value back through the property getter.
            if (PropertyChanged != null)
            {
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// This event is invoked in <see cref="OnPropertyChanged"/> function after a viewmodel property has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
