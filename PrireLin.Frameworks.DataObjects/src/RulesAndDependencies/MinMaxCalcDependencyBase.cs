/*
 * Sets a numeric destination data object to the smallest or largest value among its arguments. The
 * base class checks preconditions and turns the arguments into NumericType values; subclasses only
 * pick the winner in CalculateInternal, and the base assigns a Clone of it to the destination.
 */
using System;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
   public abstract class MinMaxCalcDependencyBase : ArgumentListeningDependencyBase
   {
      #region IDependency Members



      public override void PerformDbCChecks()
      {
         // Needs at least two arguments, each with the same runtime value type as the numeric,
         // writable destination, so comparisons are always between values of one type.
         DbC.Require(this, Arguments.Length >= 2, "MinCalcDependency requires at least two arguments"); 
         DbC.Require(this, this.DataObject.VariantValue is NumericType, "Destination values shall be from type Numeric");
         foreach (IAttribute att in Arguments)
            DbC.Require(this, att.VariantValue.GetType() == this.DataObject.VariantValue.GetType(), "Source values shall have same type as destination value");
         DbC.Require(this, this.DataObject.Writable, "Destination data object must be writeable");
      }

      public override void Calculate(object sender)
      {
         NumericType[] numberArguments = new NumericType[Arguments.Length];
         for (int i = 0; i < numberArguments.Length; i++)
            numberArguments[i] = Arguments[i].VariantValue as NumericType;

         DbC.Assert(this, numberArguments.Length > 0, "No dataobjects found which can be used for Min/Max-calculation");
         DataObject.VariantValue = CalculateInternal(numberArguments).Clone() as CoDIAValue;
      }

      #endregion

      protected abstract CoDIAValue CalculateInternal(params NumericType[] args);

   }

   public class MinCalcDependency : MinMaxCalcDependencyBase
   {
      protected override CoDIAValue CalculateInternal(params NumericType[] args)
      {
         // Starting from the first argument and replacing it only on a strictly smaller value
         // keeps the first of equal minima; for 3, 7, 5 the result is 3.
         CoDIAValue min = args[0];
         foreach (NumericType o in args)
         {
            if (o.CompareTo(min) < 0)
               min = o;
         }
         return min;
      }
   }

   public class MaxCalcDependency : MinMaxCalcDependencyBase
   {
      protected override CoDIAValue CalculateInternal(params NumericType[] args)
      {
         // Mirror of MinCalcDependency: for 3, 7, 5 the result is 7, and the first of equal maxima
         // is kept.
         CoDIAValue max = args[0];
         foreach (NumericType o in args)
         {
            if (o.CompareTo(max) > 0)
               max = o;
         }
         return max;
      }
   }
}
