using System.Windows.Forms;

namespace PrireLin.Components.GUI.Xceed.Grid
{
	/// <summary>
	/// Allows an implementor, to provider a custom <see cref="AccessibleObject"/> for the row.
	/// </summary>
	public interface ICustomMsaaProviderRow
	{
		#region Methods
		/// <summary>
		/// Gets the row accessible object.
		/// </summary>
		/// <remarks>
		/// WARNING: DO NOT call AccessibleObject.RaiseChildrenNavigated from a derived AccessibleObject, 
		/// otherwise, <see cref="GridControl.ActiveCell"/> will be reset to <see langword="null"/>
        /// which will cause undesired side effects.
		/// </remarks>
		/// <param name="baseAccessibleObject">The base accessible object.</param>
		/// <returns>The row custom accessible object.</returns>
		AccessibleObject GetRowAccessibleObject(AccessibleObject baseAccessibleObject);
		#endregion
	}
}
