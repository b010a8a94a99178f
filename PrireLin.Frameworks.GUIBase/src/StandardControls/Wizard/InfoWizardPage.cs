/*
 * Provides a wizard page with a separator-based info area next to a content panel that fills the
 * remaining space; the panel is exposed to the designer through IEmbeddedPanelHost. While the
 * width is ambient, the info area follows the parent Wizard's DefaultInfoAreaWidth, both when the
 * page is parented and when that default changes. Setting InfoAreaWidth pins the width and makes
 * the designer serialize it, and ResetInfoAreaWidth returns it to following the Wizard.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PrireLin.Components.GUI;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.Design;
using PrireLin.Frameworks.GUIBase.Design;

namespace PrireLin.Frameworks.GUIBase.StandardControls.Wizard
{
  [ToolboxItem(false)]
  [Designer(typeof(WizardPageEmbeddedPanelDesigner))]
  public class InfoWizardPage : WizardPage, IEmbeddedPanelHost
  {
    #region Designe Area
    private Seperator seperatorInfoArea;
    private EmbeddedDesignerPanel panelContent;

    /// <summary>
    /// True while the width follows the Wizard default; only the InfoAreaWidth setter clears it,
    /// and only ResetInfoAreaWidth sets it again.
    /// </summary>
    private bool isInfoAreaWidthAmbient = true;
    private System.ComponentModel.IContainer components = null;

    private void InitializeComponent()
    {
      this.seperatorInfoArea = new Seperator();
      this.panelContent = new EmbeddedDesignerPanel();
      this.SuspendLayout();
      // 
      // seperatorInfoArea
      // 
      this.seperatorInfoArea.BackColor = Color.White;
      this.seperatorInfoArea.Location = new Point(0, 0);
      this.seperatorInfoArea.Name = "seperatorInfoArea";
      this.seperatorInfoArea.SeperatorAlign = AnchorStyles.Right;
      this.seperatorInfoArea.Size = new Size(107, 150);
      this.seperatorInfoArea.TabIndex = 0;
      // 
      // InfoWizardPage
      // 
      this.Controls.Add(this.panelContent);
      this.Controls.Add(this.seperatorInfoArea);
      this.Name = "InfoWizardPage";
      this.ResumeLayout(false);

    }

    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if(components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }
    #endregion

    public InfoWizardPage()
    {
      // This call is required by the Windows Form Designer.
      InitializeComponent();

      // Init control size
      this.seperatorInfoArea.Width = 144;

      // Set panel dock style
      this.panelContent.Dock = DockStyle.Fill;
    }
    #region Component Properties
    /// <summary>
    /// Content serialization makes the designer write out the panel's children rather than the
    /// panel reference.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public EmbeddedDesignerPanel PanelContent
    {
      get
      {
        return panelContent;
      }
    }

    [Category("Codia Appearance")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public int InfoAreaWidth
    {
      get
      {
        return this.seperatorInfoArea.Width;
      }
      // Any explicit assignment, even one equal to the Wizard default, pins the width.
      set
      {
        this.seperatorInfoArea.Width = value;
        this.isInfoAreaWidthAmbient = false;
      }

    }

    /// <summary>
    /// The designer uses this method and ResetInfoAreaWidth by naming convention to decide whether
    /// to write the property and to offer Reset.
    /// </summary>
    private bool ShouldSerializeInfoAreaWidth()
    {
      return !this.isInfoAreaWidthAmbient;
    }

    private void ResetInfoAreaWidth()
    {
      if(this.Parent is Wizard)
      {
        this.seperatorInfoArea.Width = ((Wizard)this.Parent).DefaultInfoAreaWidth;
      }
      else
      {
        this.seperatorInfoArea.Width = 144;
      }
      
      this.isInfoAreaWidthAmbient = true;
    }

    #endregion Component Properties
    /// <summary>
    /// The width is adopted only if it is still ambient, so a pinned width survives moving the page
    /// to another Wizard.
    /// </summary>
    protected override void OnParentChanged(EventArgs e)
    {
      base.OnParentChanged (e);

      if(this.Parent is Wizard)
      {
        ((Wizard)Parent).DefaultInfoAreaWidthChanged += Wizard_DefaultInfoAreaWidthChanged;

        if(this.isInfoAreaWidthAmbient)
        {
          this.seperatorInfoArea.Width = ((Wizard)this.Parent).DefaultInfoAreaWidth;
        }
      }
    }

    /// <summary>
    /// Follows the current parent Wizard's default; does nothing when the page is no longer a
    /// child of a Wizard.
    /// </summary>
    private void Wizard_DefaultInfoAreaWidthChanged(object sender, EventArgs e)
    {
      if(this.isInfoAreaWidthAmbient && this.Parent is Wizard)
      {
        this.seperatorInfoArea.Width = ((Wizard)this.Parent).DefaultInfoAreaWidth;
      }
    }

    #region IEmbeddedPanelHost Members

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public EmbeddedDesignerPanel EmbeddedPanel
    {
      // Returns the same panel as PanelContent, hidden from the property grid and from
      // serialization.
      get { return this.panelContent; }
    }
    #endregion
  }
}
