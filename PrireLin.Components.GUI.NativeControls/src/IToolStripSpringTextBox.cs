namespace PrireLin.Components.GUI.NativeControls
{
    /// <summary>
    /// Marks the tool strip text boxes that stretch over the space a tool strip leaves free; the
    /// free space is shared among all such boxes of a strip.
    /// </summary>
    public interface IToolStripSpringTextBox
    {
    }
}
