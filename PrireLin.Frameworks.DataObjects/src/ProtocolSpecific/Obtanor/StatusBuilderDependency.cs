/*
 * Builds a status text for a localized string target from two enumeration arguments. It calculates
 * only when every argument is source synchronized and has neither constraints nor dependencies
 * marked as not calculatable.
 */
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using BrinoLin.BasicDataTypes;
using PrireLin.Services.ProtocolSpecific.Obtanor;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor
{
   public class StatusBuilderDependency : ArgumentListeningDependencyBase<LocalizedStringDataObject, EnumerationDataObjectBase, EnumerationDataObjectBase>
   {
      #region IDependency Members

      public override bool Calculatable()
      {
         foreach (IAttribute arg in Arguments)
         {
            if (!arg.IsSourceSynchronized || arg.ConstraintsNotCalculatable || arg.DependenciesNotCalculatable)
               return false;
         }

         return true;
      }

      public override void Calculate(object sender)
      {
         LocalizedStringValue rawText = Argument1.LabelValue;
         LocalizedStringValue helpText = Argument2.LabelValue;
         // The limits check reads Argument2's Value cast to EValueLimits, from the same argument
         // that supplies the help text.
         EValueLimits limits = (EValueLimits)Argument2.Value;

         // With Unknown limits the target gets Argument1's label alone; otherwise both labels are
         // combined, so labels A and B become "A (B)". Both branches pass the same flag arguments.
         if (limits == EValueLimits.Unknown)
         {
            TargetObject.SetVariantValueAndFlags(rawText, 
               EDataObjectFlags.None, EDataObjectFlags.SessionModified | EDataObjectFlags.NotSourceSynchronized);
            return;
         }
         TargetObject.SetVariantValueAndFlags(new LocalizedStringValue( 
            new BrinoLin.Infrastructure.Localization.UnlocalizedString("{0} ({1})", rawText, helpText)),
            EDataObjectFlags.None, EDataObjectFlags.SessionModified | EDataObjectFlags.NotSourceSynchronized);
      }

      #endregion

   }
}
