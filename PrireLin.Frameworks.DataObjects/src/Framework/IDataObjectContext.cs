/*
 * Exposes a non-generic dictionary of context values.
 */
using System.Collections.Generic;
using System.Collections;

namespace PrireLin.Frameworks.DataObjects.Framework
{
	public interface IDataObjectContext
	{
		System.Collections.IDictionary Context { get; }
	}
}
