/*
 * Hosts a row of session buttons whose kinds follow the ButtonSet value, and rebuilds them
 * whenever the set, size or spacing changes. UpdateButtonSet disposes the old buttons, creates new
 * ones through AddButton and then drops default and cancel choices that no longer fit the set.
 * Initialize stores the control and information managers and rebuilds the buttons; while a control
 * manager is held, each button is registered with it, and Release drops that manager.
 * NotifyDefault and PerformAction pass the default state, Enter and Cancel on to the chosen
 * default and cancel buttons.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using PrireLin.Components.GUI.NativeControls;
using System.Windows.Forms;
using System;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.GUIBase.StandardControls
{
  [ToolboxItem(true)]
  [ToolboxBitmap(typeof(Button))]
  public class ActionArea : Seperator, IManagedControlContainer, IManageableControl, IDialogActionExecuter
  {
    public ActionArea()
    {
      AutoSize = true;
    }

    #region Properties

    /// <summary>
    /// Last value passed to NotifyDefault; the default button only shows itself as default while
    /// this is true.
    /// </summary>
    private bool isDefaultControl;

    /// <summary>
    /// Used as a bit mask: an action belongs to the set when (int)buttonSet &amp; (int)action is
    /// non-zero.
    /// </summary>
    private ButtonSet buttonSet = ButtonSet.None;

    [DefaultValue(typeof(VerticalAlignment), "Middle")]
    [Category("Codia Appearance")]
    public VerticalAlignment VerticalAlign
    {
      get
      {
        return verticalAlign;
      }
      set
      {
        // Only a real change triggers a layout pass, in which OnLayout repositions the buttons
        // vertically.
        if (value != verticalAlign)
        {
          verticalAlign = value;
          PerformLayout();
        }
      }
    }

    private VerticalAlignment verticalAlign = VerticalAlignment.Middle;

    private Size buttonSize = new Size(75, 23);

    [Category("Codia Appearance")]
    public Size ButtonSize
    {
      get
      {
        return buttonSize;
      }
      set
      {
        if (value != buttonSize)
        {
          buttonSize = value;
          // The size feeds the button positions computed in AddButton, so the buttons are rebuilt
          // rather than just resized.
          UpdateButtonSet();
        }
      }
    }

    /// <summary>
    /// Designer serialization hook: the size is written only when it differs from the 75 by 23
    /// default, which ResetButtonSize restores.
    /// </summary>
    private bool ShouldSerializeButtonSize()
    {
      return !buttonSize.Equals(new Size(75, 23));
    }

    private void ResetButtonSize()
    {
      ButtonSize = new Size(75, 23);
    }

    private int buttonSpacing = 7;

    [DefaultValue(7)]
    [Category("Codia Appearance")]
    public int ButtonSpacing
    {
      get
      {
        return buttonSpacing;
      }
      set
      {
        if (value != buttonSpacing)
        {
          buttonSpacing = value;
          UpdateButtonSet();
        }
      }
    }

    /// <summary>
    /// Gets or sets the button set.
    /// </summary>
    /// <value>The button set.</value>
    [RefreshProperties(RefreshProperties.All)]
    [DefaultValue(ButtonSet.None)]
    [Category("Codia Settings")]
    public ButtonSet ButtonSet
    {
      get
      {
        return buttonSet;
      }
      set
      {
        if (value != buttonSet)
        {
          buttonSet = value;
          UpdateButtonSet();
        }
      }
    }

    private SessionAction defaultButton = SessionAction.None;

    [DefaultValue(SessionAction.None)]
    [Category("Codia Settings")]
    public SessionAction DefaultButton
    {
      get
      {
        return defaultButton;
      }
      set
      {
        if (value != defaultButton)
        {
          // Values outside the current set are ignored, so the previous default stays. If this
          // control is currently the default, the old button gets NotifyDefault(false) before the
          // new one gets true.
          if (value == SessionAction.None || ((int)buttonSet & (int)value) != 0)
          {
            if (isDefaultControl && defaultButton != SessionAction.None)
            {
              buttons[defaultButton].NotifyDefault(false);
            }

            defaultButton = value;

            if (isDefaultControl && defaultButton != SessionAction.None)
            {
              buttons[defaultButton].NotifyDefault(true);
            }
          }
        }
      }
    }

    private SessionAction cancelButton = SessionAction.None;

    [DefaultValue(SessionAction.None)]
    [Category("Codia Settings")]
    public SessionAction CancelButton
    {
      get
      {
        return cancelButton;
      }
      set
      {
        // Accepts None or an action in the current set; any other value leaves the cancel choice
        // unchanged.
        if (value == SessionAction.None || ((int)buttonSet & (int)value) != 0)
        {
          cancelButton = value;
        }
      }
    }

    #endregion Properties

    #region Button Management

    private void UpdateButtonSet()
    {
      IContainerControl parentContainer = GetContainerControl();
      if (parentContainer != null)
      {
        if (parentContainer.ActiveControl == this || Contains(parentContainer.ActiveControl))
        {
          // For disposing the current active control we must resign the input focus
          parentContainer.ActivateControl(null);
        }
      }

      // Layout is suspended while buttons are removed and added, then resumed with a forced pass
      // so OnLayout places them once.
      SuspendLayout();

      // Each old button is unregistered from the manager before it is disposed, so the manager
      // keeps no disposed controls.
      foreach (SessionControlButton currentButton in buttons.Values)
      {
        if (controlManager != null)
        {
          controlManager.UnregisterManageableControl(currentButton);
        }
        Controls.Remove(currentButton);
        currentButton.Dispose();
      }

      buttons.Clear();

      // For this one execution environment the sets map only to Apply and Revert buttons; without
      // an information manager the standard mapping below is used. CloseOnly and None add no
      // buttons here.
      if (informationManager != null && informationManager.TechnicalExecutionEnvironment == "InvensysArchestra")
      {
        switch (buttonSet)
        {
          case ButtonSet.OkOnly:
            AddButton(SessionAction.Apply);
            break;
          case ButtonSet.OkCancel:
            AddButton(SessionAction.Revert);
            AddButton(SessionAction.Apply);
            break;
          case ButtonSet.OkCancelApply:
            AddButton(SessionAction.Apply);
            break;
          case ButtonSet.ApplyRevert:
            AddButton(SessionAction.Revert);
            AddButton(SessionAction.Apply);
            break;
          case ButtonSet.ApplyRevertClose:
            AddButton(SessionAction.Revert);
            AddButton(SessionAction.Apply);
            break;
        }
      }
      else
      {
        // None matches no case and leaves the area without buttons.
        switch (buttonSet)
        {
          case ButtonSet.OkOnly:
            AddButton(SessionAction.Ok);
            break;
          case ButtonSet.OkCancel:
            AddButton(SessionAction.Cancel);
            AddButton(SessionAction.Ok);
            break;
          case ButtonSet.OkCancelApply:
            AddButton(SessionAction.Apply);
            AddButton(SessionAction.Cancel);
            AddButton(SessionAction.Ok);
            break;
          case ButtonSet.ApplyRevert:
            AddButton(SessionAction.Revert);
            AddButton(SessionAction.Apply);
            break;
          case ButtonSet.ApplyRevertClose:
            AddButton(SessionAction.Close);
            AddButton(SessionAction.Revert);
            AddButton(SessionAction.Apply);
            break;
          case ButtonSet.CloseOnly:
            AddButton(SessionAction.Close);
            break;
        }
      }

      // Tab indexes count down over the dictionary's enumeration order; with three buttons they
      // become 2, 1 and 0.
      int index = buttons.Count - 1;
      foreach (SessionControlButton currentButton in buttons.Values)
      {
        currentButton.TabIndex = index;
        --index;
      }

      // The default choice is kept only if its button exists after the rebuild, and then gets the
      // current default state again; otherwise it falls back to None.
      if (((int)buttonSet & (int)defaultButton) != 0 && buttons.ContainsKey(defaultButton))
        buttons[defaultButton].NotifyDefault(isDefaultControl);
      else
        defaultButton = SessionAction.None;

      // The cancel choice falls back to None when its action bit is not in the new set.
      if (((int)buttonSet & (int)cancelButton) == 0)
        cancelButton = SessionAction.None;

      ResumeLayout(true);
    }

    private void AddButton(SessionAction buttonType)
    {
      DbC.Require(this, buttonType != SessionAction.None, "Can not add a button with SessionAction.None as attribute!");

      SessionControlButton button = new SessionControlButton();
      button.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      button.AutoSizeDirection = AutoSizeDirection.Horizontal;
      button.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      button.AutoSize = true;
      button.SessionControlType = buttonType;
      button.Size = buttonSize;
      // Buttons are placed right to left from the right padding: with a 300-wide client, right
      // padding 11, width 75 and spacing 7, the first button lands at x 214 and the second at 300
      // - 11 - 150 - 7 = 132. Anchoring to the top right keeps them right-aligned when the area
      // resizes.
      button.Location = new Point(ClientSize.Width - Padding.Right - (buttons.Count + 1) * buttonSize.Width - buttons.Count * buttonSpacing, Padding.Top);
      Controls.Add(button);
      // Adding the same action twice would throw, since each dictionary key must be unique.
      buttons.Add(buttonType, button);

      if (controlManager != null)
      {
        controlManager.RegisterManageableControl(button);
      }
    }

    /// <summary>
    /// Keyed by action so that the default, cancel and PerformAction paths look buttons up
    /// directly; its enumeration also drives the tab order.
    /// </summary>
    private Dictionary<SessionAction, SessionControlButton> buttons = new Dictionary<SessionAction, SessionControlButton>();

    #endregion Button Management

    #region Adapting Seperator

    protected override AnchorStyles DefaultSeperatorAlign
    {
      get
      {
        return AnchorStyles.None;
      }
    }

    protected override Padding DefaultPadding
    {
      get
      {
        // An 11-pixel padding on every side, which also offsets the buttons from the right edge
        // and the top.
        return new Padding(11);
      }
    }

    [DefaultValue(true)]
    public override bool AutoSize
    {
      get
      {
        return base.AutoSize;
      }
      set
      {
        base.AutoSize = value;
      }
    }

    protected override AutoSizeDirection DefaultAutoSizeDirection
    {
      get
      {
        return AutoSizeDirection.Horizontal;
      }
    }

    protected override void OnLayout(LayoutEventArgs levent)
    {
      base.OnLayout(levent);

      foreach (Button button in buttons.Values)
      {
        // && binds tighter than ||, so auto-sizing in any direction pins the buttons to the top
        // padding whatever VerticalAlign says. Middle centers them, e.g. a 45-high client and a
        // 23-high button give a top of 11; Bottom places them just above the bottom padding.
        if (AutoSize && AutoSizeDirection != AutoSizeDirection.None || verticalAlign == VerticalAlignment.Top)
        {
          button.Top = Padding.Top;
        }
        else if (verticalAlign == VerticalAlignment.Middle)
        {
          button.Top = (ClientSize.Height - button.Height) / 2;
        }
        else
        {
          button.Top = ClientSize.Height - button.Height - Padding.Bottom;
        }
      }
    }
    #endregion Adapting Seperator

    #region Implementation of IManageableControl

    IControlManager controlManager;

    IInformationManager informationManager;

    public void Initialize(IControlManager controlManager, IInteractionManager interactionManager, IInformationManager informationManager, 
      BrinoLin.Infrastructure.Localization.IResourceManager resourceManager)
    {
      DbC.RequireParameterNotNull(this, controlManager);
      this.controlManager = controlManager;
      this.informationManager = informationManager;

      // Rebuilding here lets the environment check in UpdateButtonSet see the new information
      // manager, and AddButton registers each new button with the control manager.
      UpdateButtonSet();
      foreach (SessionControlButton button in buttons.Values)
      {
        this.controlManager.RegisterManageableControl(button);
      }
    }

    public void Release(ReleaseReason reason)
    {
      // Once this is cleared, later rebuilds neither register nor unregister buttons with a
      // manager.
      controlManager = null;
    }

    public void NotifyDefault(bool isDefault)
    {
      // Stored so that rebuilds and later DefaultButton changes can apply the default state to the
      // right button.
      isDefaultControl = isDefault;
      if (defaultButton != SessionAction.None)
      {
        SessionControlButton button;
        // The default action must have a button; DbC.Fail reports a broken invariant when it has
        // none.
        if (buttons.TryGetValue(defaultButton, out button) == false)
        {
          DbC.Fail(this, "Member defaultButton has an invalid value! (Value is not contained in current ButtenSet.)");
        }
        button.NotifyDefault(isDefault);
      }
    }

    public bool PerformAction(DialogAction action)
    {
      // Enter goes to the default button and Cancel to the cancel button, each only if that button
      // exists; any other action, or a missing button, returns false.
      if (action == DialogAction.Enter && defaultButton != SessionAction.None && buttons.ContainsKey(defaultButton))
      {
        return ((IDialogActionExecuter)buttons[defaultButton]).PerformAction(action);
      }
      else if (action == DialogAction.Cancel && cancelButton != SessionAction.None && buttons.ContainsKey(cancelButton))
      {
        return ((IDialogActionExecuter)buttons[cancelButton]).PerformAction(action);
      }
      return false;
    }

    #endregion
  }
}
