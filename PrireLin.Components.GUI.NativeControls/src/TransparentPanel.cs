/*
 * Panel whose window is created with the Win32 transparent extended style and whose default margin
 * is zero.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms.Design;
using System.ComponentModel;

namespace PrireLin.Components.GUI.NativeControls
{
	[
	ToolboxItem(true),
	ToolboxBitmap(typeof(System.Windows.Forms.Panel))
	]
	public sealed class TransparentPanel : Panel
	{
		private const int WS_EX_TRANSPARENT = 0x00000020;

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams createParams = base.CreateParams;
				// Applied when the handle is created; WS_EX_TRANSPARENT makes Windows paint
				// sibling windows beneath before this one.
				createParams.ExStyle |= WS_EX_TRANSPARENT;

				return createParams;
			}
		}

		protected override Padding DefaultMargin
		{
			get
			{
				return Padding.Empty;
			}
		}
	}
}
