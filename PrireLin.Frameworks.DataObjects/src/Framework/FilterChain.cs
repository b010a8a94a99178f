/*
 * Keeps filters in indexed slots and runs a value through them, first to last on Forward and last
 * to first on Reverse. Slots may be filled out of order, which is why Check asserts there are no
 * gaps and that neighbouring types match.
 */
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using System.Collections;

namespace PrireLin.Frameworks.DataObjects.Framework
{
	internal sealed class FilterChain : FilterBase
	{
		private readonly ArrayList _filters;

		public FilterChain()
		{
			this._filters = new ArrayList();
		}

		public IFilter this[int position]
		{
			get
			{
				return this._filters[position] as IFilter;
			}
			set
			{
				// Pads with null up to the index. On an empty chain, position 3 adds four nulls
				// for slots 0 to 3 and stores at 3, while slots 0 to 2 stay empty until filled.
				for (int i = Count; i <= position; i++)
					this._filters.Add(null);
				DbC.Assert(this, this[position] == null, "Already a filter at desired position");
				this._filters[position] = value;
			}
		}

		private int Count
		{
			get
			{
				return this._filters.Count;
			}
		}


		public override void Check()
		{
			// iterate over all filters in the filter chain and check
			// for types. Check, that we have no gaps and that all filters
			// are compatible to one another.
			for (int i = 0; i < (Count - 1); i++)
			{
				DbC.Assert(this, this[i] != null, "Filter chain must not have gaps");
				DbC.Assert(this, this[i].OutputType == this[i + 1].InputType, "Filter chain consistency failed. Chained filter types do not match.");
			}
		}


		public override CoDIAValue Forward(CoDIAValue value)
		{
			CoDIAValue result = value;
			for (int i = 0; i < this.Count; i++)
				result = this[i].Forward(result);
			return result;
		}

		public override CoDIAValue Reverse(CoDIAValue value)
		{
			CoDIAValue result = value;
			// Runs in the opposite order so Reverse undoes Forward: with filters A then B, Forward
			// computes B(A(v)) and Reverse computes A.Reverse(B.Reverse(v)).
			for (int i = this.Count - 1; i >= 0; i--)
				result = this[i].Reverse(result);
			return result;
		}

		public override System.Type InputType
		{
			get
			{
				return this[0].InputType;
			}
		}

		public override System.Type OutputType
		{
			get
			{
				return this[this.Count - 1].OutputType;
			}
		}
	}
}
