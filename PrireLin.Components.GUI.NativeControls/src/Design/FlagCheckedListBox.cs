using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls.Design
{
	/// <summary>
	/// A checked list box that edits a flags enum value: one item per enum member, and checking a
	/// composite member checks the single flags it is made of.
	/// </summary>
	[ToolboxItem(false)]
	public class FlagCheckedListBox : CheckedListBox
	{
		private Type enumType;
		private bool isUpdating;

		public FlagCheckedListBox()
		{
			CheckOnClick = true;
		}

		/// <summary>Gets or sets the edited value; setting it fills the list with the members of its type.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Enum EnumValue
		{
			get { return (Enum)Enum.ToObject(enumType, GetCurrentValue()); }
			set
			{
				enumType = value.GetType();
				Items.Clear();
				foreach (object member in Enum.GetValues(enumType))
				{
					int memberValue = Convert.ToInt32(member);
					Items.Add(new FlagCheckedListBoxItem(memberValue, member.ToString()));
				}
				UpdateCheckedItems(Convert.ToInt32(value));
			}
		}

		private int GetCurrentValue()
		{
			int sum = 0;
			for (int i = 0; i < Items.Count; i++)
			{
				if (GetItemChecked(i))
					sum |= ((FlagCheckedListBoxItem)Items[i]).value;
			}
			return sum;
		}

		private void UpdateCheckedItems(int value)
		{
			isUpdating = true;
			for (int i = 0; i < Items.Count; i++)
			{
				FlagCheckedListBoxItem item = (FlagCheckedListBoxItem)Items[i];
				bool isChecked = item.value == 0 ? value == 0 : (item.value & value) == item.value;
				SetItemChecked(i, isChecked);
			}
			isUpdating = false;
		}

		protected override void OnItemCheck(ItemCheckEventArgs ice)
		{
			base.OnItemCheck(ice);
			if (isUpdating)
				return;
			FlagCheckedListBoxItem item = (FlagCheckedListBoxItem)Items[ice.Index];
			int value = GetCurrentValue();
			if (ice.NewValue == CheckState.Checked)
				value = item.value == 0 ? 0 : value | item.value;
			else
				value &= ~item.value;
			BeginInvokeUpdate(value);
		}

		private void BeginInvokeUpdate(int value)
		{
			// The new check state is applied after the event, so the other items follow then.
			if (IsHandleCreated)
				BeginInvoke(new Action<int>(UpdateCheckedItems), value);
		}
	}
}
