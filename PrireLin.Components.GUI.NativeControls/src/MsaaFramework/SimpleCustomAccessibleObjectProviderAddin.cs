/*
 * Adapts an ISimpleCustomAccessibleObjectProvider that answers children by index. The count and
 * each child come straight from the provider, with no caching between calls.
 */
using System;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls.MsaaFramework
{
    class SimpleCustomAccessibleObjectProviderAddin : IAccessibleContainerAddin
    {
        AccessibleContainerObject owner;
        ISimpleCustomAccessibleObjectProvider providerObject;


        public SimpleCustomAccessibleObjectProviderAddin(AccessibleContainerObject owner, ISimpleCustomAccessibleObjectProvider providerObject)
        {
            if (providerObject == null)
                throw new ArgumentException("Object must not be null!", "providerObject");

            this.owner = owner;
            this.providerObject = providerObject;
        }


        public int GetAccessibleObjectCount()
        {
            return providerObject.GetAccessibleObjectCount();
        }

        public AccessibleObject GetAccessibleObject(int index)
        {
            AccessibleObjectBase newChild = providerObject.GetAccessibleObject(index);

            // A null child is passed back unchanged; any other child is attached to the container
            // as parent on every request.
            if (newChild != null)
                newChild.SetParent(owner);

            return newChild;
        }
    }
}
