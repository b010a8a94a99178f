/*
 * Works out a size for an owner control from the extents of its visible children and reports it
 * through the SizeChanged event for the owner to apply. The owner must pass its layout pass to
 * OnLayout. CalculateAutoSize takes the largest child right and bottom edges, adds the offsets and
 * raises the result to MinimumSize. It then applies GrowOnly and AutoHeight and raises SizeChanged
 * only when the result differs from Size. Turning Mode on hooks visibility, child add/remove and
 * combo-box resize events so each asks for a new layout; turning it off unhooks them and sets Size
 * to (-1,-1).
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls 
{  
  public class AutoSizeImplementation 
  {
    /// <summary>
    /// The control whose children are measured; its events stay hooked while Mode is not None.
    /// </summary>
    private Control owner;
    
    private AutoSizeModeOld mode;
    private AutoSizeBehaviorOld behavior;
    
    /// <summary>
    /// Result before GrowOnly and AutoHeight are applied; GrowOnly compares against it.
    /// </summary>
    private Size calcSize;
    /// <summary>
    /// Last size reported through SizeChanged; (-1,-1) after disabling, so the next calculation
    /// always counts as a change.
    /// </summary>
    private Size size;
    private Size minimumSize = Size.Empty;
    private int horizontalOffset = 0;
    private int verticalOffset = 0;
    
    public AutoSizeImplementation(Control owner) 
    {
      if (owner == null) 
      {
        throw new ArgumentNullException("owner");
      }
      this.owner = owner;

      this.mode = AutoSizeModeOld.None;
      this.behavior = AutoSizeBehaviorOld.Default;
    }

    public Control Owner 
    {
      get { return this.owner; }
    }

    public Size Size 
    {
      get { return this.size; }
    }

    
    public bool Enabled  
    {
      get 
      {
        return (this.mode != AutoSizeModeOld.None);
      }
    }

    public AutoSizeModeOld Mode 
    {
      get 
      {
        return this.mode;
      }
      set 
      {
        if (value != this.mode) 
        {
          bool oldEnabled = Enabled;
          this.mode = value;
          bool newEnabled = Enabled;

          if ((oldEnabled) && !(newEnabled)) 
          {
            // Remove event handlers
            if (!((this.owner is ScrollableControl)))
            {
              // ScrollableControl owners are never hooked for VisibleChanged, so the unhook is
              // skipped for them too, keeping add and remove matched.
              this.owner.VisibleChanged -= new EventHandler(this.Owner_VisibleChanged);
            }
            this.owner.ControlAdded -= new ControlEventHandler(this.Owner_ControlAdded);
            this.owner.ControlRemoved -= new ControlEventHandler(this.Owner_ControlRemoved);
            // Only children present now are unhooked; the ControlRemoved handler already unhooked
            // children removed while enabled.
            foreach (Control ctrl in this.owner.Controls) 
            {
              if ((ctrl is ComboBox)) 
              {
                ctrl.SizeChanged -= new EventHandler(this.Combobox_SizeChanged);
              }
            }

            this.size = new Size(-1, -1);
          } 
          else if ((newEnabled) && !(oldEnabled)) 
          {
            // Add event handlers
            if (!((this.owner is ScrollableControl)))
            {
              this.owner.VisibleChanged += new EventHandler(this.Owner_VisibleChanged);
            }

            foreach (Control ctrl in this.owner.Controls) 
            {
              if ((ctrl is ComboBox)) 
              {
                ctrl.SizeChanged += new EventHandler(this.Combobox_SizeChanged);
              }
            }
            this.owner.ControlAdded += new ControlEventHandler(this.Owner_ControlAdded);
            this.owner.ControlRemoved += new ControlEventHandler(this.Owner_ControlRemoved);

            // Runs the owner's layout, which is expected to call OnLayout and produce the first
            // size.
            this.owner.PerformLayout();
          } 
          else 
          {
            // Switching between two non-None modes re-raises SizeChanged with the stored size and
            // does not recalculate.
            OnSizeChanged(new SizeChangedEventArgs(this.size));
          }
        }
      }
    }

    public AutoSizeBehaviorOld Behavior  
    {
      get 
      {
        return this.behavior;
      }
      set 
      {
        if (value != this.behavior) 
        {
          this.behavior = value;
          // Only a change back to Default triggers a layout; changing to any other behavior keeps
          // the current size until the next layout.
          if ((Enabled) && this.behavior == AutoSizeBehaviorOld.Default) 
          {
            this.owner.PerformLayout();
          }
        }
      }
    }

    public int HorizontalOffset 
    {
      get 
      {
        return this.horizontalOffset;
      }
      set 
      {
        if (value != this.horizontalOffset) 
        {
          this.horizontalOffset = value;

          if (Enabled) 
          {
            this.owner.PerformLayout();
          }
        }
      }
    }

    public int VerticalOffset 
    {
      get 
      {
        return this.verticalOffset;
      }
      set 
      {
        if (value != this.verticalOffset) 
        {
          this.verticalOffset = value;

          if (Enabled) 
          {
            this.owner.PerformLayout();
          }
        }
      }
    }

    public Size MinimumSize
    {
      get
      {
        return this.minimumSize;
      }

      set
      {
        // Negative sizes are rejected; Size.Empty (0,0) sets no lower bound.
        if (value.Height < 0 || value.Width < 0)
        {
          throw new ArgumentOutOfRangeException("MinimumSize", value, "Width and Height have to be greater or equal 0.");
        }

        if (value != this.minimumSize)
          {
            this.minimumSize = value;

            // Override minimum size if necessary
            if (Enabled && (this.size.Width < this.minimumSize.Width || this.size.Height < this.minimumSize.Height))
            {
              // A layout runs only when the current size is now below the minimum; other changes
              // wait for the next layout.
              this.owner.PerformLayout();
            }
          }
      }
    }

    public event SizeChangedEventHandler SizeChanged;

    private void Owner_ControlAdded(Object sender, ControlEventArgs e) 
    {
      if ((e.Control is ComboBox)) 
      {
        e.Control.SizeChanged += new EventHandler(this.Combobox_SizeChanged);
      }
    }

    private void Owner_ControlRemoved(Object sender, ControlEventArgs e) 
    {
      if ((e.Control is ComboBox)) 
      {
        e.Control.SizeChanged -= new EventHandler(this.Combobox_SizeChanged);
      }
    }
    
    private void Owner_VisibleChanged(object sender, System.EventArgs e) 
    {
      if (this.owner.Visible) 
      {
        // Lays out again when the owner becomes visible, passing "Visible" as the property that
        // changed.
        this.owner.PerformLayout(this.owner, "Visible");
      }
    }

    /// <summary>
    /// relayoutRequired is true only when the size changed and a docked child anchored right or
    /// bottom was measured against the owner's edge, so the owner must lay out again after
    /// resizing.
    /// </summary>
    public void OnLayout(LayoutEventArgs e, out bool relayoutRequired) 
    {
      relayoutRequired = false;
      if ((Enabled) && !(this.owner.Disposing)) 
      {
        relayoutRequired = CalculateAutoSize();
      }
    }

    private void Combobox_SizeChanged(object sender, System.EventArgs e) 
    {
      // A combo box that resizes asks the owner for a layout, passing itself as the affected
      // control.
      this.owner.PerformLayout(sender as Control, "Size");
    }

    private bool CalculateAutoSize() 
    {
      Size calcSize = new Size(0, 0);
      bool relayout = false;

      ScrollableControl scrollCtrl = null;
      if (this.owner is ScrollableControl)
      {
        scrollCtrl = this.owner as ScrollableControl;
      }
        
      foreach (Control ctrl in this.owner.Controls) 
      {
        // Hidden children add nothing to the size.
        if (DotNetEnvironment.IsControlVisible(ctrl))
        {
          int x;
          // Here x holds a height and y a width. A child docked left or right follows the owner's
          // height, so its Top plus the bottom dock padding counts instead of its Bottom.
          if (ctrl.Dock == DockStyle.Left || ctrl.Dock == DockStyle.Right)
          {
            x = ctrl.Top;
            if(scrollCtrl != null)
              x += scrollCtrl.DockPadding.Bottom;
          }
          else
          {
            x = ctrl.Bottom;
          }
            
          int y;
          if (ctrl.Dock == DockStyle.Top || ctrl.Dock == DockStyle.Bottom)
          {
            y = ctrl.Left;
            if(scrollCtrl != null)
              y += scrollCtrl.DockPadding.Right;
          }
          else
          {
            y = ctrl.Right;
          }

          // For a docked child anchored right or bottom, the distance to the owner's far edge is
          // used: an owner width of 300 and Left 250 give 50, and a relayout is flagged.
          if(ctrl.Dock != DockStyle.None && ((ctrl.Anchor & ~(AnchorStyles.Top | AnchorStyles.Left)) != 0))
          {
            if((ctrl.Anchor & AnchorStyles.Right) != 0 && (ctrl.Anchor & AnchorStyles.Left) == 0)
            {
              y = owner.Width - ctrl.Left;
              relayout = true;
            }
            if((ctrl.Anchor & AnchorStyles.Bottom) != 0 && (ctrl.Anchor & AnchorStyles.Top) == 0)
            {
              x = owner.Height - ctrl.Top;
              relayout = true;
            }
          }

          // Keeps the largest extent, e.g. children with Right 120 and 80 give a width of 120.
          calcSize.Width  = Math.Max(calcSize.Width, y);
          calcSize.Height = Math.Max(calcSize.Height, x);
        }
      }
      // Offsets are added after the maximum over the children and before the minimum is applied.
      calcSize.Width  += this.horizontalOffset;
      calcSize.Height += this.verticalOffset;
      
      // Override size if necessary for showing all controls of the parent
      calcSize.Width  = Math.Max(calcSize.Width, this.minimumSize.Width);
      calcSize.Height = Math.Max(calcSize.Height, this.minimumSize.Height);
      this.calcSize = calcSize;
      
      calcSize = Size.Empty;
      if (this.behavior == AutoSizeBehaviorOld.GrowOnly) 
      {
        // GrowOnly never shrinks: a current size of 200x100 and a calculated 150x120 give 200x120.
        calcSize = new Size(Math.Max(this.size.Width, this.calcSize.Width),
          Math.Max(this.size.Height, this.calcSize.Height));
      } 
      else 
      {
        calcSize = this.calcSize;
      }

      if (this.mode == AutoSizeModeOld.AutoHeight) 
      {
        // AutoHeight reports a width of -1, which is never a real width.
        calcSize.Width = -1;
      }

      // If nothing changed, false is returned even when a relayout was flagged.
      if (calcSize != this.size) 
      {
        OnSizeChanged(new SizeChangedEventArgs(calcSize));
        return relayout;
      } 
      return false;
    }
    
    protected virtual void OnSizeChanged(SizeChangedEventArgs e) 
    {
      // Size is updated before the handlers run, so they read the new value; an override must call
      // base to keep Size in step.
      this.size = e.Size;
      if (this.SizeChanged != null) 
      {
        this.SizeChanged(this, e);
      }
    }
  }
}
