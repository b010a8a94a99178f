/*
 * Transactional dataset that ends the top-level transaction on every value or flag change in its
 * data object tree. After base initialization it subscribes to tree element events, and each such
 * change calls TransactionFinished on the top-level tree node.
 */
using System.Collections.Generic;
using System.Collections;

using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Frameworks.BasicDataObjects.Framework;

namespace BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules
{
	public abstract class
		SimpleDataObjectContainerDatasetBase :
		TransactionalDataObjectContainerDatasetBase
	{
		protected SimpleDataObjectContainerDatasetBase(IBasicDataObjectContainer dataObjectContainer, int encodingVersion)
			: base(dataObjectContainer, encodingVersion)
		{
		}

		public override void Initialize(string moduleName, string instanceId, IDictionary moduleConfig)
		{
			base.Initialize(moduleName, instanceId, moduleConfig);
			DataObjectContainer.Treenode.TreeElementEvent += new DataObjectTreeElementEventDelegate(Treenode_TreeElementEvent);
		}

		private void Treenode_TreeElementEvent(IBasicObject sender, IBasicPublishingReasons reason, object argument)
		{
			DbC.RequireNotDisposed(this, _disposed);
			// Any other publishing reason is ignored and never ends a transaction.
			if(reason.ValueChanged || reason.FlagsChanged)
				DataObjectContainer.ToplevelTreenode.TransactionFinished();
		}
    }
}
