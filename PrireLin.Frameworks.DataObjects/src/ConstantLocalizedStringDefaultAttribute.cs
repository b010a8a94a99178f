/*
 * Attribute for a class or field that supplies a constant default: its five strings are passed in
 * order into a LocalizedStringValue, which is handed to ConstantDefaultInitializerAttributeBase.
 */
using System;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.DataObjects
{
   [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
   public sealed class ConstantLocalizedStringDefaultAttribute : ConstantDefaultInitializerAttributeBase
   {
      public ConstantLocalizedStringDefaultAttribute(string ns, string id, string uuid, 
         string defaultText, string metaInfo)
         : base(new LocalizedStringValue(ns, id, uuid, defaultText, metaInfo))
      {}
   }
}
