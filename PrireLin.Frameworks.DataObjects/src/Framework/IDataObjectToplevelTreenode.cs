/*
 * Root tree node that is disposable and can be told when a transaction has finished.
 */
using System;

namespace PrireLin.Frameworks.DataObjects.Framework
{
	public interface IDataObjectToplevelTreenode :
		IDataObjectTreeNode,
		IDisposable
	{
		void TransactionFinished ();
	}
}
