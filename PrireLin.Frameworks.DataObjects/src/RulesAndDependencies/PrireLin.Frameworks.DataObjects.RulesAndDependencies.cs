using System;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
   /// <summary>
   /// This attribute is set on a dataObject that uses it in a rule.
   /// 
   /// This attribute is suppleted itself by a dependency. The dependency uses the dataObject
   /// and the attribute, when they are created. The dependency is instantiated via instance
   /// compilation.
   /// </summary>
   [AttributeUsage(AttributeTargets.Field, AllowMultiple=false)]
   public sealed class RequiredCapabilitiesAttribute : DependencyAttribute
   {
      private readonly ulong _capabilities;

      public RequiredCapabilitiesAttribute(ulong capabilities)
         : base(typeof(RequiredCapabilitiesDependency), "$.Capabilities")
      { _capabilities = capabilities; }

      public override ConstraintAndDependencyBase Create(IAttribute dataObject, IDataObjectTreeNode tree)
      {
         ConstraintAndDependencyBase o = base.Create(dataObject, tree);

         RequiredCapabilitiesDependency instance = o as RequiredCapabilitiesDependency;
         // The base factory builds the dependency by type, so the mask from the attribute is
         // copied onto it here.
         instance.Capabilities = _capabilities;

         return instance;
      }

      private class RequiredCapabilitiesDependency : ArgumentListeningDependencyBase
      {
         public ulong Capabilities;

         public override void PerformDbCChecks() {/* no DbCs here */}

         public override void Calculate(Object sender)
         {
            IDataObjectBase doo = this.DataObject as IDataObjectBase;
            Boolean isNotApplicable;
            // The argument must be a CapabilitiesDataObject, because a null from the "as" makes
            // the next line throw.
            CapabilitiesDataObject capabilities = this.Arguments[0] as CapabilitiesDataObject;

            // The parameter is applicable when it shares at least one bit with the device
            // capabilities, so a required mask of 0 always disables it.
            if ((capabilities.Value & Capabilities) == 0) isNotApplicable = true; else isNotApplicable = false;

            // technically only one way to disable the dataobject can be used; if both record or state are available,
            // then use the IsRecord flag of the dataobject to chose the correct field to set

            if (doo.IsRecord)
               (doo as IRecordDataObjectBase).RecordIsNotApplicable = isNotApplicable;
            else
               doo.IsNotApplicable = isNotApplicable;

            // only change the accessdenied flags when it's a writable parameter
            if (doo.IsDeviceParameter && !doo.IsVirtualDeviceParameter)
               doo.IsDeviceAccessDenied = isNotApplicable;
         }

         protected override bool NeedsCalculate(object sender, IPublishingReasons reason, object argument)
         {
            // Recalculates only on value changes, so changes of other attributes on the
            // capabilities object are ignored.
            return reason.ValueChanged;
         }
      }
   }
}
//= PrireLin.Frameworks.DataObjects.RulesAndDependencies =======================
