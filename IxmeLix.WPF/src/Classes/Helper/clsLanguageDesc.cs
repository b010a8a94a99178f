using IxmeLix.Language.Classes;
using IxmeLix.WPF.Controls;

namespace IxmeLix.WPF.Classes.Helper
{
	/// <summary>
	/// Links a WPF element to its translatable text. Name and default text are captured in the
	/// constructor through Initialize, before any subclass constructor body runs.
	/// (PWDCWPF.Classes.Language.clsLanguageDesc is the same class in the DC add-in.)
	/// </summary>
	public abstract class clsLanguageDesc
	{
		public readonly object Item;

		private string m_Name = "";

		private string m_DefaultText = "";

		public string Name
		{
			get
			{
				return m_Name;
			}
			protected set
			{
				m_Name = value;
			}
		}

		public string DefaultText
		{
			get
			{
				return m_DefaultText;
			}
			protected set
			{
				m_DefaultText = value;
			}
		}

		public clsLanguageDesc(object item)
		{
			Item = item;
			Initialize();
		}

		protected abstract void Initialize();

		public abstract void SetText(string name, IxmeLix.Language.Classes.Language language);
	}
	public class clsLanguageDescContentControl : clsLanguageDesc
	{
		public clsLanguageDescContentControl(System.Windows.Controls.ContentControl item)
			: base(item)
		{
		}

		protected override void Initialize()
		{
			// Content must be non-null at construction, or ToString throws.
			Name = ((System.Windows.Controls.ContentControl)base.Item).Name;
			DefaultText = ((System.Windows.Controls.ContentControl)base.Item).Content.ToString();
		}

		public override void SetText(string name, IxmeLix.Language.Classes.Language language)
		{
			((System.Windows.Controls.ContentControl)base.Item).Content = language.GetString(name, base.Name, base.DefaultText);
		}
	}
	public class clsLanguageDescTextBlock : clsLanguageDesc
	{
		public clsLanguageDescTextBlock(System.Windows.Controls.TextBlock item)
			: base(item)
		{
		}

		protected override void Initialize()
		{
			Name = ((System.Windows.Controls.TextBlock)base.Item).Name;
			DefaultText = ((System.Windows.Controls.TextBlock)base.Item).Text;
		}

		public override void SetText(string name, IxmeLix.Language.Classes.Language language)
		{
			((System.Windows.Controls.TextBlock)base.Item).Text = language.GetString(name, base.Name, base.DefaultText);
		}
	}
	public class clsLanguageDescDataGrid : clsLanguageDesc
	{
		/// <summary>
		/// Initialize runs from the base constructor; C# runs field initializers before the base
		/// constructor call, so this list already exists then.
		/// </summary>
		private System.Collections.Generic.List<string> m_DefaultText = new System.Collections.Generic.List<string>();

		public clsLanguageDescDataGrid(System.Windows.Controls.DataGrid item)
			: base(item)
		{
		}

		protected override void Initialize()
		{
			Name = ((System.Windows.Controls.DataGrid)base.Item).Name;
			foreach (System.Windows.Controls.DataGridColumn column in ((System.Windows.Controls.DataGrid)base.Item).Columns)
			{
				m_DefaultText.Add(column.Header.ToString());
			}
		}

		/// <summary>
		/// Each column is looked up with its index added to the grid name: "grid0", "grid1" and so
		/// on. The columns must match those seen at construction.
		/// </summary>
		public override void SetText(string name, IxmeLix.Language.Classes.Language language)
		{
			int columnIndex = 0;
			foreach (System.Windows.Controls.DataGridColumn column in ((System.Windows.Controls.DataGrid)base.Item).Columns)
			{
				column.Header = language.GetString(name, $"{base.Name}{columnIndex}", m_DefaultText[columnIndex]);
				columnIndex++;
			}
		}
	}
	/// <summary>
	/// The window's title; it is read under the section name itself as key, as the controls read
	/// their captions.
	/// </summary>
	public class clsLanguageDescWindow : clsLanguageDesc
	{
		public clsLanguageDescWindow(System.Windows.Window item)
			: base(item)
		{
		}

		protected override void Initialize()
		{
			Name = ((System.Windows.Window)base.Item).Name;
			DefaultText = ((System.Windows.Window)base.Item).Title ?? "";
		}

		public override void SetText(string name, IxmeLix.Language.Classes.Language language)
		{
			((System.Windows.Window)base.Item).Title = language.GetString(name, name, base.DefaultText);
		}
	}
	/// <summary>
	/// A nested base control translates itself, in its own section.
	/// </summary>
	public class clsLanguageDescCtrlBaseWpf : clsLanguageDesc
	{
		public clsLanguageDescCtrlBaseWpf(ctrlBaseWpf item)
			: base(item)
		{
		}

		protected override void Initialize()
		{
			Name = ((ctrlBaseWpf)base.Item).Name;
		}

		public override void SetText(string name, IxmeLix.Language.Classes.Language language)
		{
			((ctrlBaseWpf)base.Item).SetLanguage(language);
		}
	}
	/// <summary>
	/// The search box's texts are read in the section of the window or control that holds it,
	/// under the search control's name followed by the text's name.
	/// </summary>
	public class clsLanguageDescCtrlSearch : clsLanguageDesc
	{
		public clsLanguageDescCtrlSearch(ctrlSearch item)
			: base(item)
		{
		}

		protected override void Initialize()
		{
			Name = ((ctrlSearch)base.Item).Name;
		}

		public override void SetText(string name, IxmeLix.Language.Classes.Language language)
		{
			((ctrlSearch)base.Item).SetLanguage(name, base.Name, language);
		}
	}
}
