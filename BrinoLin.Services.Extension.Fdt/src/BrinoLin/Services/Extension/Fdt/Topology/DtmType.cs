using System;
using System.Collections;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;


namespace BrinoLin.Services.Extension.Fdt.Topology
{
  /// <summary>
  /// Represents the static data of a DTM
  /// </summary>
  [Serializable()]
  public class DtmType : CustomHashDataServiceParameterBase
  {
    public readonly string Name;

    public readonly string Vendor;

    public readonly string Version;

	  /// <summary>
	  /// Needed if it is a General device DTM.
	  /// </summary>
	  public readonly string Descriptor;

    /// <summary>
    /// Not part of the hash, so two types that differ only in date or name hash alike when their
    /// information documents match.
    /// </summary>
    public readonly DateTime Date;

	  /// <summary>
	  /// Needed if it is a General device DTM.
	  /// </summary>
	  public readonly uint? ManufacturerId;

	  /// <summary>
	  /// Needed if it is a General device DTM.
	  /// </summary>
	  public readonly uint? DeviceTypeId;

	  /// <summary>
	  /// Needed if it is a General device DTM.
	  /// </summary>
	  public readonly string SubDeviceType;

    public readonly BusCategory[] BusCategories;

    /// <summary>
    /// The XML document of the DTM informations
    /// </summary>
    public readonly string DtmInformationXmlDocument;

    /// <summary>
    /// Shorthand for a DTM that is not a general device DTM: descriptor, manufacturer id, device
    /// type id and sub device type are all left null.
    /// </summary>
    public DtmType(
      string dtmInformationXmlDocument,
      string name,
      string vendor,
      string version,
      DateTime date,
      BusCategory[] busCategories)
      : this(
        dtmInformationXmlDocument, name, vendor, version, null, date, null, null, null, busCategories)
    {
    }

    /// <summary>
    /// Full constructor; the general-device fields stay null for other DTM kinds.
    /// </summary>
    public DtmType(
      string dtmInformationXmlDocument,
      string name,
      string vendor,
      string version,
      string descriptor,
      DateTime date,
      uint? manufacturerId,
      uint? deviceTypeId,
      string subDeviceType,
      BusCategory[] busCategories)
    {
			// The information document is the only field checked here, because it alone feeds the
			// hash; every other field may be null.
			DbC.Require(this, !string.IsNullOrEmpty(dtmInformationXmlDocument),"Value cannot be null or empty");
      DtmInformationXmlDocument = dtmInformationXmlDocument;

      Name = name;
      Vendor = vendor;
      Version = version;
      Descriptor = descriptor;
      Date = date;
      ManufacturerId = manufacturerId;
      DeviceTypeId = deviceTypeId;
      SubDeviceType = subDeviceType;

      BusCategories = busCategories;
    }

    /// <summary>
    /// Returns true only when a category with the given Guid is marked Required. A null CommType or
    /// Supported counts as not required, and an empty array gives false.
    /// </summary>
    public bool IsBusCategoryRequired(Guid busCategory)
    {
      // BusCategories is not checked in the constructor, so a null array throws here rather than
      // returning false.
      foreach (BusCategory category in BusCategories)
        if ((category.Category.Equals(busCategory)))
          if (category.CommType != null)
            if (category.CommType == BusCategory.CommunicationType.Required)
              return true;

      return false;
    }

    /// <summary>
    /// Collect interesting values needed for hashing
    /// </summary>
    /// <param name="customHashFields">An array of hash relevant object to be hashed</param>
    protected override void OnGetHashData(ArrayList customHashFields)
    {
      // add info which influence the hash
      customHashFields.Add(DtmInformationXmlDocument);
    }
  }
}
