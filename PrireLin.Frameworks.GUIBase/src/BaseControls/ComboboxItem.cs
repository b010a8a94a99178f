using BrinoLin.BasicDataTypes;
namespace PrireLin.Frameworks.GUIBase.BaseControls
{
    /// <summary>
    /// Represents a entry in a <see cref="System.Windows.Forms.ComboBox"/> displayed in
    /// <see cref="ComboboxBase"/>
    /// </summary>
    public abstract class ComboboxItem
    {
        /// <summary>
        /// Returns the element that is represented by this comboboxitem. 
        /// </summary>
        abstract public CoDIAValue ListEntry
        {
            // Value used to match entries against the parameter; implementations compare it with
            // Equals.
            get;
        }
    }
}
