/*
 * Derives a NAMUR summary status from a system-diagnosis bit word (Arguments[0]) and the board's
 * mounting (Arguments[1]), and writes it to this dependency's enumeration data object. Redundant
 * boards use a different failure mask than other boards. One redundant bit combination also swaps
 * an icon in the diagnosis object's enumeration entries. On every call the entries are either
 * replaced with that modified copy or regenerated from ESystemDiagnosis.
 */
namespace Zenlavex.Components.DeviceModel.Container
{
  using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
  using Zenlavex.Components.DeviceModel.DataObjects;
  using PrireLin.DataTypes;
  using BrinoLin.BasicDataTypes;
  using PrireLin.Frameworks.DataObjects;
  using PrireLin.Infrastructure.Helper;
  using PrireLin.Services.Application.DataAccess;
  using PrireLin.Frameworks.DataObjects.Framework;

  class SystemSummaryStatusDependency : ArgumentListeningDependencyBase
  {
    public override void PerformDbCChecks()
    { }

    public override void Calculate(object sender)
    {
      BitEnumerationDataObject systemDiag = this.Arguments[0] as BitEnumerationDataObject;
      bool changed = false;

      // An unsynchronized diagnosis source gives the default status and marks the result
      // unsynchronized as well.
      if(systemDiag.IsSourceSynchronized)
      {
        uint value = systemDiag.Value;
        EMountingInfo mounting = (EMountingInfo)((I32Value)Arguments[1].VariantValue).Value;
        bool redundant = mounting == EMountingInfo.RedundantBoardLeft || mounting == EMountingInfo.RedundantBoardRight;
        ENamurStatus status = ENamurStatus.Ok;
        // Later checks override earlier ones, so the last matching mask wins. For 0x8100 on a
        // non-redundant board, 0x4300 matches and gives OutOfSpecification, then 0x8000 gives
        // FunctionCheck, and 0x2050 does not match, so FunctionCheck remains.
        if((value & 0x4300) != 0)
          status = ENamurStatus.OutOfSpecification;
        if((value & 0x8000) != 0)
          status = ENamurStatus.FunctionCheck;

        if(redundant)
        {
          if ((value & 0x207A) != 0)
            status = ENamurStatus.Failure;
          // Both bits together, for example in 0x0081, which has no 0x207A bit, force Failure.
          // They also give the 0x0080 entry the failure image, set on cloned entries rather than
          // on the array read from systemDiag.
          if((value & 0x0001) != 0 && (value & 0x0080) != 0)
          {
            status = ENamurStatus.Failure;
            BitEnumerationListEntry[] enumEntries = systemDiag.EnumEntries.Value;
            BitEnumerationListEntry[] newEntries = new BitEnumerationListEntry[enumEntries.Length];
            for(int i = 0; i < enumEntries.Length; ++i)
            {
              newEntries[i] = enumEntries[i].Clone() as BitEnumerationListEntry;
              if(newEntries[i].Value.Value == 0x0080)
                newEntries[i].Image = new LocalizedImageValue("Namur.Icons", "DeviceStatus.Failure", "fe7a6a7e-4682-4f4c-bf54-e9c3e3b11bad");
            }
            systemDiag.EnumEntries = new BitEnumerationListValue(newEntries);
            changed = true;
          }
        }
        else
        {
          if((value & 0x00002050) != 0)
            status = ENamurStatus.Failure;
        }
        (DataObject as GenericNonExtendableEnumerationDataObject<ENamurStatus>).Value = status;
        ((IDataObjectStateWritable)DataObject).IsSourceSynchronized = true;
      }
      else
      {
        (DataObject as GenericNonExtendableEnumerationDataObject<ENamurStatus>).Value = default(ENamurStatus);
        ((IDataObjectStateWritable)DataObject).IsSourceSynchronized = false;
      }

      // Regenerating the list here drops the swapped icon once the condition ends or the source is
      // unsynchronized.
      if (!changed)
        systemDiag.EnumEntries = new BitEnumerationListValue(EnumListGenerator.CreateBitEnumerationList(typeof(ESystemDiagnosis)));
    }
  }
}
