/*
 * Exposes the children of a wrapped AccessibleObject as container children, forwarding
 * GetChildCount and GetChild. A table keyed by index remembers the last child returned for each
 * position.
 */
using System;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls.MsaaFramework
{
    class MsaaObjectChildrenProviderAddin : IAccessibleContainerAddin
    {
        AccessibleContainerObject owner;
        AccessibleObject providerObject;

        System.Collections.Hashtable cachedWrapperObjects = new System.Collections.Hashtable();

        public MsaaObjectChildrenProviderAddin(AccessibleContainerObject owner, AccessibleObject providerObject)
        {
            if (providerObject == null)
                throw new ArgumentException("Object must not be null!", "providerControl");

            this.owner = owner;
            this.providerObject = providerObject;
        }

        public int GetAccessibleObjectCount()
        {
            return providerObject.GetChildCount();
        }

        public AccessibleObject GetAccessibleObject(int index)
        {
            AccessibleObject lastChild = cachedWrapperObjects[index] as AccessibleObject;
            AccessibleObject child = providerObject.GetChild(index);

            // AccessibleObject does not overload inequality, so this compares references. Either
            // branch returns the object GetChild just produced, and a null child comes back as
            // null.
            if (lastChild != child)
            {
                cachedWrapperObjects[index] = child;
                return child;
            }

            return lastChild;
        }
    }
}
