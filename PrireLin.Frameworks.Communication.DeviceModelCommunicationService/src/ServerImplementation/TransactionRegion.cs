/*
 * A nested XML node that holds transactions and child regions. GetAllTransactions flattens the
 * tree depth-first, placing each child region's transactions before this region's own.
 * UnfoldReadWriteTransactions replaces the Transactions array of every region with the result of
 * Transaction.UnfoldTransactions.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation
{
	public class TransactionRegion
	{
		[XmlAttribute] public string name;
		public Transaction[] Transactions;
		public TransactionRegion[] TransactionRegions;

		public Transaction[] GetAllTransactions()
		{
			List<Transaction> allTransactions = new List<Transaction>();
			if(TransactionRegions!=null)
			{
				for(int i = 0; i<TransactionRegions.Length; i++)
				{
					allTransactions.AddRange(TransactionRegions[i].GetAllTransactions());
				}
			}
			if(Transactions!=null)
			{
				for(int i = 0; i<Transactions.Length; i++)
				{
					allTransactions.Add(Transactions[i]);
				}
			}
			// For example, a child region holding [A] and an own array [B, C] gives [A, B, C];
			// null arrays add nothing, so an empty region yields an empty array.
			return allTransactions.ToArray();
		}

		/// <summary>
		/// Inserts reads for reads in writes.
		/// </summary>
		public void UnfoldReadWriteTransactions()
		{
			if (TransactionRegions != null)
			{
				foreach (TransactionRegion region in TransactionRegions)
				{
					region.UnfoldReadWriteTransactions();
				}
			}
			if (Transactions != null)
				Transactions = Transaction.UnfoldTransactions(Transactions);
		}

		public override string ToString()
		{
			return name;
		}
	}
}
