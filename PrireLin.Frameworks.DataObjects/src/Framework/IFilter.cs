/*
 * Value conversion with Forward and Reverse directions, declared input and output types, and a
 * Check call.
 */
using System;
using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.DataObjects.Framework
{
	public interface IFilter
	{
		CoDIAValue Forward ( CoDIAValue value );
		CoDIAValue Reverse ( CoDIAValue value );
		void Check ();

		Type InputType { get; }
		Type OutputType { get; }
	}
}
