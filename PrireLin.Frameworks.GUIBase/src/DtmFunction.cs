using BrinoLin.Infrastructure.Localization;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.GUIBase
{
    /// <summary>
    /// This class stores information about a F key of a GUI control.
    /// </summary>
    /// <category>Codia .NET: Frameworks.GUIBase</category>
    public class DtmFunction
    {
        #region member variables

        /// <summary>
        /// The internal name of a F key.
        /// </summary>
        private string internalName;

        /// <summary>
        /// The name of a F key as it will be displayed in the GUI.
        /// </summary>
        private LocalizedString name;

        /// <summary>
        /// The help text of this F key.
        /// </summary>
        private LocalizedString help;

        /// <summary>
        /// Indicates whether this F key is enabled.
        /// </summary>
        private bool enabled;

        #endregion
        #region public methods and properties

        /// <summary>
        /// initializes this GUIFunction with a internal name, a name, a help text and the enabled state.
        /// </summary>
        /// <param name="internalName">Name of this GUIFunction which isn't localizable.</param>
        /// <param name="name">The name that will be displayed for this GUIFunction.</param>
        /// <param name="help">The help text for this GUIFunction.</param>
        /// <param name="enabled">The enabled state of this GUIFunction.</param>
        /// <requires>internalName, name and help are not null</requires>
        public DtmFunction(string internalName, LocalizedString name, LocalizedString help, bool enabled)
        {
            // All three references are checked before anything is assigned; the enabled flag is a
            // value type and needs no check.
            DbC.RequireParameterNotNull(this, internalName, name, help);

            // All fields are set only here and have no setters, so an instance stays unchanged
            // after construction.
            this.internalName = internalName;
            this.name = name;
            this.help = help;
            this.enabled = enabled;
        }

        /// <summary>
        /// The internal name of this GUIFunction.
        /// </summary>
        /// <category>Frameworks.GUIBase</category>
        public string InternalName
        {
            get { return internalName; }
        }

        /// <summary>
        /// The name that will be displayed for this GUIFunction.
        /// </summary>
        /// <category>Frameworks.GUIBase</category>
        public LocalizedString Name
        {
            get { return name; }
        }

        /// <summary>
        /// The help text for this GUIFunction.
        /// </summary>  
        /// <category>Frameworks.GUIBase</category>
        public LocalizedString Help
        {
            get { return help; }
        }

        /// <summary>
        /// The enabled state of this GUIFunction.
        /// </summary>
        /// <category>Frameworks.GUIBase</category>
        public bool Enabled
        {
            get { return enabled; }
        }

        #endregion
    }
}
