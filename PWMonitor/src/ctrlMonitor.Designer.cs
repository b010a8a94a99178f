using System;
using System.Runtime.CompilerServices;

namespace PWMonitor
{
partial class ctrlMonitor : global::IxmeLix5.ctrlPWBase
{

	//UserControl overrides dispose to clean up the component list.
	protected override void Dispose(bool disposing)
	{
		if (disposing && components is not null)
		{
			components.Dispose();
		}
		m_Language = null;
		m_AddLogDelegate = null;
		m_ClearLogsDelegate = null;
		base.Dispose(disposing);
	}

	//Required by the Windows Form Designer
	private System.ComponentModel.IContainer components;
	internal virtual System.Windows.Forms.ToolTip ToolTip
	{
		get
		{
			return _ToolTip;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_ToolTip = value;
		}
	}
	private System.Windows.Forms.ToolTip _ToolTip;
	internal virtual global::IxmeLix5.ButtonLibrary.CommandButton btClear
	{
		get
		{
			return _btClear;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler value_Click = btClear_Click;
			if (_btClear is not null)
			{
				_btClear.Click -= value_Click;
			}

			_btClear = value;
			if (_btClear is not null)
			{
				_btClear.Click += value_Click;
			}
		}
	}
	private global::IxmeLix5.ButtonLibrary.CommandButton _btClear;
	internal virtual global::IxmeLix5.ButtonLibrary.CommandButton btSave
	{
		get
		{
			return _btSave;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler value_Click = btSave_Click;
			if (_btSave is not null)
			{
				_btSave.Click -= value_Click;
			}

			_btSave = value;
			if (_btSave is not null)
			{
				_btSave.Click += value_Click;
			}
		}
	}
	private global::IxmeLix5.ButtonLibrary.CommandButton _btSave;
	internal virtual global::IxmeLix5.ButtonLibrary.CommandButton btSettings
	{
		get
		{
			return _btSettings;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler value_Click = btSettings_Click;
			if (_btSettings is not null)
			{
				_btSettings.Click -= value_Click;
			}

			_btSettings = value;
			if (_btSettings is not null)
			{
				_btSettings.Click += value_Click;
			}
		}
	}
	private global::IxmeLix5.ButtonLibrary.CommandButton _btSettings;
	internal virtual System.Windows.Forms.SaveFileDialog comdlgSave
	{
		get
		{
			return _comdlgSave;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_comdlgSave = value;
		}
	}
	private System.Windows.Forms.SaveFileDialog _comdlgSave;
	internal virtual System.Windows.Forms.OpenFileDialog comdlgOpen
	{
		get
		{
			return _comdlgOpen;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_comdlgOpen = value;
		}
	}
	private System.Windows.Forms.OpenFileDialog _comdlgOpen;
	internal virtual System.Windows.Forms.Timer timUpdate
	{
		get
		{
			return _timUpdate;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_timUpdate = value;
		}
	}
	private System.Windows.Forms.Timer _timUpdate;
	internal virtual global::IxmeLix5.ButtonLibrary.CommandButton btOpen
	{
		get
		{
			return _btOpen;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler value_Click = btOpen_Click;
			if (_btOpen is not null)
			{
				_btOpen.Click -= value_Click;
			}

			_btOpen = value;
			if (_btOpen is not null)
			{
				_btOpen.Click += value_Click;
			}
		}
	}
	private global::IxmeLix5.ButtonLibrary.CommandButton _btOpen;
	internal virtual System.Windows.Forms.ContextMenu cmnComm
	{
		get
		{
			return _cmnComm;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_cmnComm = value;
		}
	}
	private System.Windows.Forms.ContextMenu _cmnComm;
	internal virtual System.Windows.Forms.MenuItem mnColumnSource
	{
		get
		{
			return _mnColumnSource;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler value_Click = mnColumn_Click;
			if (_mnColumnSource is not null)
			{
				_mnColumnSource.Click -= value_Click;
			}

			_mnColumnSource = value;
			if (_mnColumnSource is not null)
			{
				_mnColumnSource.Click += value_Click;
			}
		}
	}
	private System.Windows.Forms.MenuItem _mnColumnSource;
	internal virtual System.Windows.Forms.MenuItem mnColumnDestination
	{
		get
		{
			return _mnColumnDestination;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler value_Click = mnColumn_Click;
			if (_mnColumnDestination is not null)
			{
				_mnColumnDestination.Click -= value_Click;
			}

			_mnColumnDestination = value;
			if (_mnColumnDestination is not null)
			{
				_mnColumnDestination.Click += value_Click;
			}
		}
	}
	private System.Windows.Forms.MenuItem _mnColumnDestination;
	internal virtual System.Windows.Forms.MenuItem mnColumnTimeStamp
	{
		get
		{
			return _mnColumnTimeStamp;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler value_Click = mnColumn_Click;
			if (_mnColumnTimeStamp is not null)
			{
				_mnColumnTimeStamp.Click -= value_Click;
			}

			_mnColumnTimeStamp = value;
			if (_mnColumnTimeStamp is not null)
			{
				_mnColumnTimeStamp.Click += value_Click;
			}
		}
	}
	private System.Windows.Forms.MenuItem _mnColumnTimeStamp;
	internal virtual System.Windows.Forms.MenuItem mnColumnMsgClass
	{
		get
		{
			return _mnColumnMsgClass;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler value_Click = mnColumn_Click;
			if (_mnColumnMsgClass is not null)
			{
				_mnColumnMsgClass.Click -= value_Click;
			}

			_mnColumnMsgClass = value;
			if (_mnColumnMsgClass is not null)
			{
				_mnColumnMsgClass.Click += value_Click;
			}
		}
	}
	private System.Windows.Forms.MenuItem _mnColumnMsgClass;
	internal virtual System.Windows.Forms.MenuItem mnColumnMsgText
	{
		get
		{
			return _mnColumnMsgText;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler value_Click = mnColumn_Click;
			if (_mnColumnMsgText is not null)
			{
				_mnColumnMsgText.Click -= value_Click;
			}

			_mnColumnMsgText = value;
			if (_mnColumnMsgText is not null)
			{
				_mnColumnMsgText.Click += value_Click;
			}
		}
	}
	private System.Windows.Forms.MenuItem _mnColumnMsgText;
	internal virtual global::IxmeLix5.ButtonLibrary.ButtonBar ButtonBar
	{
		get
		{
			return _ButtonBar;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_ButtonBar = value;
		}
	}
	private global::IxmeLix5.ButtonLibrary.ButtonBar _ButtonBar;
	internal virtual System.Windows.Forms.Panel panelMode
	{
		get
		{
			return _panelMode;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_panelMode = value;
		}
	}
	private System.Windows.Forms.Panel _panelMode;
	internal virtual System.Windows.Forms.RadioButton rdModeShow
	{
		get
		{
			return _rdModeShow;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler value_CheckedChanged = rdModeShow_CheckedChanged;
			if (_rdModeShow is not null)
			{
				_rdModeShow.CheckedChanged -= value_CheckedChanged;
			}

			_rdModeShow = value;
			if (_rdModeShow is not null)
			{
				_rdModeShow.CheckedChanged += value_CheckedChanged;
			}
		}
	}
	private System.Windows.Forms.RadioButton _rdModeShow;
	internal virtual global::IxmeLix.GridControl.Controls.Grid.DataGridControl gridData
	{
		get
		{
			return _gridData;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_gridData = value;
		}
	}
	private global::IxmeLix.GridControl.Controls.Grid.DataGridControl _gridData;
	internal virtual System.Windows.Forms.RadioButton rdModeSave
	{
		get
		{
			return _rdModeSave;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler value_CheckedChanged = rdModeSave_CheckedChanged;
			if (_rdModeSave is not null)
			{
				_rdModeSave.CheckedChanged -= value_CheckedChanged;
			}

			_rdModeSave = value;
			if (_rdModeSave is not null)
			{
				_rdModeSave.CheckedChanged += value_CheckedChanged;
			}
		}
	}
	private System.Windows.Forms.RadioButton _rdModeSave;
	//NOTE: The following procedure is required by the Windows Form Designer
	//It can be modified using the Windows Form Designer.
	//Do not modify it using the code editor.
	[System.Diagnostics.DebuggerStepThrough()]
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
		this.cmnComm = new System.Windows.Forms.ContextMenu();
		this.mnColumnSource = new System.Windows.Forms.MenuItem();
		this.mnColumnDestination = new System.Windows.Forms.MenuItem();
		this.mnColumnTimeStamp = new System.Windows.Forms.MenuItem();
		this.mnColumnMsgClass = new System.Windows.Forms.MenuItem();
		this.mnColumnMsgText = new System.Windows.Forms.MenuItem();
		this.btClear = new global::IxmeLix5.ButtonLibrary.CommandButton();
		this.btSave = new global::IxmeLix5.ButtonLibrary.CommandButton();
		this.btOpen = new global::IxmeLix5.ButtonLibrary.CommandButton();
		this.btSettings = new global::IxmeLix5.ButtonLibrary.CommandButton();
		this.comdlgSave = new System.Windows.Forms.SaveFileDialog();
		this.comdlgOpen = new System.Windows.Forms.OpenFileDialog();
		this.timUpdate = new System.Windows.Forms.Timer(this.components);
		this.ButtonBar = new global::IxmeLix5.ButtonLibrary.ButtonBar();
		this.panelMode = new System.Windows.Forms.Panel();
		this.rdModeSave = new System.Windows.Forms.RadioButton();
		this.rdModeShow = new System.Windows.Forms.RadioButton();
		this.gridData = new global::IxmeLix.GridControl.Controls.Grid.DataGridControl();
		this.ButtonBar.SuspendLayout();
		this.panelMode.SuspendLayout();
		this.SuspendLayout();
		//
		//cmnComm
		//
		this.cmnComm.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
	this.mnColumnSource,
	this.mnColumnDestination,
	this.mnColumnTimeStamp,
	this.mnColumnMsgClass,
	this.mnColumnMsgText
});
		//
		//mnColumnSource
		//
		this.mnColumnSource.Checked = true;
		this.mnColumnSource.Index = 0;
		this.mnColumnSource.Text = "Quelle";
		//
		//mnColumnDestination
		//
		this.mnColumnDestination.Checked = true;
		this.mnColumnDestination.Index = 1;
		this.mnColumnDestination.Text = "Ziel";
		//
		//mnColumnTimeStamp
		//
		this.mnColumnTimeStamp.Checked = true;
		this.mnColumnTimeStamp.Index = 2;
		this.mnColumnTimeStamp.Text = "Zeitstempel";
		//
		//mnColumnMsgClass
		//
		this.mnColumnMsgClass.Checked = true;
		this.mnColumnMsgClass.Index = 3;
		this.mnColumnMsgClass.Text = "Klasse";
		//
		//mnColumnMsgText
		//
		this.mnColumnMsgText.Checked = true;
		this.mnColumnMsgText.Index = 4;
		this.mnColumnMsgText.Text = "Meldungs-Text";
		//
		//btClear
		//
		this.btClear.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
		this.btClear.BackColor = System.Drawing.SystemColors.Control;
		this.btClear.Cursor = System.Windows.Forms.Cursors.Default;
		this.btClear.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.btClear.ForeColor = System.Drawing.SystemColors.ControlText;
		this.btClear.Location = new System.Drawing.Point(706, 3);
		this.btClear.Name = "btClear";
		this.btClear.RightToLeft = System.Windows.Forms.RightToLeft.No;
		this.btClear.Size = new System.Drawing.Size(94, 22);
		this.btClear.TabIndex = 7;
		this.btClear.Text = "&Löschen";
		this.btClear.UseVisualStyleBackColor = false;
		//
		//btSave
		//
		this.btSave.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
		this.btSave.BackColor = System.Drawing.SystemColors.Control;
		this.btSave.Cursor = System.Windows.Forms.Cursors.Default;
		this.btSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.btSave.ForeColor = System.Drawing.SystemColors.ControlText;
		this.btSave.Location = new System.Drawing.Point(606, 3);
		this.btSave.Name = "btSave";
		this.btSave.RightToLeft = System.Windows.Forms.RightToLeft.No;
		this.btSave.Size = new System.Drawing.Size(94, 22);
		this.btSave.TabIndex = 6;
		this.btSave.Text = "&Speichern";
		this.btSave.UseVisualStyleBackColor = false;
		//
		//btOpen
		//
		this.btOpen.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
		this.btOpen.BackColor = System.Drawing.SystemColors.Control;
		this.btOpen.Cursor = System.Windows.Forms.Cursors.Default;
		this.btOpen.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.btOpen.ForeColor = System.Drawing.SystemColors.ControlText;
		this.btOpen.Location = new System.Drawing.Point(506, 3);
		this.btOpen.Name = "btOpen";
		this.btOpen.RightToLeft = System.Windows.Forms.RightToLeft.No;
		this.btOpen.Size = new System.Drawing.Size(94, 22);
		this.btOpen.TabIndex = 5;
		this.btOpen.Text = "&Öffnen";
		this.btOpen.UseVisualStyleBackColor = false;
		//
		//btSettings
		//
		this.btSettings.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
		this.btSettings.BackColor = System.Drawing.SystemColors.Control;
		this.btSettings.Cursor = System.Windows.Forms.Cursors.Default;
		this.btSettings.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.btSettings.ForeColor = System.Drawing.SystemColors.ControlText;
		this.btSettings.Location = new System.Drawing.Point(391, 3);
		this.btSettings.Name = "btSettings";
		this.btSettings.RightToLeft = System.Windows.Forms.RightToLeft.No;
		this.btSettings.Size = new System.Drawing.Size(109, 22);
		this.btSettings.TabIndex = 4;
		this.btSettings.Text = "&Einstellung...";
		this.btSettings.UseVisualStyleBackColor = false;
		//
		//comdlgSave
		//
		this.comdlgSave.DefaultExt = "LOG";
		this.comdlgSave.Filter = "Log Files (*.LOG)|*.LOG";
		//
		//comdlgOpen
		//
		this.comdlgOpen.DefaultExt = "LOG";
		this.comdlgOpen.Filter = "Log Files (*.LOG)|*.LOG";
		//
		//timUpdate
		//
		this.timUpdate.Enabled = true;
		this.timUpdate.Interval = 1;
		//
		//ButtonBar
		//
		this.ButtonBar.Controls.Add(this.btClear);
		this.ButtonBar.Controls.Add(this.btSave);
		this.ButtonBar.Controls.Add(this.btOpen);
		this.ButtonBar.Controls.Add(this.btSettings);
		this.ButtonBar.Controls.Add(this.panelMode);
		this.ButtonBar.Dock = System.Windows.Forms.DockStyle.Bottom;
		this.ButtonBar.Location = new System.Drawing.Point(0, 296);
		this.ButtonBar.Name = "ButtonBar";
		this.ButtonBar.Size = new System.Drawing.Size(847, 56);
		this.ButtonBar.TabIndex = 13;
		this.ButtonBar.UseMaxLeftOffset = false;
		//
		//panelMode
		//
		this.panelMode.Controls.Add(this.rdModeSave);
		this.panelMode.Controls.Add(this.rdModeShow);
		this.panelMode.Location = new System.Drawing.Point(0, 0);
		this.panelMode.Name = "panelMode";
		this.panelMode.Size = new System.Drawing.Size(385, 51);
		this.panelMode.TabIndex = 3;
		//
		//rdModeSave
		//
		this.rdModeSave.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
		this.rdModeSave.Location = new System.Drawing.Point(8, 28);
		this.rdModeSave.Name = "rdModeSave";
		this.rdModeSave.Size = new System.Drawing.Size(374, 19);
		this.rdModeSave.TabIndex = 2;
		this.rdModeSave.TabStop = true;
		this.rdModeSave.Text = "Aufzeichungsmodus (Meldungen speichern und  anzeigen)";
		this.rdModeSave.UseVisualStyleBackColor = true;
		//
		//rdModeShow
		//
		this.rdModeShow.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
		this.rdModeShow.Location = new System.Drawing.Point(8, 3);
		this.rdModeShow.Name = "rdModeShow";
		this.rdModeShow.Size = new System.Drawing.Size(374, 19);
		this.rdModeShow.TabIndex = 1;
		this.rdModeShow.TabStop = true;
		this.rdModeShow.Text = "Anzeigemodus (Meldungen nur anzeigen)";
		this.rdModeShow.UseVisualStyleBackColor = true;
		//
		//gridData
		//
		this.gridData.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
		this.gridData.DataSource = null;
		this.gridData.FindPanelVisible = false;
		this.gridData.HeaderRowHeight = 20;
		this.gridData.HeaderVisible = true;
		this.gridData.Location = new System.Drawing.Point(0, 0);
		this.gridData.Name = "gridData";
		this.gridData.ReadOnly = false;
		this.gridData.RowHeight = 20;
		this.gridData.Size = new System.Drawing.Size(844, 287);
		this.gridData.TabIndex = 14;
		//
		//ctrlMonitor
		//
		this.Controls.Add(this.gridData);
		this.Controls.Add(this.ButtonBar);
		((System.Windows.Forms.Control)this).Name = "ctrlMonitor";
		this.Size = new System.Drawing.Size(847, 352);
		this.ButtonBar.ResumeLayout(false);
		this.panelMode.ResumeLayout(false);
		this.ResumeLayout(false);
	}
}
}
