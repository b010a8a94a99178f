/*
 * Declares attributes placed on data object classes or fields, each allowed at most once per
 * target. The initializer attributes build one value from their arguments and hand it to a
 * Constant or Dynamic base class. Some also pass a key such as "AbsMin", "AbsMax" or
 * "DateTimeMinValueDisplayString"; the default attributes pass the value alone. The attributes
 * keep no state of their own, so what the value does depends on those base classes. The single
 * decorator sets FireEventOnEveryWrite on the data object it is applied to.
 */
using System;

using PrireLin.Frameworks.DataObjects.Framework;

using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.DataObjects
{
	#region Initializer attributes
	/// <summary>
	/// Wraps the byte in a U8Value and passes it with the key "AbsMin"; the key string must match
	/// the one the base class looks up.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
	public sealed class DynamicU8AbsMinAttribute : DynamicValueInitializerAttributeBase
	{
		public DynamicU8AbsMinAttribute(byte value)
			: base("AbsMin", new U8Value(value))
		{ }
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
	public sealed class ConstantU8AbsMaxAttribute : ConstantValueInitializerAttributeBase
	{
		public ConstantU8AbsMaxAttribute(byte value)
			: base("AbsMax", new U8Value(value))
		{ }
	}

	/// <summary>
	/// Same key and value as the Constant AbsMax attribute; the only difference is the Dynamic base
	/// class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
	public sealed class DynamicU8AbsMaxAttribute : DynamicValueInitializerAttributeBase
	{
		public DynamicU8AbsMaxAttribute(byte value)
			: base("AbsMax", new U8Value(value))
		{ }
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
	public sealed class ConstantDateTimeDefaultAttribute : ConstantDefaultInitializerAttributeBase
	{
		/// <summary>
		/// The ticks are the 100-nanosecond intervals counted by System.DateTime, so the resulting
		/// Kind is Unspecified. A value outside DateTime's range throws ArgumentOutOfRangeException
		/// when the attribute is instantiated.
		/// </summary>
		public ConstantDateTimeDefaultAttribute(long initialTicks)
			: base(new DateTimeValue(new System.DateTime(initialTicks)))
		{ }

		/// <summary>
		/// The optional parts default to zero, so passing only year, month and day gives midnight
		/// of that day. An invalid combination such as month 13 throws ArgumentOutOfRangeException.
		/// </summary>
		public ConstantDateTimeDefaultAttribute(int year, int month, int day, int hour = 0, int minute = 0, int second = 0, int millisecond = 0)
			: base(new DateTimeValue(new System.DateTime(year, month, day, hour, minute, second, millisecond)))
		{ }
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
	public sealed class DynamicDateTimeDefaultAttribute : DynamicDefaultInitializerAttributeBase
	{
		public DynamicDateTimeDefaultAttribute(long initialTicks)
			: base(new DateTimeValue(new System.DateTime(initialTicks)))
		{ }

		public DynamicDateTimeDefaultAttribute(int year, int month, int day, int hour = 0, int minute = 0, int second = 0, int millisecond = 0)
			: base(new DateTimeValue(new System.DateTime(year, month, day, hour, minute, second, millisecond)))
		{ }
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
	public sealed class ConstantDateTimeMinValueDisplayStringAttribute : ConstantValueInitializerAttributeBase
	{
		/// <summary>
		/// The five strings go unchanged into a LocalizedStringValue under the
		/// "DateTimeMinValueDisplayString" key.
		/// </summary>
		public ConstantDateTimeMinValueDisplayStringAttribute(string ns, string id, string uuid, string defaultText, string metaInfo)
			: base("DateTimeMinValueDisplayString", 
			new LocalizedStringValue(ns, id, uuid, defaultText, metaInfo))
		{ }
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
	public sealed class DynamicDateTimeMinValueDisplayStringAttribute : DynamicValueInitializerAttributeBase
	{
		public DynamicDateTimeMinValueDisplayStringAttribute(string ns, string id, string uuid, string defaultText, string metaInfo)
			: base("DateTimeMinValueDisplayString", 
			new LocalizedStringValue(ns, id, uuid, defaultText, metaInfo))
		{ }
	}

	#endregion

	#region Data Object attributes
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
	public sealed class FireEventOnEveryWriteAccessAttribute : DataObjectDecoratorAttributeBase
	{
		public override void ApplyToDataObject(IDataObjectBase dataObject)
		{
			// Records are rejected by contract before the cast. If the object does not implement
			// IDataObjectStateWritable, the cast throws InvalidCastException.
			DbC.Require(this, !dataObject.IsRecord, "FireEventOnEveryWriteAccess does not work on records");
			((PrireLin.Frameworks.DataObjects.Framework.IDataObjectStateWritable)dataObject).FireEventOnEveryWrite = true;
		}
	}
	#endregion



}
