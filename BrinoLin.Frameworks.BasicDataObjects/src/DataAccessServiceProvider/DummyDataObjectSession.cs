using System;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Infrastructure.Logging;

namespace BrinoLin.Frameworks.BasicDataObjects.DataAccessServiceProvider
{
	/// <summary>
	/// Implementation of a dummy data object session. The data objects in the model
	/// observed by this session are directly and immediately changed. 
	/// 
	/// Freeze(), Apply() and Reset() do not change anything. For that reason, there is no need for shadow models
	/// because there are no uncommitted data that must be stored elsewhere.
	/// </summary>
	public sealed class DummyDataObjectSession : IDataObjectTreeSession, IDisposable, IInstanceInfo
	{
		/// <summary>
		/// The session only observes this tree; values written to it change at once, and no copy is
		/// kept to restore on Reset.
		/// </summary>
		IBasicDataObjectToplevelTreenode _tree;

		public DummyDataObjectSession(IBasicDataObjectToplevelTreenode tree)
		{
			this._tree = tree;
		}

		#region IDataObjectTreeSession Members
		public event DataObjectSessionEventDelegate ApplyEvent;
		public event DataObjectSessionEventDelegate RevertEvent;
		public event DataObjectSessionEventDelegate FreezeEvent;

		IBasicDataObjectToplevelTreenode IDataObjectTreeSession.Session
		{
			get { return this._tree; }
		}

		/// <summary>
		/// Always false, so DataAccessServer applies after every write, and a Block mode write over
		/// this session fails its frozen check.
		/// </summary>
		bool IDataObjectTreeSession.Frozen
		{
			get { return false; }
		}

		void IDataObjectTreeSession.Freeze()
		{
			LogTrace.Method.Enter(this, "Freeze (dummy)");
			if ( FreezeEvent != null )
				FreezeEvent(this);
		}

		/// <summary>
		/// Unlike Freeze, Apply and Reset, this raises no event.
		/// </summary>
		void IDataObjectTreeSession.Unfreeze()
		{
			LogTrace.Method.Enter(this, "Unfreeze (dummy)");
		}

		void IDataObjectTreeSession.Apply()
		{
			LogTrace.Method.Enter(this, "Apply (dummy)");
			if ( ApplyEvent != null )
				ApplyEvent(this);
		}

		/// <summary>
		/// Only raises RevertEvent; values already written to the tree stay as they are.
		/// </summary>
		void IDataObjectTreeSession.Reset()
		{
			LogTrace.Method.Enter(this, "Reset (dummy)");
			if ( RevertEvent != null )
				RevertEvent(this);
		}
		#endregion

		#region IDisposable Members
		/// <summary>
		/// Only suppresses finalization; the tree reference is kept.
		/// </summary>
		void System.IDisposable.Dispose()
		{
			GC.SuppressFinalize(this);
		}

		#endregion

		#region IInstanceInfo Members
		string BrinoLin.Infrastructure.Logging.IInstanceInfo.ContextInfo()
		{
			return null;
		}
		string BrinoLin.Infrastructure.Logging.IInstanceInfo.InstanceName()
		{
			return _tree.FullQualifiedName.ToString();
		}
		#endregion
	}
}
