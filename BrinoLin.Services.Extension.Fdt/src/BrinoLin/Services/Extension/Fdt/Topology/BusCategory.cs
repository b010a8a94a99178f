using System;
using System.Collections;
using BrinoLin.BasicDataTypes;


namespace BrinoLin.Services.Extension.Fdt.Topology
{
  [Serializable()]
  public class BusCategory : CustomHashDataServiceParameterBase
  {
    /// <summary>
    /// Leaving CommType null means neither Required nor Supported was stated, which differs from
    /// either value.
    /// </summary>
    public enum CommunicationType
    {
      Required,
      Supported
    }

    public readonly string Name;

    public readonly Guid Category;

    public readonly CommunicationType? CommType;

    public BusCategory(string name, Guid category, CommunicationType? communicationType = null)
    {
      Name = name;
      Category = category;
      CommType = communicationType;
    }


    /// <summary>
    /// Collect interesting values needed for hashing
    /// </summary>
    /// <param name="customHashFields">An array of hash relevant object to be hashed</param>
    protected override void OnGetHashData(ArrayList customHashFields)
    {
      // add info which influence the hash
      customHashFields.Add(Name);
      customHashFields.Add(Category);
      // A null CommType is left out of the hash, so a category without a communication type hashes
      // on name and Guid alone.
      if (CommType != null)
        customHashFields.Add(CommType);
    }
  }
}
