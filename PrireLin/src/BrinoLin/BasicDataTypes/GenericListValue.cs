using System;
using System.ComponentModel;
using System.Collections.Generic;

using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.BasicDataTypes {
	/// <summary>
	/// Special implementation of <see cref="IGenericValue{T}"/> that represents a ordered list of <see cref="IValidValue"/>s.
	/// </summary>
	/// <typeparam name="T">The list entries type.</typeparam>
	[Serializable]
	public sealed class GenericListValue<T> : GenericListValueBase<T> 
		where T : class, ICloneable {
		/// <summary>
		/// Compile-time blocked; use DefaultInstance instead of this constructor.
		/// </summary>
		[Obsolete("Use static DefaultInstance property to get an empty class instance insead of parameterless constructor!", true)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public GenericListValue() { }

		public GenericListValue(IList<T> values) : base(values) { }

		/// <summary>
		/// The clone wraps the base's cloned values, so it does not share entries with the
		/// original.
		/// </summary>
		public override object Clone() {
			return new GenericListValue<T>(CloneInternal());
		}

		public static readonly GenericListValue<T> DefaultInstance = new GenericListValue<T>(DefaultValue);
	}
}
