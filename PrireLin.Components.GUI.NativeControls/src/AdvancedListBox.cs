using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;

namespace PrireLin.Components.GUI.NativeControls
{
	/// <summary>
	/// List box with tooltip support, deselection by clicking an empty area and an optional
	/// context menu to copy entries to the clipboard.
	/// </summary>
	public class AdvancedListBox : ListBox, ITooltipClient
	{
		// ----------------------------------------------------------------------------
		// fields
		// ----------------------------------------------------------------------------
		#region fields

		protected const bool UnselectOnEmptyClickDefault = true;
		protected const bool PerformDefaultActionOnDoubleClickDefault = false;

		/// <summary>
		/// These are keys into the control's Events list, where the tooltip handlers are stored
		/// instead of in delegate fields.
		/// </summary>
		private static readonly object EVENT_TooltipMouseEnter = new object();
		private static readonly object EVENT_TooltipMouseLeave = new object();
		private static readonly object EVENT_TooltipHelpRequested = new object();

		private string tooltip;
		private bool performDefaultActionOnDoubleClick;
		private bool copyContextMenuEnabled;
		/// <summary>
		/// This is created together with the context menu and owns it, and it is disposed with the
		/// control.
		/// </summary>
		private IContainer components;
		private ContextMenuStrip contextMenu;
		private bool unselectOnEmptyClick = UnselectOnEmptyClickDefault;

		#endregion
		// ----------------------------------------------------------------------------
		// constructors
		// ----------------------------------------------------------------------------
		#region constructors

		/// <summary>Initializes a new instance of the <see cref="AdvancedListBox"/> class.</summary>
		public AdvancedListBox()
		{
		}

		/// <summary>Releases the resources used by the control.</summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion
		// ----------------------------------------------------------------------------
		// interface
		// ----------------------------------------------------------------------------
		#region interface

		/// <summary>Gets or sets the tooltip text.</summary>
		[DefaultValue((string)null)]
		public string Tooltip
		{
			get { return tooltip; }
			set { tooltip = value; }
		}

		/// <summary>Gets or sets a value indicating whether clicking an empty area clears the selection.</summary>
		[DefaultValue(true)]
		[Category("Behavior")]
		public bool UnselectOnEmptyClick
		{
			get { return unselectOnEmptyClick; }
			set { unselectOnEmptyClick = value; }
		}

		/// <summary>Gets or sets a value indicating whether a double click performs the form's accept button.</summary>
		[DefaultValue(false)]
		[Category("Behavior")]
		public bool PerformDefaultActionOnDoubleClick
		{
			get { return performDefaultActionOnDoubleClick; }
			set { performDefaultActionOnDoubleClick = value; }
		}

		/// <summary>Gets or sets a value indicating whether the copy context menu is enabled.</summary>
		[DefaultValue(false)]
		[Category("Behavior")]
		public bool CopyContextMenuEnabled
		{
			get { return copyContextMenuEnabled; }
			set
			{
				if (value != copyContextMenuEnabled)
				{
					copyContextMenuEnabled = value;
					if (copyContextMenuEnabled)
					{
						// The menu is built only once. Turning the option off only detaches the
						// menu, so re-enabling reuses it.
						if (contextMenu == null)
						{
							InitializeContextMenu();
						}
						this.ContextMenuStrip = contextMenu;
						return;
					}
					this.ContextMenuStrip = null;
				}
			}
		}

		#endregion
		// ----------------------------------------------------------------------------
		// virtual overrides
		// ----------------------------------------------------------------------------
		#region virtual overrides

		/// <summary>Gets the default margin (empty).</summary>
		protected override Padding DefaultMargin
		{
			get { return Padding.Empty; }
		}

		/// <summary>Performs the form's accept button on double click if enabled.</summary>
		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			if (performDefaultActionOnDoubleClick)
			{
				Form form = this.FindForm();
				if (form != null && form.AcceptButton != null)
				{
					form.AcceptButton.PerformClick();
				}
			}
		}

