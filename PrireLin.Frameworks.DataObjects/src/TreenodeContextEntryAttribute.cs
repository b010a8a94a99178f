using System;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
   /// <summary>
   /// Instances of this attribute may be set to any class derived from DataObjectBase in 
   /// order to supply tree server context entries.
   /// </summary>
   [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
   public class TreenodeContextEntryAttribute : DataObjectFrameworkAttributeBase, ITreenodeDecoratorAttribute
   {
      /// <summary>
      /// Several of these attributes may sit on one class, each adding a separate context entry.
      /// </summary>
      private string _name;
      private object _value;

      public TreenodeContextEntryAttribute(string name, object value)
         : base()
      {
         _name = name;
         _value = value;
      }

      #region ITreenodeDecoratorAttribute Members

      public void ApplyToTreenode(IDataObjectTreeNode treenode)
      {
         // A later attribute using the same name may overwrite an earlier entry, depending on how
         // SetContext handles duplicates.
         treenode.SetContext(_name, _value);
      }

      #endregion

      public override int CompareTo(object obj)
      {
         // All instances compare as equal, so no ordering between them is implied.
         return 0;
      }
   }

   /// <summary>
   /// Instances of this attribute may be set to any class derived from DataObjectBase in 
   /// order to supply tree server context entries for communication
   /// </summary>
   [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
   public sealed class TreenodeCommContextAttribute : TreenodeContextEntryAttribute
   {
      /// <summary>
      /// Narrows the value to a string for communication context entries.
      /// </summary>
      public TreenodeCommContextAttribute(string name, string value)
         :base(name, value)
      {	
      }
   }

}
