using System;
using System.Collections;
using System.Collections.Generic;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.RequestDescriptions;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using Priority=PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.Priority;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.Transactions
{
	/// <summary>
	/// Represents a transaction currently waiting or being executed.
	/// <p>Is one of:<ul>
	/// <li><b>SingleTransactionEntry</b>: read or write for a single command, single response</li>
	/// <li><b>MonitorTransactionEntry</b>: read for multiple monitoring clients, possibly cyclic</li>
	/// </ul></p>
	/// </summary>
	public abstract class TransactionEntry
	{
		#region Definitions
		public enum TransactionDirection
		{
			Read,
			Write
		}

		public enum TransactionReadType
		{
			Monitor,
			Single
		}
		#endregion

		private readonly IDictionary _context;
		private readonly Transaction _transaction;
		private readonly TransactionDirection _direction;
		private readonly Priority _priority;

		/// <summary>
		/// Gets the available priority for this transaction; may return Priority.None if priority
		/// was not assigned on the client side.
		/// </summary>
		public Priority Priority
		{
			get { return _priority; }
		}

		#region Properties
		public Transaction Transaction
		{
			get { return _transaction; }
		}

		public IDictionary TransactionContext
		{
			get { return _context; }
		}

		public TransactionDirection Direction
		{
			get { return _direction; }
		}

		public virtual TransactionReadType ReadType
		{
			get { return TransactionReadType.Single; }
		}

		public virtual bool Optimizable
		{
			get { return false; }
		}

		public virtual bool IsCyclic
		{
			get { return false; }
		}
		#endregion

		#region Core Public Methods
		#region Cloning
		/// <summary>
		/// Single entries fail on Clone; only entries that allow cloning override it usefully.
		/// </summary>
		public abstract TransactionEntry Clone();
		#endregion

		#region Responses
		public abstract void Response(CoDIAValue[] values, CoDIAException ex);
		#endregion

		#region Client Management
		/// <summary>
		/// Removes all clients that are monitoring the given device parameter.
		/// </summary>
		/// <param name="deviceParameterName"></param>
		/// <param name="client"></param>
		/// <returns>true if the transaction entry is no longer needed, false otherwise</returns>
		public abstract bool RemoveParameterClient(string deviceParameterName, IDeviceParameterMonitoringClient client, int clientId);
		#endregion

		/// <summary>
		/// Returns number of deviceParameters that are activated.
		/// </summary>
		/// <returns></returns>
		public abstract int ActiveParameterCount();

		/// <summary>
		/// Returns the number of clients that are waiting for a value of the transaction
		/// entry.
		/// </summary>
		/// <returns></returns>
		public abstract int GetClientCount();
		#endregion

		#region Logging
		public override string ToString()
		{
			// Log form: id(direction, cyclic flag, optimizable flag, priority, context).
			String res = Transaction.id + "(" + Direction + ", ";
			if (IsCyclic)
			{
				res += "cyclic, ";
			}
			else
			{
				res += "non-cyclic, ";
			}
			if (Optimizable)
			{
				res += "optimizable, ";
			}
			else
			{
				res += "non-optimizable, ";
			}
			res += "priority:" + Priority.ToString() + ", Context: ";
			// Appends the dictionary object itself, which shows its ToString, not its entries.
			res += TransactionContext;

			res += ")";
			return res;
		}
		#endregion

		protected TransactionEntry(Transaction t, IDictionary context, TransactionDirection direction)
		{
			_transaction = t;
			_context = context;
			_direction = direction;

			if (_context != null)
			{
				// Priority stays at its default when the context is null or has no "Priority" key.
				object o = _context["Priority"];
				if (o != null)
				{
					// A "Priority" entry of any other type throws an invalid cast here.
					_priority = (Priority) o;
				}
			}
		}

		#region Checks
		/// <summary>
		/// Values, when present, must match the transaction's parameters one to one. Null values
		/// are only allowed for writes or with a failure code.
		/// </summary>
		protected virtual void CheckResponse(CoDIAValue[] values, CoDIAException ex)
		{
			if (values != null)
			{
				DbC.Assert(this, values.Length == _transaction.Parameters.Length, "length mismatch");
			}
			else
			{
				if (Direction != TransactionDirection.Write)
				{
					DbC.Assert(this, ex != CoDIAException.Success, "no response values although result is success");
				}
			}
		}
		#endregion

		#region Optimization Methods
		public virtual void MarkExecuted(DateTime executedTime)
		{}

		/// <summary>
		/// Base entries always need execution; optimizing subclasses override these three hooks.
		/// </summary>
		public virtual bool NeedsExecution(DateTime suspectedExecutionTime)
		{
			return true;
		}

		public virtual DateTime GetNextExecutionTime()
		{
			return DateTime.MinValue;
		}
		#endregion

		#region Helpers
		protected string GetLogString(IEnumerable<DeviceParameterDescription> parameters)
		{
			string result = string.Empty;

			// The loop variable casts each description to DeviceParameterValue, so other
			// description types throw.
			foreach (DeviceParameterValue pv in parameters)
			{
				result += pv + "\n";
			}

			return result;
		}
		#endregion
	}
}
