using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using PrireLin.Frameworks.GUIBase.AggregationClasses;

namespace PrireLin.Frameworks.GUIBase.Design
{
    /// <summary>
    /// A simple Designer for controls that implements IDataPathProvider.
    /// This designer sets the DataPathValid property to true 
    /// after a DataPath is dropped on this control.
    /// So a correct work of the DataPath provider design is ensured.
    /// </summary>
    public class ControlDataPathProviderDesigner: ControlDesigner
    {
        public ControlDataPathProviderDesigner()
        {
        }

        /// <summary>
        /// Listens for property changes on the designed control to detect when a data path is
        /// dropped onto it.
        /// </summary>
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);

            IComponentChangeService service = (IComponentChangeService) GetService(typeof(IComponentChangeService));
            if (service != null)
            {
                service.ComponentChanged += new ComponentChangedEventHandler(OnComponentChanged);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                IComponentChangeService service = (IComponentChangeService) GetService(typeof(IComponentChangeService));
                if (service != null)
                {
                    // Removing a newly built delegate works because delegates with the same target
                    // and method compare equal.
                    service.ComponentChanged -= new ComponentChangedEventHandler(OnComponentChanged);
                }
            }
            base.Dispose(disposing);
        }

        private void OnComponentChanged(object sender, ComponentChangedEventArgs e)
        {
            // Only a change of this control's own DataPath property matters.
            if ((e.Member != null) &&
                    (e.Member.Name == "DataPath") &&
                    (e.Component == this.Control))
            {
                // this IDataPathProvider property was set, so check if this is drop.
                if (this.Control is IDataPathProvider &&
                        e.OldValue is DataPath && ((e.OldValue as DataPath).Length == 0) &&
                        e.NewValue is DataPath && ((e.NewValue as DataPath).Length > 0))
                {
                    (this.Control as IDataPathProvider).DataPathValid = true;
                }
            }
        }
    }
}
