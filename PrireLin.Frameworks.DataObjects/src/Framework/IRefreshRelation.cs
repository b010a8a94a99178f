/*
 * Refresh wishes and causes: attributes are added or removed as refresh causes, and the root
 * causes can be enumerated.
 */
using System.Collections;

namespace PrireLin.Frameworks.DataObjects.Framework
{
	public interface IRefreshRelation
	{
		void RefreshDesired ();
		void NoRefreshDesired ();
		void AddRefreshCause ( IAttribute causedBy );
		void RemoveRefreshCause ( IAttribute causedBy );

		bool RefreshEnabled { get; }
		IEnumerable RootRefreshCauses { get; }
	}
}
