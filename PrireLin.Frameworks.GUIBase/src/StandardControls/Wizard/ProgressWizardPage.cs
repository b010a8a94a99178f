/*
 * Runs a command while this wizard page is shown and moves the wizard on when it finishes. The
 * constructor binds a CommandAdapter to a relative data path, "Start" by default, and disables
 * Next and Back. Initialize must supply the managers before the page is entered. Entering
 * registers the adapter with the control manager, and the first state change reporting the command
 * visible and enabled starts it with CommandArgs. Completion stores the result, unregisters the
 * adapter and calls PerformNext on a parent Wizard. Cancelling to another page, or leaving while
 * the command runs, drops the pending completion and records Deleted.
 */
using System;
using System.Text;
using System.ComponentModel;
using PrireLin.Components.GUI.NativeControls;
using System.Drawing.Design;
using PrireLin.Frameworks.GUIBase.Design;
using PrireLin.Components.GUI.NativeControls.Design;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.GUIBase.DataTypeAdapters;
using PrireLin.Frameworks.GUIBase.AggregationClasses;
using PrireLin.DataTypes;
using System.Windows.Forms;

namespace PrireLin.Frameworks.GUIBase.StandardControls.Wizard
{
  public class ProgressWizardPage : DefaultWizardPage, IManagedControlContainer, IManageableControl, IDataPathProvider
  {
    /// <summary>
    /// Both ShouldSerializeStartCommandDataPath and ResetStartCommandDataPath compare against this
    /// value.
    /// </summary>
    private const string DefaultStartCommandDataPath = "Start";

