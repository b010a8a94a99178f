using System;
using System.Collections;
using BrinoLin.BasicDataTypes;

namespace PrireLin.DataTypes
{
	/// <summary>
	/// A value as exchanged with the device, together with the communication context it was read
	/// or is to be written with.
	/// </summary>
	[Serializable]
	public class CoDIADeviceValue : CustomHashDataServiceParameterBase
	{
		public readonly CoDIAValue Value;
		public readonly IDictionary Context;

		public CoDIADeviceValue(CoDIAValue value, IDictionary context)
		{
			Value = value;
			Context = context;
		}

		public override string ToString()
		{
			return (Value != null ? Value.ToString() : "<NULL>") + " [" + Context + "]";
		}

		protected override void OnGetHashData(ArrayList customHashFields)
		{
			customHashFields.Add(Value);
			customHashFields.Add(Context);
		}
	}
}