		/// <summary>Clears the selection when an empty area is clicked.</summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// IndexFromPoint returns -1 over empty space, so clicking below the items clears the
			// selection. The base handler runs first.
			if (unselectOnEmptyClick && this.SelectedIndex >= 0 && IndexFromPoint(e.Location) == -1)
			{
				this.SelectedIndex = -1;
			}
		}

		/// <summary>Raises the tooltip help request.</summary>
		protected override void OnHelpRequested(HelpEventArgs hevent)
		{
			// Subscribers are notified only when tooltip text is set. The base handler always runs
			// afterwards.
			if (TooltipRequired)
			{
				ObjectHelpEventHandler handler = this.Events[EVENT_TooltipHelpRequested] as ObjectHelpEventHandler;
				if (handler != null)
				{
					handler(this, ObjectEventArgs.Empty, hevent);
				}
			}
			base.OnHelpRequested(hevent);
		}

		/// <summary>Raises the tooltip mouse enter event.</summary>
		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			if (TooltipRequired)
			{
				// This is raised after the base handler and only when tooltip text is set.
				ObjectEventHandler handler = this.Events[EVENT_TooltipMouseEnter] as ObjectEventHandler;
				if (handler != null)
				{
					handler(this, ObjectEventArgs.Empty);
				}
			}
		}

		/// <summary>Raises the tooltip mouse leave event.</summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			if (TooltipRequired)
			{
				ObjectEventHandler handler = this.Events[EVENT_TooltipMouseLeave] as ObjectEventHandler;
				if (handler != null)
				{
					handler(this, ObjectEventArgs.Empty);
				}
			}
		}

		#endregion
		// ----------------------------------------------------------------------------
		// ITooltipClient - Implementation
		// ----------------------------------------------------------------------------
		#region ITooltipClient - Implementation

		private bool TooltipRequired
		{
			// Null and empty text both turn off the tooltip events and GetTooltip.
			get { return !string.IsNullOrEmpty(tooltip); }
		}

		/// <summary>Occurs when the mouse enters the control and a tooltip is set.</summary>
		public event ObjectEventHandler TooltipMouseEnter
		{
			add { this.Events.AddHandler(EVENT_TooltipMouseEnter, value); }
			remove { this.Events.RemoveHandler(EVENT_TooltipMouseEnter, value); }
		}

		/// <summary>Occurs when the mouse leaves the control and a tooltip is set.</summary>
		public event ObjectEventHandler TooltipMouseLeave
		{
			add { this.Events.AddHandler(EVENT_TooltipMouseLeave, value); }
			remove { this.Events.RemoveHandler(EVENT_TooltipMouseLeave, value); }
		}

		/// <summary>Occurs when help is requested and a tooltip is set.</summary>
		public event ObjectHelpEventHandler TooltipHelpRequested
		{
			add { this.Events.AddHandler(EVENT_TooltipHelpRequested, value); }
			remove { this.Events.RemoveHandler(EVENT_TooltipHelpRequested, value); }
		}

		/// <summary>Creates the tooltip template for the given event.</summary>
		public ITooltipTemplate GetTooltip(ObjectEventArgs destObject, TooltipEvent ttEvent)
		{
			// This returns null when no text is set, so callers must handle a missing template.
			if (TooltipRequired)
			{
				TooltipTemplate template = TooltipTemplate.CreateByEvent(ttEvent, this);
				template.Text = tooltip;
				return template;
			}
			return null;
		}

		#endregion
		// ----------------------------------------------------------------------------
		// context menu
		// ----------------------------------------------------------------------------
		#region context menu

		private void InitializeContextMenu()
		{
			if (components == null)
			{
				components = new Container();
			}
			// The menu is registered with components so it is disposed with the control.
			contextMenu = new ContextMenuStrip(components);
			contextMenu.Opening += new CancelEventHandler(ContextMenuStrip_Opening);
			contextMenu.Closed += new ToolStripDropDownClosedEventHandler(ContextMenuStrip_Closed);
			// Item order matters: index 0 is the single-item copy, which the Opening, Closed and
			// copy handlers address by position.
			contextMenu.Items.Add("Copy selected item to clipboard", (Image)null, new EventHandler(ContextMenuItemCopy_Click));
			contextMenu.Items.Add("Copy all to clipboard", (Image)null, new EventHandler(ContextMenuItemCopyAll_Click));
		}

		private void ContextMenuStrip_Opening(object sender, CancelEventArgs e)
		{
			// The item under the cursor is stored in the first item's Tag when the menu opens. The
			// copy then uses that item even if the selection changes later.
			int index = IndexFromPoint(this.PointToClient(Cursor.Position));
			contextMenu.Items[0].Enabled = index >= 0;
			contextMenu.Items[0].Tag = index;
			if (index >= 0)
			{
				// A list with no selection mode cannot mark the clicked item, so the mode is
				// switched to One while the menu is open. TopIndex is restored so the scroll
				// position survives the change.
				if (SelectionMode == SelectionMode.None)
				{
					int topIndex = TopIndex;
					SelectionMode = SelectionMode.One;
					this.SelectedIndex = index;
					TopIndex = topIndex;
					// Any non-null Tag marks that the mode was switched and must be reset when the
					// menu closes.
					contextMenu.Tag = 815;
					return;
				}
				this.SelectedIndex = index;
			}
		}

		private void ContextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
		{
			// The mode is set back to None only when Opening switched it, again keeping the scroll
			// position.
			if (contextMenu.Tag != null)
			{
				int topIndex = TopIndex;
				SelectionMode = SelectionMode.None;
				TopIndex = topIndex;
				contextMenu.Tag = null;
			}
		}

		private void ContextMenuItemCopy_Click(object sender, EventArgs e)
		{
			// Tag holds the index taken in Opening and is cleared after use. An index no longer in
			// range copies nothing.
			if (contextMenu.Items[0].Tag is int)
			{
				int index = (int)contextMenu.Items[0].Tag;
				if (index >= 0 && index < Items.Count)
				{
					Clipboard.SetDataObject(this.GetItemText(Items[index]));
				}
				contextMenu.Items[0].Tag = null;
			}
		}

		private void ContextMenuItemCopyAll_Click(object sender, EventArgs e)
		{
			StringBuilder text = new StringBuilder();
			foreach (object item in Items)
			{
				text.Append(this.GetItemText(item));
				text.Append(Environment.NewLine);
			}
			if (text.Length > 0)
			{
				// This drops the trailing line break, so entries are joined by line breaks. An
				// empty list puts an empty string on the clipboard.
				text.Length = text.Length - Environment.NewLine.Length;
			}
			Clipboard.SetDataObject(text.ToString());
		}

		#endregion
	}
}
