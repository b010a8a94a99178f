using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using PrireLin.Components.GUI.NativeControls.BaseControls;

namespace PrireLin.Components.GUI.NativeControls
{
	/// <summary>
	/// Represents a Windows IP address control.
	/// </summary>
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof (System.Windows.Forms.TextBox))]
	public class IPTextBox : ControlEx
	{
		#region IPM_ Message definitions
		// Messages sent to the IP Address control
		private const int IPM_CLEARADDRESS	= (Win32API.WM_USER+100);
		private const int IPM_SETADDRESS	= (Win32API.WM_USER+101);
		private const int IPM_GETADDRESS	= (Win32API.WM_USER+102);
		private const int IPM_SETRANGE		= (Win32API.WM_USER+103);
		private const int IPM_SETFOCUS		= (Win32API.WM_USER+104);
		private const int IPM_ISBLANK		= (Win32API.WM_USER+105);

		/// <summary>
		///  Messages sent by the IP Address control through WM_NOTIFY 
		/// </summary>
		private const int IPN_FIRST			= -860;
		private const int IPN_LAST			= -879;
		private const int IPN_FIELDCHANGED	= ( IPN_FIRST - 0 );
		#endregion

		#region Reflected message definitions

		// This is just the WM_NOTIFY message received from IpAddress control
		// Need to reflect this message to get FieldChanged

		// Sent when there is a change in Text in the IP Address control
		// The wparam is the ID of the IP Address control

		// Marshal the structure to get .Net values. We are using ansi structure
		private struct NMIPADDRESS 
		{
			public Win32API.NMHDR hdr;
			public int iField;
			public int iValue;
		}

		// Reflected code to process parent messages
		private const int WM_REFLECT = Win32API.WM_USER + 0x1C00;
		#endregion

		#region Member Variables

		// Minimal address: 0.0.0.0, used when control value is null
		private const string DefaultIpText = "0.0.0.0";

		/// <summary>
		/// Each field has a value between 0 and 255 or -1 if blank
		/// Field 3 is the rightmost field of the IP Address
		/// Field 0 is the leftmost field of the IP Address
		/// </summary>
		private int[] ipFields = new int[] { -1, -1, -1, -1 };

		/// <summary>
		/// Computed once from FontHeight and kept; -1 means not yet computed. Nothing shown resets
		/// it, so a later font change does not alter the preferred height.
		/// </summary>
		private int prefHeightCache = -1;	
		/// <summary>
		/// True while the font follows the parent; cleared when a non-null font is set, which also
		/// makes ShouldSerializeFont report it for saving.
		/// </summary>
		private bool isFontAmbient = true;    
		#endregion

		public IPTextBox()
		{
			// We don't want to draw our background
			SetStyle(ControlStyles.UserPaint, false);

			// give us reasonable default font by cloning the ambient one
			Font = (System.Drawing.Font)Font.Clone();
			isFontAmbient = true;
		}

		#region Properties
		///<summary>
		///  Event which occurs when Any one of the fields change
		/// </summary>
		private static readonly object EVENT_FIELDCHANGED = new object();
		public event IPFieldChangedEventHandler FieldChanged
		{
			add {Events.AddHandler(EVENT_FIELDCHANGED, value);}
			remove {Events.RemoveHandler(EVENT_FIELDCHANGED, value);}
		}

		/// <summary>
		/// Gets the IP Address value in IPAddress format
		/// </summary>
		public IPAddress IPAddress
		{
			// An empty Text gives IPAddress.None instead of a parse exception; any other text must
			// parse as an address or IPAddress.Parse throws.
			get {  return base.Text.Length == 0 ? IPAddress.None : IPAddress.Parse(base.Text); }
		}

		/// <summary>
		/// Indicates that none of the IP Address fields have
		/// nay value
		/// </summary>
		public bool IsBlank
		{
			get 
			{
				
				if (IsHandleCreated)
				{
					IntPtr res = Win32API.SendMessage(Handle, IPM_ISBLANK, IntPtr.Zero, IntPtr.Zero) ;
					// The native control returns a non-zero result when every field is empty.
					return res.ToInt32() > 0;
				}
				else
				{
					//Do we contain any values 

					for (int i = 0; i < 3; ++i)
					{
						if ( this.ipFields[i] >= 0)
							return false;

					}
				}
				return true;
			}
		}

		/// <summary>
		///  Indicates that atleast one of the IP Address Field have no values.
		/// </summary>
		public bool IsAnyBlank
		{
			get 
			{
				if  (IsHandleCreated)
				{
					int count = 0;

					// IPM_GETADDRESS returns the number of non-blank fields, so a count below four
					// means at least one field is blank.
					IntPtr blankCount = Win32API.SendMessage(Handle, IPM_GETADDRESS, IntPtr.Zero, ref count);
					return (blankCount.ToInt32() < this.ipFields.Length ) ; 
				}
				else
				{
					for (int i = 0; i < 3; ++i)
					{
						if ( this.ipFields[i] < 0)
							return true;
					}
				}
				return false;

			}
		}

		/// <summary>
		/// Inherited from Control
		/// </summary>
		protected override Size DefaultSize 
		{
			get {return new Size(120, PreferredHeight);}
		}

		private int PreferredHeight
		{
			get 
			{
				if (prefHeightCache > -1)
					return prefHeightCache;

				int height = FontHeight;

				// Example: FontHeight 13 with a 1-pixel border gives 13 + 1*4 + 3 = 20.
				height += SystemInformation.BorderSize.Height*4 + 3;
				prefHeightCache = height;
				return prefHeightCache;
			}
		}

		/// <summary>
		/// Gets or sets the entered IP Address
		/// </summary>
		[DefaultValue(DefaultIpText)]
		public override string Text
		{
			get {return base.Text;}
			set {base.Text = value;}
		}

		/// <summary>
		/// Gets or sets the font of text displayed by the control
		/// </summary>
		public override Font Font
		{
			get {return base.Font;}
			set 
			{
				if(value != null)
				{
					base.Font = (Font)value.Clone();
					isFontAmbient = false;
				}
				else
				{
					// A null font lets the base class fall back to the ambient font, which is then
					// cloned through this setter. That call clears isFontAmbient, so it is set
					// back afterwards.
					base.Font = value;
					Font = (Font)Font.Clone();
					isFontAmbient = true;

				}
			}
		}

		/// <summary>
		/// Indicates whether the font stored in <see cref="Font"/>
		/// varies from that of its parent (in cases when this property is
		/// 'true')
		/// </summary>
		private bool ShouldSerializeFont()
		{
			return !isFontAmbient;  
		}

		protected override void CreateHandle()
		{
			if (!RecreatingHandle)
			{
				// The IP address window class must be registered through the common controls
				// before its handle is created. This is skipped when the handle is only being
				// recreated.
				Win32Environment.InitializeCommonControls(Win32API.ICC_INTERNET_CLASSES);
			}

			base.CreateHandle();
		}

		protected override CreateParams CreateParams
		{
			get 
			{
				CreateParams cp = base.CreateParams;
				cp.ClassName = "SysIPAddress32";

                cp.ClassStyle = Win32API.CS_DBLCLKS | Win32API.CS_GLOBALCLASS | Win32API.CS_HREDRAW | Win32API.CS_VREDRAW;
				cp.Style = Win32API.WS_CHILD | Win32API.WS_VISIBLE | Win32API.WS_TABSTOP | Win32API.ES_AUTOHSCROLL;
                cp.ExStyle = Win32API.WS_EX_CLIENTEDGE | Win32API.WS_EX_NOPARENTNOTIFY;

				// Parent is read when RightToLeft is Inherit, so this throws if a handle is
				// created before the control has a parent.
				if(this.RightToLeft == RightToLeft.No 
					|| (this.RightToLeft == RightToLeft.Inherit 
					&& this.Parent.RightToLeft == RightToLeft.No))
				{
					//
					// We want to turn on mirroring for Right to Left languages not Edit control. 
					// Edit control is always left to right.
					//
					cp.ExStyle = cp.ExStyle;
				}
				else
				{
					cp.ExStyle |= Win32API.WS_EX_RTLREADING | Win32API.WS_EX_RIGHT | Win32API.WS_EX_LEFTSCROLLBAR;
				}

				return cp;

			}
		}

		#region Methods
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated (e);
			SetEnabledState();
		}

		/// <summary>
		/// Sets the allowable range of values for each IP Address field.
		/// </summary>
		/// <param name="field">Zero-based starting index of the range of fields to set. Field 0 is the leftmost </param>
		/// <param name="lowValue">Specifies the lower limit of the range </param>
		/// <param name="highValue">Specifies the upper range of the limit.  </param>
		/// <returns><b> True</b> if successful else <b>false</b></returns>
		public bool SetIPRange(int field, byte lowValue, byte highValue)
		{
			if ( field < 0 || field > 3) 
				throw new ArgumentOutOfRangeException("field", "Range 0..3");


			if (IsHandleCreated)
			{
				// The message goes through this control's own WndProc, so it passes through the
				// same handling as native traffic. Without a handle the range is not applied and
				// false is returned.
				Message msgInfo = Message.Create(Handle, IPM_SETRANGE, new IntPtr(field), MakeRange(lowValue, highValue));
				WndProc( ref msgInfo);
				return (msgInfo.Result.ToInt32() > 0);
			}

			return false;
		}

		/// <summary>
		/// Clears all fields of the IP Address
		/// </summary>
		public void Clear()
		{
			if (IsHandleCreated)
			{
				Message msgInfo = Message.Create(Handle, IPM_CLEARADDRESS, IntPtr.Zero, IntPtr.Zero);
				WndProc( ref msgInfo);
			}
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged (e);
			if(Parent != null)
			{
				if(isFontAmbient)
				{
					// Setting Font clears isFontAmbient, so the flag is set back to keep following
					// the parent.
					Font = (Font)Parent.Font.Clone();
					isFontAmbient = true;
				}
			}
		}

		protected override void OnParentFontChanged(EventArgs e)
		{
			base.OnParentFontChanged (e);
			if(isFontAmbient)
			{
				Font = (Font)Parent.Font.Clone();
				isFontAmbient = true;
			}
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged (e);
			SetEnabledState();
		}

		private void SetEnabledState()
		{
			if (IsHandleCreated)
			{
				int enabled = 0;
				if (this.Enabled)
					enabled = 1;

				// WM_ENABLE is sent directly so the native control matches Enabled, both when the
				// handle is created and when Enabled changes.
				Win32API.SendMessage(Handle, Win32API.WM_ENABLE, new IntPtr(enabled), IntPtr.Zero);
			}
		}

		/// <summary>
		/// Raised when field is changed.
		/// Inheriting classes can override OnFieldChanged to add custom behavior.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnFieldChanged(IPFieldChangedEventArgs e)
		{
			IPFieldChangedEventHandler handler = 
				(IPFieldChangedEventHandler) Events[EVENT_FIELDCHANGED];

			if (handler != null)
			{
				handler(this, e);
			}
		}

		protected override void WndProc(ref Message m)
		{
			// Process IPN_FIELDCHANGED
			if ( m.Msg == WM_REFLECT + Win32API.WM_NOTIFY)   // 0x204E
			{
				NMIPADDRESS nmVals = (NMIPADDRESS)Marshal.PtrToStructure(m.LParam, typeof(NMIPADDRESS));
				// Field changed notification
				if ( nmVals.hdr.code == IPN_FIELDCHANGED)
				{
					// iField indexes ipFields directly, so it must lie in 0..3. Repeated
					// notifications with an unchanged value raise no event.
					if (this.ipFields[nmVals.iField] != nmVals.iValue)
					{
						// Only if the value actually changes
						this.ipFields[nmVals.iField] = nmVals.iValue;
						OnFieldChanged(new IPFieldChangedEventArgs(nmVals.iField, nmVals.iValue));
					}
				}
			}
			// Tell the dialog manager which keys we want to handle ourselves
			else if ( m.Msg == Win32API.WM_GETDLGCODE) // 0x87
			{
				// 137 is 0x89, the three flags listed, so arrow keys and typed characters stay in
				// the control and are not taken for dialog navigation.
				m.Result = new IntPtr(137);   // DLGC_WANTARROWS | DLGC_HASSETSEL | DLGC_WANTCHARS
				return;
			}

			base.WndProc(ref m);
		}

		#region IPAddress Specific functions

		// Creates a range from the given byte values
		private IntPtr MakeRange(byte low, byte high) 
		{
			// The native control packs the range as high byte then low byte; for example low 10
			// and high 200 give (200<<8)+10 = 51210.
			return new IntPtr((high<<8) + low);
		}

		#endregion

		#endregion
		#endregion
	}
}
