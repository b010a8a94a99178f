/*
 * Contract for a holder of attributes. It receives ChangeNotification calls carrying reasons and
 * an argument, and reports whether it is decorating, a template or a record.
 */
using System;

namespace PrireLin.Frameworks.DataObjects.Framework
{
	public interface IDataObjectParent : IDataObjectName, IDataObjectContext
	{
		void ChangeNotification ( IAttribute dataObject, IPublishingReasons reason, Object argument );

		bool Decorating { get; }

		bool IsTemplate { get; }
		bool IsRecord { get; }
	}
}
