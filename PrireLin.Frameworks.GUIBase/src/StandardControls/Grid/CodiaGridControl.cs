using System.ComponentModel;

using PrireLin.Components.GUI.Xceed.Grid;

namespace PrireLin.Frameworks.GUIBase.StandardControls.Grid
{
    /// <summary>
    /// ExtendedGridControl using the CODIA framework.
    /// </summary>
    [ToolboxItem(false)]
    public class CodiaGridControl : ExtendedGridControl
    {
        /// <summary>
        /// Parent-Control
        /// </summary>
        private CodiaGrid host;

        /// <summary>
        /// Constructor
        /// </summary>
        public CodiaGridControl()
            : base()
        {
        }   

        /// <summary>
        /// Host of the CodiaGridControl (property always returns CodiaGrid)
        /// </summary>
        public new CodiaGrid Host
        {
            get
            {
                return this.host;
            }
            // Only this assembly can set the host, and it stays null until the owning CodiaGrid
            // assigns it.
            internal set
            {
                this.host = value;
            }
        }
    }
}
