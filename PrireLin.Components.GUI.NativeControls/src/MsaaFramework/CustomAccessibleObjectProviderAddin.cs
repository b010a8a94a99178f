/*
 * Lets an ICustomAccessibleObjectProvider describe accessible children by string identifiers.
 * GetAccessibleObjectCount clears and refills the identifier list from the provider, so it must be
 * called before GetAccessibleObject, whose index refers to that latest list. A string answer is
 * wrapped in an AccessibleTextObject cached per identifier, so repeated requests return the same
 * object with its Value refreshed. An AccessibleObjectBase answer is given the owner as parent and
 * returned as is.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections.Specialized;

namespace PrireLin.Components.GUI.NativeControls.MsaaFramework
{
    class CustomAccessibleObjectProviderAddin : IAccessibleContainerAddin
    {
        AccessibleContainerObject owner;
        ICustomAccessibleObjectProvider providerObject;

        // List of objects to be processed
        StringCollection objectIdentifier = new StringCollection();
        // List of text objects created for the identifiers
        System.Collections.Hashtable cachedObjects = new System.Collections.Hashtable();

        public CustomAccessibleObjectProviderAddin(AccessibleContainerObject owner, ICustomAccessibleObjectProvider providerObject)
        {
            if (providerObject == null)
                throw new ArgumentException("Object must not be null!", "providerObject");

            this.owner = owner;
            this.providerObject = providerObject;
        }

        public int GetAccessibleObjectCount()
        {
            objectIdentifier.Clear();
            providerObject.GetAccessibleObjects(objectIdentifier);

            return objectIdentifier.Count;
        }

        public AccessibleObject GetAccessibleObject(int index)
        {
            // The index refers to the list built by the last count call; an index past its end
            // throws from the StringCollection indexer.
            string identifier = objectIdentifier[index];
            object accessibleValue = providerObject.GetAccessibleObject(identifier);

            if (accessibleValue is string)
            {
                // Either grab an existing text object, or create a new one
                if (cachedObjects.Contains(identifier))
                {
                    (cachedObjects[identifier] as AccessibleTextObject).Value = accessibleValue as string;
                }
                else
                {
                    AccessibleTextObject newTextObject = new AccessibleTextObject(identifier, accessibleValue as string);
                    // A new text object gets the container as parent once, on creation; cached
                    // ones keep that parent.
                    newTextObject.SetParent(owner);
                    cachedObjects.Add(identifier, newTextObject);
                }

                // Return stored object
                return cachedObjects[identifier] as AccessibleObjectBase;
            }
            else
            {
                if (accessibleValue is AccessibleObjectBase)
                {
                    (accessibleValue as AccessibleObjectBase).SetParent(owner);
                    return accessibleValue as AccessibleObject;
                }
            }

            // Reached when the provider returns null or any type other than string or
            // AccessibleObjectBase.
            throw new Exception("Invalid return object for IMsaaObjectProvider.GetObject()! Expected 'String' or 'AccessibleObjectBase'.");
        }
    }
}
