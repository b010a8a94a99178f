/*
 * Presents a Windows Forms control to accessibility clients through an accessible object that is
 * supplied separately. The constructor passes the control to the base class and stores the
 * separate object. Every override here forwards straight to that stored object, so it answers for
 * navigation, hit testing, children, focus, selection, text, role, state, bounds and default
 * action. Members that are not overridden still come from the base class and so describe the
 * control itself.
 */
using System;
using System.Runtime.Remoting;

namespace PrireLin.Components.GUI.NativeControls.MsaaFramework
{
  public class ControlAccessibleObjectProxy : System.Windows.Forms.Control.ControlAccessibleObject
  {
    /// <summary>
    /// The target of every forwarding override. It is assigned once in the constructor and never
    /// checked for null, so a null argument makes each forwarded member throw
    /// NullReferenceException.
    /// </summary>
    System.Windows.Forms.AccessibleObject realAccessibleObject;

    /// <summary>
    /// The control goes to the base class, so base members that are not overridden keep working
    /// against it. The second argument receives all overridden calls.
    /// </summary>
    public ControlAccessibleObjectProxy(System.Windows.Forms.Control accessibleControl, System.Windows.Forms.AccessibleObject realControlAccessibleObject)
      : base(accessibleControl)
    {
      realAccessibleObject = realControlAccessibleObject;
    }

    /// <summary>
    /// Lets subclasses reach the forwarding target, so they can override further members and still
    /// delegate to the same object.
    /// </summary>
    protected System.Windows.Forms.AccessibleObject RealControlAccessibleObject
    {
      get
      {
        return this.realAccessibleObject;
      }
    }

    public override System.Windows.Forms.AccessibleObject Navigate(System.Windows.Forms.AccessibleNavigation navdir)
    {
      return realAccessibleObject.Navigate(navdir);
    }

    public override System.Windows.Forms.AccessibleObject Parent
    {
      get
      {
        return realAccessibleObject.Parent;
      }
    }

    /// <summary>
    /// The remoting reference is created by the real object, so it refers to that object and not to
    /// this proxy.
    /// </summary>
    public override ObjRef CreateObjRef(Type requestedType)
    {
      return realAccessibleObject.CreateObjRef(requestedType);
    }

    /// <summary>
    /// Equality and the hash code both come from the real object, so the two stay consistent with
    /// each other. The result depends only on how the real object compares itself with the
    /// argument.
    /// </summary>
    public override bool Equals(object obj)
    {
      return realAccessibleObject.Equals(obj);
    }

    public override int GetHashCode()
    {
      return realAccessibleObject.GetHashCode();
    }

    public override object InitializeLifetimeService()
    {
      return realAccessibleObject.InitializeLifetimeService();
    }

    public override string ToString()
    {
      return realAccessibleObject.ToString();
    }

    public override System.Drawing.Rectangle Bounds
    {
      get
      {
        return realAccessibleObject.Bounds;
      }
    }

    public override string DefaultAction
    {
      get
      {
        return realAccessibleObject.DefaultAction;
      }
    }
    
    public override string Description
    {
      get
      {
        return realAccessibleObject.Description;
      }
    }

    public override void DoDefaultAction()
    {
      realAccessibleObject.DoDefaultAction();
    }

    public override System.Windows.Forms.AccessibleObject GetChild(int index)
    {
      return realAccessibleObject.GetChild(index);
    }
    
    public override int GetChildCount()
    {
      return realAccessibleObject.GetChildCount();
    }

    public override System.Windows.Forms.AccessibleObject GetFocused()
    {
      return realAccessibleObject.GetFocused();
    }

    /// <summary>
    /// The real object's call fills the out parameter, so the file name and topic always come from
    /// the same source.
    /// </summary>
    public override int GetHelpTopic(out string fileName)
    {
      return realAccessibleObject.GetHelpTopic(out fileName);
    }

    public override System.Windows.Forms.AccessibleObject GetSelected()
    {
      return realAccessibleObject.GetSelected();
    }

    public override string Help
    {
      get
      {
        return realAccessibleObject.Help;
      }
    }

    public override System.Windows.Forms.AccessibleObject HitTest(int x, int y)
    {
      return realAccessibleObject.HitTest(x, y);
    }

    public override string KeyboardShortcut
    {
      get
      {
        return realAccessibleObject.KeyboardShortcut;
      }
    }

    /// <summary>
    /// The setter writes through to the real object, so later reads through either object see the
    /// new name.
    /// </summary>
    public override string Name
    {
      get
      {
        return realAccessibleObject.Name;
      }
      set
      {
        realAccessibleObject.Name = value;
      }
    }

    public override System.Windows.Forms.AccessibleRole Role
    {
      get
      {
        return realAccessibleObject.Role;
      }
    }

    public override void Select(System.Windows.Forms.AccessibleSelection flags)
    {
      realAccessibleObject.Select(flags);
    }

    public override System.Windows.Forms.AccessibleStates State
    {
      get
      {
        return realAccessibleObject.State;
      }
    }

    /// <summary>
    /// Value is read from and written to the real object, like Name, and nothing is kept on the
    /// proxy.
    /// </summary>
    public override string Value
    {
      get
      {
        return realAccessibleObject.Value;
      }
      set
      {
        realAccessibleObject.Value = value;
      }
    }

  }
}
