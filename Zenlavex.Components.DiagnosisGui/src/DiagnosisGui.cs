/*
 * Builds a diagnosis view on top of the online GUI: it sets every parameter control already
 * present to read-only, replaces the related-functions list with a new "Online GUI" task item
 * followed by the existing taskItemFwdl entry, and reduces the actions to a single OK button.
 */
using System.Collections.Generic;
using NativeControls = PrireLin.Components.GUI.NativeControls;
using GUIBase = PrireLin.Frameworks.GUIBase;
using GUIBaseModule = PrireLin.Frameworks.GUIBaseModule;

namespace Zenlavex.Components.DiagnosisGui
{
  public class DiagnosisGui : Zenlavex.Components.OnlineGui.OnlineGui
  {
    public DiagnosisGui()
    {
      // Runs before taskItemOnlineGui is created, so only controls built by the base constructor
      // are walked.
      SetReadonly(this);

      taskItemOnlineGui = new PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem();
      // Borrows taskItemFwdl's image, so that item must already exist from the base constructor.
      taskItemOnlineGui.Image = taskItemFwdl.Image;
      taskItemOnlineGui.Location = new global::System.Drawing.Point(13, 53);
      taskItemOnlineGui.Name = "taskItemDiagnosis";
      taskItemOnlineGui.Size = new global::System.Drawing.Size(118, 16);
      taskItemOnlineGui.TabIndex = 1;
      taskItemOnlineGui.Text = "Online GUI";
      taskItemOnlineGui.Click += new System.EventHandler(taskItem_Click);

      relatedFunctionsExpando.SuspendLayout();
      // Clearing first leaves exactly two items, Online GUI then taskItemFwdl.
      relatedFunctionsExpando.Items.Clear();
      relatedFunctionsExpando.Items.AddRange(new System.Windows.Forms.Control[] { taskItemOnlineGui, taskItemFwdl });
      relatedFunctionsExpando.ResumeLayout(false);

      dtmFunctionController.AddFunctionControl(taskItemOnlineGui, "OnlineGui");

      this.actionArea.DefaultButton = GUIBase.SessionAction.Ok;
      // Default and cancel both resolve to OK, matching the OK-only button set.
      this.actionArea.CancelButton = GUIBase.SessionAction.Ok;
      this.actionArea.ButtonSet = GUIBase.StandardControls.ButtonSet.OkOnly;

      GUIBaseModule.GuiBaseControlPort.ForceRealReference();     
    }

    /// <summary>
    /// Depth-first walk of the whole control tree, setting ReadOnlyPreset on each IParameterControl
    /// found.
    /// </summary>
    private void SetReadonly(System.Windows.Forms.Control control)
    {
      foreach (System.Windows.Forms.Control control1 in control.Controls)
      {
        if (control1 is GUIBase.IParameterControl)
        {
          (control1 as GUIBase.IParameterControl).ReadOnlyPreset = NativeControls.BooleanSetting.True;
        }
        // Recurses even into parameter controls, so nested parameter controls are reached too.
        SetReadonly(control1);
      }
    }
  }
}
