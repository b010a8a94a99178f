using PWID.Enumerations;

namespace PWDCWPF.Interfaces
{
    /// <summary>
    /// Simple inteface to implement a pseudo factory as a tipical interface
    /// This interface is implemented in each UI
    /// </summary>
    internal interface IDtmUI
    {
        #region Methods

        /// <summary>
        /// Request to closr the ui in a managed manner
        /// </summary>
        /// <returns></returns>
        bool CloseControl();

        /// <summary>
        /// Show the ui according to the enumerator type and flags
        /// </summary>
        /// <param name="uitype">UI type</param>
        /// <param name="uiinfo">custopm info strings</param>
        /// <returns></returns>
        bool ShowUi(QuaneVelEnumUserinterfaceType uitype, string uiinfo);

        /// <summary>
        /// Show the basic UI
        /// </summary>
        /// <returns></returns>
        bool ShowDefaultUi();

        #endregion Methods
    }
}
