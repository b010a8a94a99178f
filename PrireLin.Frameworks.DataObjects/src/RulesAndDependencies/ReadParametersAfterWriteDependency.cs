/*
 * Hands its arguments to the target instead of calculating anything. AddArguments lets the base
 * collect them, asserts each is a data object, copies them into an IDataObjectBase array stored in
 * the target's ReadParametersAfterWrite, and then empties Arguments. Calculatable always returns
 * true and Calculate does nothing.
 */
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;

namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
   internal sealed class ReadParametersAfterWriteDependency
      : ExtendedListeningDependencyBase
   {
      public override void AddArguments()
      {
         base.AddArguments ();
         foreach (IAttribute dobj in Arguments)
            DbC.Assert (this, dobj.IsDataObject, "Dependent parameters can only be data objects");
         IDataObjectBase[] newArgs = new IDataObjectBase [ this.Arguments.Length ];
         this.Arguments.CopyTo (newArgs, 0);
         (this.DataObject as IDataObjectBase).ReadParametersAfterWrite = newArgs;
         this.Arguments = new IAttribute [ 0 ];
      }
      
      public override void PerformDbCChecks ()
      {
         // Only a data object target has ReadParametersAfterWrite for AddArguments to set.
         DbC.Assert ( this, this.DataObject.IsDataObject, "Target must be an DataObject" );
      }
      
      public override bool Calculatable ()
      {
         return true;
      }
      
      public override void Calculate (object sender)
      {
      }
   }
}
