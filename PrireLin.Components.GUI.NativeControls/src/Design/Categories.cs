namespace PrireLin.Components.GUI.NativeControls.Design
{
	/// <summary>
	/// Category names for the properties shown in the designer's property grid.
	/// </summary>
	/// <exclude />
	public class Categories
	{
		/// <summary>Visual studio category 'Appearance'.</summary>
		public const string VSAppearance = "Appearance";
		/// <summary>Visual studio category 'Behavior'.</summary>
		public const string VSBehavior = "Behavior";
		/// <summary>Visual studio category 'Layout'.</summary>
		public const string VSLayout = "Layout";
	}
}
