/*
 * Attribute for a class or field that supplies a dynamic default: its five strings build a
 * LocalizedStringValue that is handed to DynamicDefaultInitializerAttributeBase.
 */
using System;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.DataObjects
{
   [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple=false)]
   public sealed class DynamicLocalizedStringDefaultAttribute : DynamicDefaultInitializerAttributeBase
   {
      public DynamicLocalizedStringDefaultAttribute(string ns, string id, string uuid, 
         string defaultText, string metaInfo)
         : base(new LocalizedStringValue(ns, id, uuid, defaultText, metaInfo)) {}
   }
}
