/*
 * Lets a class or field carry an error help text: the string "ErrorHelp" and a
 * LocalizedStringValue built from the five arguments go to DynamicValueInitializerAttributeBase
 * instead of the constant initializer base, at most once per target.
 */
using System;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.DataObjects
{
   [AttributeUsage ( AttributeTargets.Class | AttributeTargets.Field, AllowMultiple=false )]
   public sealed class DynamicErrorHelpAttribute
         :  DynamicValueInitializerAttributeBase 
   {
      public DynamicErrorHelpAttribute ( string ns, string id, string uuid, string defaultText, string metaInfo ) 
         : base ( "ErrorHelp", new LocalizedStringValue ( ns, id, uuid, defaultText, metaInfo ) )
      {
      }
   }
}
