/*
 * Contracts for exposing accessibility objects: a control that signals when its AccessibilityStore
 * has been created, two provider styles that hand out custom accessible objects either by string
 * identifier or by integer index, and an internal add-in that supplies WinForms AccessibleObject
 * instances by index.
 */
using System;
using System.Collections.Specialized;

namespace PrireLin.Components.GUI.NativeControls.MsaaFramework
{
  public interface IAccessibilityStoreControl
  {
    event EventHandler AccessibilityStoreCreated;
    AccessibilityStore AccessibilityStore { get; }
    bool IsAccessibilityStoreCreated { get; }
  }

  public delegate void MsaaSelectEventHandler(object sender, MsaaSelectEventArgs e);

  public interface ICustomAccessibleObjectProvider
  {
    void GetAccessibleObjects(StringCollection objectIdentifiers);
    object GetAccessibleObject(string objectIdentifier);
  }

  public interface ISimpleCustomAccessibleObjectProvider
  {
    int GetAccessibleObjectCount();
    AccessibleObjectBase GetAccessibleObject(int objectIdentifier);
  }

  internal interface IAccessibleContainerAddin
  {
    int GetAccessibleObjectCount();
    System.Windows.Forms.AccessibleObject GetAccessibleObject(int index);
  }
}
