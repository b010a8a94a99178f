/*
 * Keeps a data object's write permission and help text in step with the cyclic-parameters-locked
 * bit of a system-diagnosis argument. While the bit is set, the object is read-only and shows a
 * lock help text. When the bit clears, writing is enabled again and the saved help text is put
 * back.
 */
namespace Zenlavex.Components.DeviceModel.Container
{
  using BrinoLin.BasicDataTypes;
  using BrinoLin.Infrastructure.DesignByContract;
  using Zenlavex.Components.DeviceModel.DataObjects;
  using PrireLin.DataTypes;
  using PrireLin.Frameworks.DataObjects;
  using PrireLin.Frameworks.DataObjects.Framework;
  using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
  class CyclicParameterWriteProtectedDependency : ArgumentListeningDependencyBase
  {
    /// <summary>
    /// Help text from before the first lock. It stays null until then, so an unlock with nothing
    /// saved leaves Help unchanged.
    /// </summary>
    private LocalizedStringValue originalText;

    public override void PerformDbCChecks()
    {
      // Calculate casts Arguments[0] to BitEnumerationDataObject, so only null or that type passes
      // this check.
      DbC.Require(this, this.Arguments[0]==null || this.Arguments[0] is BitEnumerationDataObject, "Jonas screwed up a private dependency");
    }

    public override void Calculate(object sender)
    {
      IDataObjectBase dao = DataObject as IDataObjectBase;
      // With no argument bound, neither writability nor help text changes.
      if(Arguments[0]!=null)
      {
        ESystemDiagnosis systemDiagnosis = (ESystemDiagnosis)((BitEnumerationDataObject)this.Arguments[0]).Value;
        if ((systemDiagnosis & ESystemDiagnosis.CyclicParametersLocked) != 0)
        {
          ((IDataObjectStateWritable)dao).IsDAWritable = false;
          // Saving only while still null keeps a repeated locked calculation from storing the lock
          // text as the original.
          if(originalText == null) originalText = dao.Help;
          dao.Help = new LocalizedStringValue("Sk3DeviceModel.Strings", "CyclicParameterWriteLockedHelp", "f2b68800-9b1c-46f1-bd79-428894ac12d7", "This parameters is write locked because the device was parameterized via Obtanor UserPrm settings. See Cyclic Parameters Write Locked in System Diagnosis.", "Helptext shown when a cyclic parameter is write locked");
        }
        else
        {
          ((IDataObjectStateWritable)DataObject).IsDAWritable = true;
          if (originalText != null) dao.Help = originalText;
        }
      }
    }
  }
}
