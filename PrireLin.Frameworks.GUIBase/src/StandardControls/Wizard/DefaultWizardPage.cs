/*
 * Lays out a wizard page with a white header band docked at the top and a content panel filling
 * the rest. The header holds a bold step title above a one-line step description. StepTitle and
 * StepDescription read and write those two labels directly. The same content panel is exposed as
 * PanelContent for serialization and as EmbeddedPanel for the embedded-panel designer. Derived
 * pages place their own controls in the protected panelContent.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using PrireLin.Frameworks.GUIBase.Design;
using PrireLin.Components.GUI.NativeControls.Design;
using PrireLin.Components.GUI.NativeControls;

namespace PrireLin.Frameworks.GUIBase.StandardControls.Wizard
{
  [ToolboxItem(false), Designer(typeof(WizardPageEmbeddedPanelDesigner))]
  public class DefaultWizardPage : WizardPage, IEmbeddedPanelHost
  {
    public DefaultWizardPage()
    {
      InitializeComponent();
      // panelContent is added to Controls before the header, so WinForms docks the header first
      // and Fill then takes only the space left below it.
      panelContent.Dock = DockStyle.Fill;
    }

    /// <summary>
    /// Content serialization lets the designer save the child controls placed inside the panel as
    /// part of the page.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)] 
    public EmbeddedDesignerPanel PanelContent
    {
      get
      {
        return panelContent;
      }
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    internal Control Header
    {
      get
      {
        return seperatorWizardHeader;
      }
    }

    #region Table of page

    [Category("Brinolin Appearance"), DefaultValue(""), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public string StepTitle
    {
      get
      {
        return labelStepTitle.Text;
      }
      set
      {
        labelStepTitle.Text = value;
      }
    }

    [Category("Brinolin Appearance"), DefaultValue(""), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public string StepDescription
    {
      get
      {
        return labelStepDescription.Text;
      }
      set
      {
        labelStepDescription.Text = value;
      }
    }

    #endregion

    #region DefaultWizardPage members

    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);

      // The title is rebuilt from the page font on every change so it follows it while staying
      // bold; for example, an Italic page font gives an Italic|Bold title.
      labelStepTitle.Font = new Font(Font, Font.Style | FontStyle.Bold);
    }

    #endregion

    #region IEmbeddedPanelHost Members

    /// <summary>
    /// Returns the same panel as PanelContent, but is hidden from the property grid, serialization
    /// and IntelliSense.
    /// </summary>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)] 
    public EmbeddedDesignerPanel EmbeddedPanel
    {
      get
      {
        return panelContent;
      }
    }

    #endregion

    #region Disposing

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #endregion

    private IContainer components = null;
    private Seperator seperatorWizardHeader;
    private AdvancedLabel labelStepTitle;
    private AdvancedLabel labelStepDescription;
    /// <summary>
    /// Protected so derived pages can add their controls into the content area.
    /// </summary>
    protected EmbeddedDesignerPanel panelContent;

    private void InitializeComponent()
    {
      this.seperatorWizardHeader = new Seperator();
      this.labelStepDescription = new AdvancedLabel();
      this.labelStepTitle = new AdvancedLabel();
      this.panelContent = new EmbeddedDesignerPanel();
      this.seperatorWizardHeader.SuspendLayout();
      this.SuspendLayout();
      // 
      // seperatorWizardHeader
      // 
      this.seperatorWizardHeader.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Width;
      this.seperatorWizardHeader.BackColor = System.Drawing.Color.White;
      this.seperatorWizardHeader.Controls.Add(this.labelStepDescription);
      this.seperatorWizardHeader.Controls.Add(this.labelStepTitle);
      this.seperatorWizardHeader.Dock = System.Windows.Forms.DockStyle.Top;
      this.seperatorWizardHeader.Location = new System.Drawing.Point(0, 0);
      this.seperatorWizardHeader.Name = "seperatorWizardHeader";
      this.seperatorWizardHeader.Padding = new System.Windows.Forms.Padding(8);
      this.seperatorWizardHeader.SeperatorAlign = System.Windows.Forms.AnchorStyles.Bottom;
      this.seperatorWizardHeader.Size = new System.Drawing.Size(150, 56);
      this.seperatorWizardHeader.TabIndex = 0;
      // 
      // labelStepDescription
      // 
      this.tooltipProxy.SetAdvancedTooltipClientDetected(this.labelStepDescription, true);
      this.labelStepDescription.AutoSize = true;
      this.labelStepDescription.Dock = System.Windows.Forms.DockStyle.Top;
      this.labelStepDescription.Ellipsis = PrireLin.Components.GUI.NativeControls.AdvancedLabelEllipsis.End;
      this.labelStepDescription.ForceSingleLine = true;
      this.labelStepDescription.KeepOneLineOnAutoSize = true;
      this.labelStepDescription.Location = new System.Drawing.Point(8, 32);
      this.labelStepDescription.Name = "labelStepDescription";
      this.labelStepDescription.Size = new System.Drawing.Size(134, 16);
      this.labelStepDescription.TabIndex = 1;
      // 
      // labelStepTitle
      // 
      this.tooltipProxy.SetAdvancedTooltipClientDetected(this.labelStepTitle, true);
      this.labelStepTitle.AutoSize = true;
      this.labelStepTitle.Dock = System.Windows.Forms.DockStyle.Top;
      this.labelStepTitle.Ellipsis = PrireLin.Components.GUI.NativeControls.AdvancedLabelEllipsis.End;
      this.labelStepTitle.ForceSingleLine = true;
      this.labelStepTitle.KeepOneLineOnAutoSize = true;
      this.labelStepTitle.Location = new System.Drawing.Point(8, 8);
      this.labelStepTitle.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
      this.labelStepTitle.Name = "labelStepTitle";
      this.labelStepTitle.Size = new System.Drawing.Size(134, 16);
      this.labelStepTitle.TabIndex = 0;
      // 
      // DefaultWizardPage
      // 
      this.Controls.Add(this.panelContent);
      this.Controls.Add(this.seperatorWizardHeader);
      this.Name = "DefaultWizardPage";
      this.seperatorWizardHeader.ResumeLayout(false);
      this.seperatorWizardHeader.PerformLayout();
      this.ResumeLayout(false);

    }
  }
}
