/*
 * Wraps a 64-bit unsigned capabilities bit field as an Integer data object holding a
 * CapabilitiesValue. Its static template is built once on first access, takes Numeric's template
 * as parent and adds a single Default attribute; StaticTemplate and GetStaticTemplate both return
 * that shared instance. The typed accessors cast the stored values to CapabilitiesValue when read
 * and replace them with new CapabilitiesValue objects when set.
 */
using System;
using BrinoLin.BasicDataTypes;
using PrireLin.DataTypes;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
   /// <summary>
   /// 64bit unsigned integer DataObject used for device capabilities
   /// </summary>
   public class CapabilitiesDataObject : Integer
   {
      public CapabilitiesDataObject() { _value = CapabilitiesValue.DefaultInstance; }
      public CapabilitiesDataObject(UInt64 value) { _value = new CapabilitiesValue(value); }

      public override DataObjectTemplate StaticTemplate
      {
         get { return GetStaticTemplate; }
      }

      public static new DataObjectTemplate GetStaticTemplate
      {
         get { return CapabilitiesDataObjectStaticTemplate.Instance(); }
      }

      private class CapabilitiesDataObjectStaticTemplate : DataObjectTemplate
      {
         static CapabilitiesDataObjectStaticTemplate _instance = null;

         private CapabilitiesDataObjectStaticTemplate()
         {
            Parent = Numeric.GetStaticTemplate;
            Name = "CapabilitiesDataObjectStaticTemplate";
            AddAttribute("Default", new CapabilitiesDataObject(CapabilitiesValue.DefaultInstance.Value));
         }

         public static DataObjectTemplate Instance()
         {
            // The template is created on the first call and cached in the static field, so every
            // CapabilitiesDataObject shares one template object.
            if (_instance == null)
               _instance = new CapabilitiesDataObjectStaticTemplate();

            return _instance;
         }
      }

      #region Convenience typed accessors

      public UInt64 Value
      {
         get
         {
            // If VariantValue holds anything other than a CapabilitiesValue, the as cast yields
            // null and this getter throws NullReferenceException.
            return (VariantValue as CapabilitiesValue).Value;
         }
         set
         {
            VariantValue = new CapabilitiesValue(value);
         }
      }

      public UInt64 Default
      {
         get
         {
            return (this["Default"] as CapabilitiesValue).Value;
         }
         set
         {
            GetAttributeDataObject("Default").VariantValue = new CapabilitiesValue(value);
         }
      }

      #endregion
   }
}
//= PrireLin.Frameworks.DataObjects.SDDL =======================================
