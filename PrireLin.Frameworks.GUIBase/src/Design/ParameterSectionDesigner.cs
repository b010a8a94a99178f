/*
 * Extends the grouping-section designer so that, while a section is being designed, giving its
 * DataPath its first value marks the path as valid. Initialize subscribes to the designer's
 * component-change notifications and Dispose unsubscribes from them.
 */
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Windows.Forms;

namespace PrireLin.Frameworks.GUIBase.Design
{
  public class ParameterSectionDesigner : PrireLin.Components.GUI.NativeControls.Design.GroupingSectionDesigner
  {
    public override void Initialize(IComponent component)
    {
      base.Initialize(component);
      IComponentChangeService changeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
      // The service may be absent, and then no DataPath changes are tracked.
      if (changeService != null) changeService.ComponentChanged += new ComponentChangedEventHandler(OnComponentChanged);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        IComponentChangeService changeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
        // A new delegate for the same instance method equals the subscribed one, so this removal
        // detaches the handler.
        if (changeService != null) changeService.ComponentChanged -= new ComponentChangedEventHandler(OnComponentChanged);
      }
      base.Dispose(disposing);
    }

    private void OnComponentChanged(object sender, ComponentChangedEventArgs e)
    {
      // Acts only for the control this designer owns, and only when its DataPath goes from length
      // 0 to a positive length; clearing a path or changing one that is already set leaves
      // DataPathValid as it is.
      if (e.Member != null && e.Member.Name == "DataPath" &&
        e.Component == Control && Control is IDataPathProvider &&
        e.OldValue is DataPath && (e.OldValue as DataPath).Length == 0 &&
        e.NewValue is DataPath && (e.NewValue as DataPath).Length > 0)
      {
        (Control as IDataPathProvider).DataPathValid = true;
      }
    }
  }
}
