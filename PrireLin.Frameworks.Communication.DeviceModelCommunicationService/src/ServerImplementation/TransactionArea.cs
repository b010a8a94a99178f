using System.Collections.Generic;
using System.Xml.Serialization;
using BrinoLin.Infrastructure.Exceptions;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation
{
	/// <summary>
	/// Named group of transactions that may nest regions, mirroring how parameter areas nest in the
	/// layout.
	/// </summary>
	public class TransactionArea
	{
		/// <summary>
		/// Name of the transaction area.
		/// </summary>
		[XmlAttribute] public string name;

		/// <summary>
		/// Transactions.
		/// </summary>
		public Transaction[] Transactions;

		/// <summary>
		/// Nested transactions areas, the same behavior as in <see cref="DeviceParameterArea"/>.
		/// </summary>
		public TransactionRegion[] TransactionRegions;

		/////////////////////////////////////////////////////////////////////////
		////////////////////////////// METHODS //////////////////////////////////

		public Transaction[] GetAllTransactions()
		{
			// Transactions from nested regions come first, depth first, and this area's own
			// transactions follow them.
			List<Transaction> allTransactions = new List<Transaction>();
			if (TransactionRegions != null)
			{
				foreach (TransactionRegion region in TransactionRegions)
				{
					allTransactions.AddRange(region.GetAllTransactions());
				}
			}
			if(Transactions!=null)
			{
				foreach (Transaction transaction in Transactions)
				{
					allTransactions.Add(transaction);
				}
			}
			return allTransactions.ToArray();
		}

		/// <summary>
		/// Inserts reads for reads in writes.
		/// </summary>
		public void UnfoldReadWriteTransactions()
		{
			// Nested regions are unfolded before this area's own transactions are replaced.
			if(TransactionRegions!=null)
			{
				foreach (TransactionRegion region in TransactionRegions)
				{
					region.UnfoldReadWriteTransactions();
				}
			}
			// The array is swapped for the unfolded one, so an array obtained earlier from
			// GetAllTransactions is out of date.
			if (Transactions != null)
				Transactions = Transaction.UnfoldTransactions(Transactions);
		}

		public override string ToString()
		{
			return name;
		}
	}
}
