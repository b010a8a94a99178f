using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls.Design
{
	public class FlagCheckedListBoxItem
	{
		// Caption exposed by this item
		public string caption;
		// Member value exposed by this item
		public int value;

		public FlagCheckedListBoxItem(int v, string c)
		{
			value= v;
			caption= c;
		}

		public override string ToString()
		{
			return caption;
		}

		// Returns true if item is a flag (value is a power of 2) and false otherwise
		public bool IsFlag
		{
			get 
			{ 
				// Clearing the lowest set bit leaves zero only for single bits: 4 & 3 is 0, but 6
				// & 5 is 4. Zero also passes.
				return ((value & (value-1))==0); 
			}
		}

		public bool IsMemberFlag(FlagCheckedListBoxItem composite)
		{
			return (IsFlag && ((value&composite.value) == value));
		}
	}
}
