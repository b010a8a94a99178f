/*
 * Supplies the child controls of one Control as accessible children of a container. The count is
 * that control's Controls.Count, and each child is returned as the Parent of the child control's
 * AccessibilityObject rather than that object itself. An index outside the collection throws from
 * the Controls indexer.
 */
using System;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls.MsaaFramework
{
    class ControlChildrenProviderAddin : IAccessibleContainerAddin
    {
        AccessibleContainerObject owner;
        Control providerControl;


        public ControlChildrenProviderAddin(AccessibleContainerObject owner, Control providerControl)
        {
            if (providerControl == null)
                throw new ArgumentException("Object must not be null!", "providerControl");

            this.owner = owner;
            this.providerControl = providerControl;
        }

        public int GetAccessibleObjectCount()
        {
            return providerControl.Controls.Count;
        }

        public AccessibleObject GetAccessibleObject(int index)
        {
            return providerControl.Controls[index].AccessibilityObject.Parent;
        }
    }
}
