/*
 * Lets a class or field carry an error help text: the string "ErrorHelp" and a
 * LocalizedStringValue built from the five constructor arguments go to
 * ConstantValueInitializerAttributeBase, at most once per target.
 */
using System;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.Infrastructure.DesignByContract ;

namespace PrireLin.Frameworks.DataObjects
{
   [AttributeUsage ( AttributeTargets.Class | AttributeTargets.Field, AllowMultiple=false )]
   public sealed class ConstantErrorHelpAttribute
         :  ConstantValueInitializerAttributeBase 
   {
      public ConstantErrorHelpAttribute ( string ns, string id, string uuid, string defaultText, string metaInfo ) 
         : base ( "ErrorHelp", new LocalizedStringValue ( ns, id, uuid, defaultText, metaInfo ) )
      {
      }
   }
}