    public ProgressWizardPage()
    {
      InitializeComponent();

      managedDataControlImpl = new ManagedControlContainer(this);
      dataPathProviderImpl = new DataPathProvider(this);

      commandExecuter = new CommandAdapter(new DataPath(DefaultStartCommandDataPath), this);
      // Every state change reported by the adapter goes to OnCommandStateChanged, which is what
      // starts the command.
      commandExecuter.CommandStateChanged += new CommandStateChangedEventHandler(OnCommandStateChanged);

      // Both child controls take this page as their root path provider, so their relative paths
      // "Progress" and "Status" resolve under this page's DataPath.
      progressbarCommandProgress.RootPathProvider = this;
      progressbarCommandProgress.DataPathValid = true;
      labelCommandStep.RootPathProvider = this;
      labelCommandStep.DataPathValid = true;

      // With both buttons off, the page can only move on through PerformNext in CommandCompleted,
      // or through cancel.
      this.NextAction.Enabled = BooleanSetting.False;
      this.BackAction.Enabled = BooleanSetting.False;

      progressbarCommandProgress.ValueUpdated += new EventHandler(progressbarCommandProgress_ValueChanged);
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ECommandState CommandResult
    {
      get
      {
        return commandResult;
      }
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public String[] CommandResultArgs
    {
      get
      {
        return commandResultArgs;
      }
    }

    [Category("Brinolin Data")]
    public DataPath StartCommandDataPath 
    { 
      get
      {
        return commandExecuter.DataPath;
      }
      set
      {
        commandExecuter.DataPath = value;
      }
    }

    /// <summary>
    /// Designer pattern: the path is written to code only when it differs from "Start", and Reset
    /// restores "Start".
    /// </summary>
    private bool ShouldSerializeStartCommandDataPath()
    {
      return commandExecuter.DataPath.ToString() != DefaultStartCommandDataPath;
    }

    private void ResetStartCommandDataPath()
    {
      commandExecuter.DataPath = new DataPath(DefaultStartCommandDataPath);
    }

    private bool isProgressStatusCommandContainer = true;

    [Category("Brinolin Data"), DefaultValue(true)]
    public bool IsProgressStatusCommandContainer
    {
      get
      {
        return isProgressStatusCommandContainer;
      }
      set
      {
        // Setting the current value again does nothing. Setting a different value throws once
        // Initialize has stored a resource manager.
        if (value != isProgressStatusCommandContainer)
        {
          if (resourceManager != null)
          {
            throw new InvalidOperationException("This property may only be set as long as control is not intitialized by GUI framework yet.");
          }
          else
          {
            isProgressStatusCommandContainer = value;

            // False hides and deactivates the status label and unbinds the progress bar by giving
            // it an empty path. It also copies the bar's caption into labelProgressCaption. True
            // restores the "Progress" binding, leaves the label presets undefined and stops the
            // copying.
            if (!isProgressStatusCommandContainer)
            {
              labelCommandStep.ActivatedPreset = BooleanSetting.False;
              labelCommandStep.VisiblePreset = BooleanSetting.False;

              labelProgressCaption.Visible = true;
              progressbarCommandProgress.DataPath = DataPath.Empty;

              progressbarCommandProgress.CaptionChanged += new EventHandler(progressbarCommandProgress_CaptionChanged);
            }
            else
            {
              labelCommandStep.ActivatedPreset = BooleanSetting.Undefined;
              labelCommandStep.VisiblePreset = BooleanSetting.Undefined;

              labelProgressCaption.Visible = false;
              progressbarCommandProgress.DataPath = new DataPath("Progress");

              // A new delegate for the same method and target compares equal, so this removes the
              // handler added above.
              progressbarCommandProgress.CaptionChanged -= new EventHandler(progressbarCommandProgress_CaptionChanged);
            }
          }
        }
      }
    }

    /// <summary>
    /// Read on each progress update, so changing it takes effect at the next value change.
    /// </summary>
    private bool showEstimatedRemainingTime;

    [DefaultValue(false), Category("Brinolin Appearance")]
    public Boolean ShowEstimatedRemainingTime
    {
      get
      {
        return showEstimatedRemainingTime;
      }
      set
      {
        showEstimatedRemainingTime = value;
      }
    }

    /// <summary>
    /// Gets or sets a flag determining whether the value shall be ignored on a marquee progress bar (indeterminate progress state)
    /// </summary>
    [Category("Brinolin Appearance"), DefaultValue(false)]
    public bool IgnoreValueOnMarquee
    {
      get
      {
        return progressbarCommandProgress.IgnoreValueOnMarquee;
      }
      set
      {
        progressbarCommandProgress.IgnoreValueOnMarquee = value;
      }
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public String[] CommandArgs
    {
      get
      {
        return commandArgs;
      }
      set
      {
        commandArgs = value;
      }
    }

    public void Initialize(IControlManager controlManager, IInteractionManager interactionManager, IInformationManager informationManager, IResourceManager resourceManager)
    {
      // Any null manager fails the contract check before anything is stored.
      DbC.RequireParameterNotNull(this, controlManager, interactionManager, informationManager, resourceManager);
      // Storing the manager locks IsProgressStatusCommandContainer and supplies the remaining-time
      // text.
      this.resourceManager = resourceManager;

      managedDataControlImpl.Initialize(controlManager, interactionManager, informationManager, resourceManager);
    }

    public void Release(ReleaseReason reason)
    {
      managedDataControlImpl.Release(reason);
    }
    
    private ManagedControlContainer managedDataControlImpl;
    private DataPathProvider dataPathProviderImpl;
    private CommandAdapter commandExecuter;
    private String[] commandArgs;
    /// <summary>
    /// Keeps a burst of state changes from starting the command more than once per page visit.
    /// </summary>
    private Boolean commandRunning;
    private ECommandState commandResult;
    private String[] commandResultArgs;
    private IResourceManager resourceManager;

    #region IDataPathProvider Members

    [RefreshProperties(RefreshProperties.All)]
    [Category("Brinolin Data")]
    public DataPath DataPath
    {
      get
      {
        return dataPathProviderImpl.DataPath;
      }
      set
      {
        dataPathProviderImpl.DataPath = value;
      }
    }

    private void ResetDataPath()
    {
      DataPath = DataPath.Empty;
    }

    private bool ShouldSerializeDataPath()
    {
      // Only a non-empty path is written to designer code.
      return dataPathProviderImpl.DataPath.Length > 0;
    }

    [Category("Brinolin Data"), DefaultValue(false)]
    public Boolean DataPathValid
    {
      get
      {
        return dataPathProviderImpl.DataPathValid;
      }
      set
      {
        dataPathProviderImpl.DataPathValid = value;
      }
    }

    [Browsable(false)]
    public Boolean FullDataPathValid
    {
      get
      {
        return dataPathProviderImpl.FullDataPathValid;
      }
    }

    [Browsable(false)]
    public DataPath FullDataPath
    {
      get
      {
        return dataPathProviderImpl.FullDataPath;
      }
    }

    [DefaultValue(null), Category("Brinolin Data")]
    public IDataPathProvider RootPathProvider
    {
      get
      {
        return dataPathProviderImpl.RootPathProvider;
      }
      set
      {
        dataPathProviderImpl.RootPathProvider = value;
      }
    }
    
    [Category("Brinolin Events")]
    public event DataPathChangedEventHandler FullDataPathChanged
    {
      add
      {
        dataPathProviderImpl.FullDataPathChanged += value;
      }
      remove
      {
        dataPathProviderImpl.FullDataPathChanged -= value;
      }
    }

    #endregion

    protected override void OnPageEnter(PageSwitchEventArgs e)
    {
      base.OnPageEnter(e);

      // To make sure manager register commands automaticaly
      DbC.Require(this, managedDataControlImpl.Initialized, "The WizardPage has to be registered to GuiManager before use!");

      // Clearing the result on every entry lets a revisited page run its command again.
      commandRunning = false;
      commandResult = ECommandState.None;
      commandResultArgs = null;

      // Registering the adapter is what leads to the state changes handled in
      // OnCommandStateChanged.
      managedDataControlImpl.ControlManager.RegisterManageableControl(commandExecuter);
    }

    private void OnCommandStateChanged(object sender, CommandStateChangedEventArgs e)
    {
      // A state change that reports the command hidden or disabled, or arrives while it runs, is
      // ignored.
      if ((e.Visible) && (e.Enabled) && (!commandRunning))
      {
        commandExecuter.ExecuteCommand(CommandCompleted, commandArgs);

        commandRunning = true;
      }
    }

    /// <summary>
    /// Completion callback passed to ExecuteCommand. It stores the outcome so the wizard can read
    /// CommandResult and CommandResultArgs after moving on.
    /// </summary>
    private void CommandCompleted(ECommandState executionResult, String[] executionResultMessages)
    {
      DbC.Assert(this, commandRunning, "Invalid command state! How can a command get completed without being started before?", null);

      commandRunning = false;
      commandResult = executionResult;
      commandResultArgs = executionResultMessages;

      // Unregistering here means a later page entry registers the adapter afresh.
      managedDataControlImpl.ControlManager.UnregisterManageableControl(commandExecuter);

      // The wizard advances only when this page sits directly in a Wizard. Otherwise the result is
      // only stored.
      if ((Parent != null) && (Parent is Wizard))
      {
        (Parent as Wizard).PerformNext();
      }
    }

    protected override void OnCancel(ExtActionPageSwitchEventArgs e)
    {
      // Attaching to the event args makes Cancel_BeforeSwitch run just before the switch, after
      // any handler had the chance to cancel it.
      e.BeforeSwitch += new ExtActionPageSwitchEventHandler(Cancel_BeforeSwitch);
      base.OnCancel(e);
    }

    private void Cancel_BeforeSwitch(object sender, ExtActionPageSwitchEventArgs e)
    {
      // Acts only when the switch goes ahead and targets a real page index (zero or more). A
      // cancelled or index-less switch leaves the command running.
      if ((!e.Cancel) && (e.NewIndex >= 0))
      {        
        commandExecuter.ResetCommandCompleteHandler();

        commandRunning = false;
        commandResult = ECommandState.Deleted;

        managedDataControlImpl.ControlManager.UnregisterManageableControl(commandExecuter);
      }
    }

    protected override void OnPageLeave(PageSwitchEventArgs e)
    {
      // A command that already completed was unregistered in CommandCompleted, so only a running
      // one is cleaned up here.
      if (commandRunning)
      {
        commandExecuter.ResetCommandCompleteHandler();

        commandRunning = false;
        commandResult = ECommandState.Deleted;
        
        managedDataControlImpl.ControlManager.UnregisterManageableControl(commandExecuter);
      }
      
      base.OnPageLeave(e);
    }

    private void progressbarCommandProgress_ValueChanged(object sender, EventArgs e)
    {
      // TimeSpan.MinValue means the bar has no estimate, which clears the label.
      TimeSpan remainingTime = progressbarCommandProgress.EstimatedRemainingTime;

      if (showEstimatedRemainingTime && (remainingTime != TimeSpan.MinValue))
      {
        // The span is shown as a time of day in the current culture's long time pattern; for
        // example, 90 seconds becomes 00:01:30.
        advancedLabelRemainingTime.Text = resourceManager.GetString("GUIBase.Strings", "Wizard.ProgressPage.EstimatedTimeRemaining", "ad3c4fc0-acec-4f3a-a6d0-d072fc8a9b9b", "Estimated time remaining: {0}", "Argument: Remaining time until completion", new object[] { new DateTime(remainingTime.Ticks).ToLongTimeString() });
      }
      else
      {
        advancedLabelRemainingTime.Text = String.Empty;
      }
    }

    /// <summary>
    /// Subscribed only while IsProgressStatusCommandContainer is false, so the caption label then
    /// mirrors the bar's caption.
    /// </summary>
    private void progressbarCommandProgress_CaptionChanged(object sender, EventArgs e)
    {
      labelProgressCaption.Text = progressbarCommandProgress.Caption;
    }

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
    private ProgressBar progressbarCommandProgress;
    private AdvancedLabel advancedLabelRemainingTime;
    private AdvancedLabel labelProgressCaption;
    private UniversalLabel labelCommandStep;

    /// <summary>
    /// Adds the progress bar, the status label, the remaining-time label and the hidden caption
    /// label to the inherited content panel, all docked to the top. The bar starts bound to
    /// "Progress" and the status label to "Status".
    /// </summary>
    private void InitializeComponent()
    {
      this.progressbarCommandProgress = new ProgressBar();
      this.labelCommandStep = new UniversalLabel();
      this.advancedLabelRemainingTime = new AdvancedLabel();
      this.labelProgressCaption = new AdvancedLabel();
      this.panelContent.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.progressbarCommandProgress)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.labelCommandStep)).BeginInit();
      this.SuspendLayout();
      // 
      // panelContent
      // 
      this.panelContent.Controls.Add(this.advancedLabelRemainingTime);
      this.panelContent.Controls.Add(this.progressbarCommandProgress);
      this.panelContent.Controls.Add(this.labelCommandStep);
      this.panelContent.Controls.Add(this.labelProgressCaption);
      // 
      // progressbarCommandProgress
      // 
      this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.progressbarCommandProgress, true);
      this.progressbarCommandProgress.AutoSize = true;
      this.progressbarCommandProgress.DataPath = new DataPath("Progress");
      this.progressbarCommandProgress.Dock = System.Windows.Forms.DockStyle.Top;
      this.progressbarCommandProgress.LabelSettings.ShowColon = false;
      this.progressbarCommandProgress.LabelSettings.Visible = false;
      this.progressbarCommandProgress.Location = new System.Drawing.Point(0, 48);
      this.progressbarCommandProgress.Name = "progressbarCommandProgress";
      this.progressbarCommandProgress.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(16, 16, 16, 0);
      this.progressbarCommandProgress.ParameterStateVisibility = ControlVisibility.Hidden;
      this.progressbarCommandProgress.Size = new System.Drawing.Size(840, 36);
      this.progressbarCommandProgress.TabIndex = 2;
      // 
      // labelCommandStep
      // 
      this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.labelCommandStep, true);
      this.labelCommandStep.AutoSize = true;
      this.labelCommandStep.DataPath = new DataPath("Status");
      this.labelCommandStep.Dock = System.Windows.Forms.DockStyle.Top;
      this.labelCommandStep.LabelOptions.Size = new System.Drawing.Size(808, 13);
      this.labelCommandStep.LabelSettings.Visible = false;
      this.labelCommandStep.Location = new System.Drawing.Point(16, 35);
      this.labelCommandStep.Margin = new System.Windows.Forms.Padding(16, 16, 16, 0);
      this.labelCommandStep.Name = "labelCommandStep";
      this.labelCommandStep.ParameterStateVisibility = ControlVisibility.Hidden;
      this.labelCommandStep.Size = new System.Drawing.Size(808, 13);
      this.labelCommandStep.TabIndex = 1;
      // 
      // advancedLabelRemainingTime
      // 
      this.tooltipProxy.SetAdvancedTooltipClientDetected(this.advancedLabelRemainingTime, true);
      this.advancedLabelRemainingTime.AutoSize = true;
      this.advancedLabelRemainingTime.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Width;
      this.advancedLabelRemainingTime.Dock = System.Windows.Forms.DockStyle.Top;
      this.advancedLabelRemainingTime.Location = new System.Drawing.Point(0, 84);
      this.advancedLabelRemainingTime.Name = "advancedLabelRemainingTime";
      this.advancedLabelRemainingTime.Padding = new System.Windows.Forms.Padding(32, 16, 16, 3);
      this.advancedLabelRemainingTime.Size = new System.Drawing.Size(840, 19);
      this.advancedLabelRemainingTime.TabIndex = 3;
      // 
      // labelProgressCaption
      // 
      this.tooltipProxy.SetAdvancedTooltipClientDetected(this.labelProgressCaption, true);
      this.labelProgressCaption.AutoSize = true;
      this.labelProgressCaption.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Width;
      this.labelProgressCaption.Dock = System.Windows.Forms.DockStyle.Top;
      this.labelProgressCaption.Location = new System.Drawing.Point(16, 16);
      this.labelProgressCaption.Margin = new System.Windows.Forms.Padding(16, 16, 16, 0);
      this.labelProgressCaption.Name = "labelProgressCaption";
      this.labelProgressCaption.Size = new System.Drawing.Size(808, 3);
      this.labelProgressCaption.TabIndex = 4;
      this.labelProgressCaption.Visible = false;
      // 
      // ProgressWizardPage
      // 
      this.Name = "ProgressWizardPage";
      this.Size = new System.Drawing.Size(840, 408);
      this.panelContent.ResumeLayout(false);
      this.panelContent.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.progressbarCommandProgress)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.labelCommandStep)).EndInit();
      this.ResumeLayout(false);

    }
  }
}
