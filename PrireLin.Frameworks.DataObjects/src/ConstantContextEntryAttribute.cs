using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
  /// <summary>
  /// Use this attribute to define a constant context entry.
  /// </summary>
  [System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Field, AllowMultiple = true)]
  public sealed class ConstantContextEntryAttribute : ContextEntryAttributeBase
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ConstantContextEntryAttribute"/> class.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="value">The default value.</param>
    public ConstantContextEntryAttribute(string key, object value) : base(key, value)
    {
    }

    /// <summary>
    /// The key given as a communication-context entry; its name is the key.
    /// </summary>
    public ConstantContextEntryAttribute(PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.EContextEntry key, object value) : this(key.ToString(), value)
    {
    }

    /// <summary>
    /// Applies the attribute to a IDataObject.
    /// </summary>
    /// <param name="dataObject">The dataobject.</param>
    public override void ApplyToDataObject(IDataObjectBase dataObject)
    {
      // The DataObjectContext attribute must exist on the template before the base class adds this
      // key and value to it. If the calls were swapped, the base step would run without that
      // container.
      dataObject.Template.CreateDataObjectOnTemplate("DataObjectContext");
      base.ApplyToDataObject(dataObject);
    }
  }
}
