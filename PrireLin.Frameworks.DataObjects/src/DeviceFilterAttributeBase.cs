/*
 * Base for decorator attributes that build a filter from a type and constructor arguments, then
 * place it at a fixed position in a data object's DeviceFilter chain.
 */
using System;

using PrireLin.Frameworks.DataObjects.Framework;


namespace PrireLin.Frameworks.DataObjects
{
	public abstract class DeviceFilterAttributeBase : DataObjectDecoratorAttributeBase
	{
		private IFilter _filter;
		private int _position;

		protected DeviceFilterAttributeBase(int position, Type filterType, params object[] filterArgs)
		{
			if (filterArgs == null)
				this._filter = Activator.CreateInstance(filterType) as IFilter;
			else
				this._filter = Activator.CreateInstance(filterType, filterArgs) as IFilter;

			this._position = position;
		}

		public override void ApplyToDataObject(IDataObjectBase dataObject)
		{
			FilterChain filterChain = ((dataObject.GetAttributeDataObject("DeviceFilter").VariantValue as ObjectValue).Value) as FilterChain;

			// The indexer pads the chain up to this position; an occupied slot fails its
			// assertion.
			filterChain[this._position] = this._filter;
		}
	}
}
