/*
 * Gives every DefaultWizardPage of one wizard the same header height. The controller registers
 * pages through the wizard's PageAdded and PageRemoved events, measures each header's preferred
 * height into pageHeights, and measures again whenever a header raises Layout. UpdateHeaderHeight
 * takes the largest stored height, clamps it to the optional minimum and maximum, and applies it
 * to every header. A SuspendLayout/ResumeLayout counter stops all updates, and the outermost
 * resume measures every page again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Layout;
using PrireLin.Components.GUI.NativeControls.Design;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.GUIBase.StandardControls.Wizard
{
  [TypeConverter(typeof(BlankExpandableObjectConverter))]
  public class DefaultWizardPageHeaderController
  {
    private Wizard parent;
    /// <summary>
    /// Nesting depth of SuspendLayout calls, and each Update method does nothing while it is above
    /// zero.
    /// </summary>
    private int layoutEventSuspended = 0;

    /// <summary>
    /// A value of -1 means no bound on that side.
    /// </summary>
    private int minimumHeaderHeight = -1;
    private int maximumHeaderHeight = -1;

    /// <summary>
    /// Starts at -1, so the first computed height, even 0, differs from it and gets applied.
    /// </summary>
    private int currentHeaderHeight = -1;
    /// <summary>
    /// The keys are the registered pages, and the values are their last measured preferred header
    /// heights.
    /// </summary>
    private Dictionary<DefaultWizardPage, int> pageHeights = new Dictionary<DefaultWizardPage, int>();

    public DefaultWizardPageHeaderController(Wizard parent)
    {
      this.parent = parent;

      this.parent.PageAdded += new WizardPageEventHandler(parent_PageAdded);
      this.parent.PageRemoved += new WizardPageEventHandler(parent_PageRemoved);
    }

    [DefaultValue(-1)]
    public int MinimumHeaderHeight
    {
      get
      {
        return this.minimumHeaderHeight;
      }
      set
      {
        // Values below -1 are coerced to -1, so -5 becomes -1, which means no bound.
        if (value < -1)
        {
          value = -1;
        }

        if (value != this.minimumHeaderHeight)
        {
          this.minimumHeaderHeight = value;
          this.UpdateHeaderHeight();
        }
      }
    }

    [DefaultValue(-1)]
    public int MaximumHeaderHeight
    {
      get
      {
        return this.maximumHeaderHeight;
      }
      set
      {
        if (value < -1)
        {
          value = -1;
        }

        if (value != this.maximumHeaderHeight)
        {
          this.maximumHeaderHeight = value;
          this.UpdateHeaderHeight();
        }
      }
    }

    public void SuspendLayout()
    {
      this.layoutEventSuspended++;
    }

    public void ResumeLayout(bool performLayout = true)
    {
      // An unbalanced ResumeLayout fails this assertion.
      DbC.Assert(this, this.layoutEventSuspended > 0, "Invalid 'layoutEventSuspended' counter value!");

      this.layoutEventSuspended--;

      // Only the outermost resume can recompute, and ResumeLayout(false) leaves the heights
      // untouched.
      if (this.layoutEventSuspended == 0)
      {
        if (performLayout == true)
        {
          this.UpdateHeaderHeightAll();
        }
      }
    }

    private void parent_PageAdded(object sender, WizardPageEventArgs e)
    {
      DefaultWizardPage defaultWizardPage = e.WizardPage as DefaultWizardPage;
      // Other page types are ignored, and the ContainsKey check stops the Layout handler from
      // being attached twice for a page.
      if ((defaultWizardPage != null) && (this.pageHeights.ContainsKey(defaultWizardPage) == false))
      {
        // The placeholder 0 is replaced at once by the measurement below, unless layout is
        // suspended.
        this.pageHeights.Add(defaultWizardPage, 0);

        defaultWizardPage.Header.Layout += new LayoutEventHandler(this.seperatorWizardHeader_Layout);
        this.UpdateHeaderHeightSingle(defaultWizardPage); 
      }
    }

    private void parent_PageRemoved(object sender, WizardPageEventArgs e)
    {
      DefaultWizardPage defaultWizardPage = e.WizardPage as DefaultWizardPage;
      // Remove returns false for unregistered pages, so no handler is detached for them.
      if ((defaultWizardPage != null) && (this.pageHeights.Remove(defaultWizardPage) == true))
      {
        defaultWizardPage.Header.Layout -= new LayoutEventHandler(this.seperatorWizardHeader_Layout);
        // The remaining pages decide the new height, and the removed page's header keeps its last
        // height.
        this.UpdateHeaderHeight();
      }
    }


    private void seperatorWizardHeader_Layout(object sender, LayoutEventArgs e)
    {
      Control control = sender as Control;
      DbC.Assert(this, control != null, "Invalid sender of event!");

      // The header must be a direct child of its page, or the assertion fails.
      DefaultWizardPage containerPage = control.Parent as DefaultWizardPage;
      DbC.Assert(this, containerPage != null, "Invalid sender of event!");

      this.UpdateHeaderHeightSingle(containerPage);
    }


    private void UpdateHeaderHeightAll()
    {
      if (this.layoutEventSuspended == 0)
      {
        // Iterates over a copy of the keys, so the loop can assign into pageHeights.
        List<DefaultWizardPage> wizardPages = new List<DefaultWizardPage>(this.pageHeights.Keys);
        
        foreach (DefaultWizardPage wizardPage in wizardPages)
        {
          // Measured at the wizard's client width with unbounded height, and a result of
          // int.MaxValue is stored as 0.
          int headerHeight = wizardPage.Header.GetPreferredSize(new Size(this.parent.ClientSize.Width, int.MaxValue)).Height;
          if (headerHeight < int.MaxValue)
          {
            this.pageHeights[wizardPage] = headerHeight;
          }
          else
          {
            this.pageHeights[wizardPage] = 0;
          }
        }

        this.UpdateHeaderHeight();
      }
    }

    private void UpdateHeaderHeightSingle(DefaultWizardPage wizardPage)
    {
      if (this.layoutEventSuspended == 0)
      {
          int headerHeight = wizardPage.Header.GetPreferredSize(new Size(this.parent.ClientSize.Width, int.MaxValue)).Height;
          if (headerHeight < int.MaxValue)
          {
            this.pageHeights[wizardPage] = headerHeight;
          }
          else
          {
            this.pageHeights[wizardPage] = 0;
          }

          this.UpdateHeaderHeight();
      }
    }

    private void UpdateHeaderHeight()
    {
      if (this.layoutEventSuspended == 0)
      {
        // For example, with stored heights 40 and 55, a minimum of 60 and a maximum of 50, the
        // result goes 55, then 60, then 50, so the maximum wins over the minimum.
        int preferredHeight = 0;

        foreach (int height in this.pageHeights.Values)
        {
          preferredHeight = Math.Max(preferredHeight, height);
        }

        if (this.minimumHeaderHeight >= 0)
        {
          preferredHeight = Math.Max(preferredHeight, this.minimumHeaderHeight);
        }

        if (this.maximumHeaderHeight >= 0)
        {
          preferredHeight = Math.Min(preferredHeight, this.maximumHeaderHeight);
        }

        if (preferredHeight != this.currentHeaderHeight)
        {
          this.currentHeaderHeight = preferredHeight;
          
          // Suspending makes any header Layout events raised by these assignments skip measuring,
          // and ResumeLayout(false) then ends the suspension without measuring again.
          this.SuspendLayout();

          foreach (DefaultWizardPage wizardPage in this.pageHeights.Keys)
          {
            wizardPage.Header.Height = this.currentHeaderHeight;
          }

          this.ResumeLayout(false);
        }
      }
    }
  }
}
