/*
 * Designer that watches component changes in the design surface and marks the hosted data-path
 * provider's path valid once its DataPath goes from empty to non-empty. Initialize hooks
 * IComponentChangeService and Dispose unhooks it. The fresh delegate in Dispose still removes the
 * earlier one because it wraps the same instance method.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using PrireLin.Components.GUI.NativeControls.Design;


namespace PrireLin.Frameworks.GUIBase.Design
{
  public class ScrollableControlAutoSizeDataPathProviderDesigner : ScrollableControlAutoSizeDesigner
  {
    #region Constructor and Destructor

    public ScrollableControlAutoSizeDataPathProviderDesigner()
    {
    }

    #endregion Constructor and Destructor




    #region Public Overridden Methods

    public override void Initialize(IComponent component)
    {
      // The base runs first so that GetService works and Control is set before the handler can use
      // them.
      base.Initialize(component);

      IComponentChangeService changeSrv = (IComponentChangeService)GetService(typeof(IComponentChangeService));
      if (changeSrv != null)
      {
        changeSrv.ComponentChanged += new ComponentChangedEventHandler(OnComponentChanged);
      }
    }

    #endregion Public Overridden Methods




    #region Protected Overridden Methods

    #region Dispose

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        IComponentChangeService changeSrv = (IComponentChangeService)GetService(typeof(IComponentChangeService));
        if (changeSrv != null)
        {
          changeSrv.ComponentChanged -= new ComponentChangedEventHandler(OnComponentChanged);
        }
      }

      base.Dispose(disposing);
    }

    #endregion Dispose

    #endregion Protected Overridden Methods




    #region Private Methods 

    private void OnComponentChanged(object sender, ComponentChangedEventArgs e)
    {
      // Example: DataPath on this designer's own control changes from length 0 to length 3, and
      // DataPathValid becomes true. Other members, other components, or a change from one
      // non-empty path to another leave it untouched.
      if (e.Member != null && e.Member.Name == "DataPath" && 
          e.Component == Control && Control is IDataPathProvider && 
          e.OldValue is DataPath && (e.OldValue as DataPath).Length == 0 && 
          e.NewValue is DataPath && (e.NewValue as DataPath).Length > 0)
      {
        (Control as IDataPathProvider).DataPathValid = true;
      }
    }

    #endregion Private Methods
  }
}
