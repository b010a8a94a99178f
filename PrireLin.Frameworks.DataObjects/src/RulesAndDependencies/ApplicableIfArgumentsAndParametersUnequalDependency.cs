/*
 * Makes a data object or record applicable only when the comparison reports NoneEqual. The
 * attribute hands the same argument array to ArgumentsOf and ParametersOf and passes both, with
 * the dependency type, to ParameterDependencyAttribute. Create can mark the target not applicable
 * first, then lets the base build the dependency and copies CalculateWhenDataObjectFires onto it.
 * The dependency later receives a ComparisonResult from XIfArgumentsAndParametersYDependencyBase
 * and writes applicability.
 */
using System;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
   [AttributeUsage ( AttributeTargets.Class | AttributeTargets.Field, AllowMultiple=false )]
   public sealed class ApplicableIfArgumentsAndParametersUnequalAttribute
      : ParameterDependencyAttribute
   {
      /// <summary>
      /// The data object paths followed by as many parameters, e.g. ("A", "B", 0, 0).
      /// </summary>
      public ApplicableIfArgumentsAndParametersUnequalAttribute(params object[] argumentsAndParameters)
         : this(EConstraintDependencyUsage.Both, argumentsAndParameters)
      {
      }

      /// <summary>
      /// The params-only constructor forwards here with EConstraintDependencyUsage.Both.
      /// </summary>
      public ApplicableIfArgumentsAndParametersUnequalAttribute(EConstraintDependencyUsage usage, params object[] argumentsAndParameters)
         : base(typeof(ApplicableIfArgumentsAndParametersUnequalDependency), usage, ParametersOf(argumentsAndParameters), ArgumentsOf(argumentsAndParameters))
      {
      }

      /// <summary>
      /// Copied in Create onto the new dependency's CalcWhenDataObjectFires.
      /// </summary>
      public bool	CalculateWhenDataObjectFires;
      /// <summary>
      /// Left at the bool default of false, Create marks the target not applicable before the first
      /// comparison.
      /// </summary>
      public bool	IsInitiallyApplicable;

      public override ConstraintAndDependencyBase Create ( IAttribute dataObject, IDataObjectTreeNode tree )
      {
         // supress indicators at startup
         if (!IsInitiallyApplicable)
         {
            // Records keep applicability in RecordIsApplicable, other data objects in their state
            // flags, so IsRecord picks which to write.
            if (((IDataObjectParent)dataObject).IsRecord)
               (dataObject as IRecordDataObjectBase).RecordIsApplicable = false;
            else
               (dataObject as IDataObjectStateWritable).IsNotApplicable = true;
         }

         // The dependency type passed to the base constructor derives from
         // XIfArgumentsAndParametersYDependencyBase, which this cast relies on.
         XIfArgumentsAndParametersYDependencyBase result = (base.Create(dataObject, tree) as XIfArgumentsAndParametersYDependencyBase);
         result.CalcWhenDataObjectFires = CalculateWhenDataObjectFires;
         return result;
      }
   }

   internal class ApplicableIfArgumentsAndParametersUnequalDependency
      : XIfArgumentsAndParametersYDependencyBase
   {
      protected override void SetTargetObjectAttributes ( ComparisonResult comparisonResult, int equal, int count )
      {
         // Only NoneEqual gives true; AllEqual or any other result gives false; equal and count
         // are unused.
         if (((IDataObjectParent)this.DataObject).IsRecord)
            (this.DataObject as IRecordDataObjectBase).RecordIsApplicable = (comparisonResult == ComparisonResult.NoneEqual);
         else
            (this.DataObject as IDataObjectStateWritable).IsApplicable = comparisonResult == ComparisonResult.NoneEqual;
      }
   }
}
