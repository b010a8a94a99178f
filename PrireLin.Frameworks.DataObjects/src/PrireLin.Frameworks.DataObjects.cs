/*
 * Typed data objects whose values are wrapped value objects: a signed 16-bit integer and two
 * generic lists, one of which requires serialisable, default-constructible elements. Each class
 * has a static template that is created lazily and cached in a static field of its private
 * template class; both the instance StaticTemplate and the static GetStaticTemplate return it. The
 * template constructors set a parent template, a name and the attribute data objects. The typed
 * properties then read those attributes through the indexer and write them by replacing the
 * VariantValue of the object returned by GetAttributeDataObject. Every setter assigns a new value
 * object rather than changing the current one.
 */
using System;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
   /// <summary>
   /// 16bit signed integer DataObject
   /// </summary>
   public class I16DataObject : Integer
   {
      /// <summary>
      /// The default constructor starts from the shared I16Value.DefaultInstance, while the Int16
      /// overload wraps the given number in a new I16Value.
      /// </summary>
      public I16DataObject() { _value = I16Value.DefaultInstance; }
      public I16DataObject(Int16 value) { _value = new I16Value(value); }

      public override DataObjectTemplate StaticTemplate
      {
         get { return GetStaticTemplate; }
      }

      public static new DataObjectTemplate GetStaticTemplate
      {
         get { return I16DataObjectStaticTemplate.Instance(); }
      }

      private class I16DataObjectStaticTemplate : DataObjectTemplate
      {
         static I16DataObjectStaticTemplate _instance = null;

         private I16DataObjectStaticTemplate()
         {
            Parent = Numeric.GetStaticTemplate;
            Name = "I16DataObjectStaticTemplate";

            // Min and Max, like AbsMin and AbsMax, start at the full Int16 range of -32768 to
            // 32767, and Default starts at 0.
            AddAttribute("Min",    new I16DataObject(Int16.MinValue));
            AddAttribute("Max",    new I16DataObject(Int16.MaxValue));
            AddAttribute("AbsMin", new I16DataObject(Int16.MinValue));
            AddAttribute("AbsMax", new I16DataObject(Int16.MaxValue));
            AddAttribute("Default",new I16DataObject(0));
         }

         public static DataObjectTemplate Instance()
         {
            // The template is created on the first call and then reused, so every I16DataObject
            // sees the same template object.
            if (_instance == null)
               _instance = new I16DataObjectStaticTemplate();

            return _instance;
         }
      }

      #region Convenience typed accessors

      public Int16 Value
      {
         get
         {
            // A VariantValue that is not an I16Value makes the as cast yield null and this getter
            // throw NullReferenceException.
            return (VariantValue as I16Value).Value;
         }
         set
         {
            VariantValue = new I16Value(value);
         }
      }

      public Int16 Min
      {
         get
         {
            return (this["Min"] as I16Value).Value;
         }
         set
         {
            // The setter only replaces the value of the Min attribute's data object; it does not
            // check the new value against Max or the current value.
            GetAttributeDataObject("Min").VariantValue = new I16Value(value);
         }
      }

      public Int16 Max
      {
         get
         {
            return (this["Max"] as I16Value).Value;
         }
         set
         {
            GetAttributeDataObject("Max").VariantValue = new I16Value(value);
         }
      }

      public Int16 AbsMin
      {
         get
         {
            return (this["AbsMin"] as I16Value).Value;
         }
         set
         {
            GetAttributeDataObject("AbsMin").VariantValue = new I16Value(value);
         }
      }

      public Int16 AbsMax
      {
         get
         {
            return (this["AbsMax"] as I16Value).Value;
         }
         set
         {
            GetAttributeDataObject("AbsMax").VariantValue = new I16Value(value);
         }
      }

      public Int16 Default
      {
         get
         {
            return (this["Default"] as I16Value).Value;
         }
         set
         {
            GetAttributeDataObject("Default").VariantValue = new I16Value(value);
         }
      }

      #endregion
   }

   /// <summary>
   /// Template, see DataObjectBase for details
   /// </summary>
   /// <typeparam name="T">Primitive type of the GenericListValue</typeparam>
   public class GenericListDataObject<T> : SimpleDataObjectBase where T : class, ICloneable
   {
      public GenericListDataObject() { _value = GenericListValue<T>.DefaultInstance; }
      public GenericListDataObject(System.Collections.Generic.IList<T> value) { _value = new GenericListValue<T>(value); }

      public override DataObjectTemplate StaticTemplate
      {
         get { return GetStaticTemplate; }
      }

      public static new DataObjectTemplate GetStaticTemplate
      {
         // Because _instance is a static field inside a generic class, each closed type such as
         // GenericListDataObject<string> gets its own template.
         get { return GenericListObjectStaticTemplate<T>.Instance(); }
      }

      private class GenericListObjectStaticTemplate<X> : DataObjectTemplate where X : class, ICloneable
      {
         private static GenericListObjectStaticTemplate<X> _instance = null;

         private GenericListObjectStaticTemplate()
         {
            Parent = DataObjectBase.GetStaticTemplate;
            Name = "GenericListObjectStaticTemplate";

            // The Default attribute is itself a list data object, and the Default getter below
            // reads its value through the indexer as a GenericListValue.
            AddAttribute("Default", new GenericListDataObject<X>());
         }

         public static DataObjectTemplate Instance()
         {
            if (_instance == null)
               _instance = new GenericListObjectStaticTemplate<X>();

            return _instance;
         }
      }

      #region Convenience typed accessors

      public T[] Value
      {
         get
         {
            // This is a direct cast, so a VariantValue of another type throws InvalidCastException
            // rather than yielding null as the Default getter does.
            return ((GenericListValue<T>)(VariantValue)).Value;
         }
         set
         {
            // An array is accepted here because T[] implements IList<T>, which the
            // GenericListValue<T> constructor takes.
            VariantValue = new GenericListValue<T>(value);
         }
      }

      /// <summary>
      /// Cast functions that handles the inherited value and attributes
      /// </summary>
      public void SetListValue(System.Collections.Generic.IList<T> value)
      {
         // Same effect as the Value setter, but takes any IList<T>, such as a List<T>, without
         // first turning it into an array.
         VariantValue = new GenericListValue<T>(value);
      }

      /// <summary>
      /// Get Length of Value Array
      /// </summary>
      public Int32 Length
      {
         // Reads through the Value getter, so a three-element list gives 3 and a wrong value type
         // throws InvalidCastException.
         get { return Value.Length; }
      }

      public T[] Default
      {
         get
         {
            // If the Default attribute value is not a GenericListValue of this T, the "as" yields
            // null and this line throws a NullReferenceException.
            return (this["Default"] as GenericListValue<T>).Value;
         }
         set
         {
            GetAttributeDataObject("Default").VariantValue =
                  new GenericListValue<T>(value);
         }
      }

      #endregion
   }

   /// <summary>
   /// Template, see DataObjectBase for details
   /// </summary>
   /// <typeparam name="T">Primitive type of the GenericListValue</typeparam>
   public class GenericPersistentListDataObject<T> : SimpleDataObjectBase where T : class, ICloneable, IPersistenceSerializer, new()
   {
      /// <summary>
      /// Same structure as GenericListDataObject&lt;T&gt;, but the elements must also implement
      /// IPersistenceSerializer and have a parameterless constructor, and values are stored as
      /// PersistentGenericListValue&lt;T&gt;.
      /// </summary>
      public GenericPersistentListDataObject() { _value = PersistentGenericListValue<T>.DefaultInstance; }
      public GenericPersistentListDataObject(System.Collections.Generic.IList<T> value) { _value = new PersistentGenericListValue<T>(value); }

      public override DataObjectTemplate StaticTemplate
      {
         get { return GetStaticTemplate; }
      }

      public static new DataObjectTemplate GetStaticTemplate
      {
         get { return GenericPersistentListObjectStaticTemplate<T>.Instance(); }
      }

      private class GenericPersistentListObjectStaticTemplate<X> : DataObjectTemplate where X : class, ICloneable, IPersistenceSerializer, new()
      {
         private static GenericPersistentListObjectStaticTemplate<X> _instance = null;

         private GenericPersistentListObjectStaticTemplate()
         {
            Parent = DataObjectBase.GetStaticTemplate;
            // Unlike the non-persistent template, this name matches the data object class rather
            // than ending in StaticTemplate.
            Name = "GenericPersistentListDataObject";

            AddAttribute("Default", new GenericPersistentListDataObject<X>());
         }

         public static DataObjectTemplate Instance()
         {
            if (_instance == null)
               _instance = new GenericPersistentListObjectStaticTemplate<X>();

            return _instance;
         }
      }

      #region Convenience typed accessors

      public T[] Value
      {
         get
         {
            // Direct cast: a VariantValue that is not a PersistentGenericListValue<T> throws
            // InvalidCastException.
            return ((PersistentGenericListValue<T>)(VariantValue)).Value;
         }
         set
         {
            VariantValue = new PersistentGenericListValue<T>(value);
         }
      }

      /// <summary>
      /// Cast functions that handles the inherited value and attributes
      /// </summary>
      public void SetListValue(System.Collections.Generic.IList<T> value)
      {
         VariantValue = new PersistentGenericListValue<T>(value);
      }

      /// <summary>
      /// Get Length of Value Array
      /// </summary>
      public Int32 Length
      {
         get { return Value.Length; }
      }

      public T[] Default
      {
         get
         {
            // Uses as, so an attribute value of another type leads to a NullReferenceException
            // here, as in the non-persistent Default getter.
            return (this["Default"] as PersistentGenericListValue<T>).Value;
         }
         set
         {
            GetAttributeDataObject("Default").VariantValue =
                  new PersistentGenericListValue<T>(value);
         }
      }

      #endregion
   }

}
//= PrireLin.Frameworks.DataObjects ============================================
