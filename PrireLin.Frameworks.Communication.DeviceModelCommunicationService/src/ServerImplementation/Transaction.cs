/*
 * Maps an XML transaction element with a type, an id, command properties and parameters.
 * UnfoldTransactions splits each "readwrite" entry into a read clone followed by the original
 * retyped as write. CheckType then asserts that only "read" or "write" remains. Cloning is allowed
 * only before _types is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation
{
	/// <summary>
	/// Equals xml-element "transaction".<br/>
	/// Sensible elements: type, id, Parameters.
	/// </summary>
	public class Transaction : System.ICloneable
	{
		#region Public (xml) members
		[XmlAttribute]
		public string type;

		[XmlAttribute]
		public string id;

		public Property[] Command;

		public Parameter[] Parameters;
		#endregion

		#region Transaction types
		/// <summary>
		/// Type comparisons use string equality against these static fields, so changing them at
		/// run time changes every check.
		/// </summary>
		[XmlIgnore]
		public static string TypeRead = "read";

		[XmlIgnore]
		public static string TypeReadWrite = "readwrite";

		[XmlIgnore]
		public static string TypeWrite = "write";
		#endregion

		#region Supplementary information
		[XmlIgnore]
		public IDictionary _types;
		#endregion
		#region Unfolding/Checking
		public void CheckType()
		{
			// Checked first so that an unsplit readwrite transaction gets its specific message.
			DbC.Assert(this, type != TypeReadWrite, "Transaction was not unfolded (still readwrite)");
			DbC.Assert(this, type == TypeRead || type == TypeWrite, "Transaction type must be \"read\" or \"write\".");
		}
		#endregion

		#region Properties
		[XmlIgnore]
		public bool IsRead
		{
			get { return type == TypeRead; }
		}

		[XmlIgnore]
		public bool IsWrite
		{
			get { return type == TypeWrite; }
		}

		[XmlIgnore]
		public bool IsReadWrite
		{
			get { return type == TypeReadWrite; }
		}
		#endregion

		#region Clone
		public object Clone()
		{
			// Only an uninitialized transaction with _types still null may be cloned. Parameters
			// must be non-null.
			DbC.Assert(this, _types == null, "Cannot clone a transaction that is already initialized");

			Transaction result = new Transaction();
			result.type = type;
			result.id = id;
			if (Command != null)
			{
				result.Command = new Property[Command.Length];
				for (int i = 0; i < Command.Length; i++)
				{
					// Each command property is cloned on its own, so the copy does not share the
					// array.
					result.Command[i] = Command[i].Clone() as Property;
				}
			}
			result.Parameters = new Parameter[Parameters.Length];
			for (int i = 0; i < Parameters.Length; i++)
			{
				// The Parameter clones are shallow and still share their deviceParameter objects
				// with the original.
				result.Parameters[i] = Parameters[i].Clone() as Parameter;
			}
			return result;
		}
		#endregion

		/// <summary>
		/// Performs ReadWrite-Splitting.
		/// </summary>
		/// <param name="oldTransactions"></param>
		/// <returns></returns>
		public static Transaction[] UnfoldTransactions(Transaction[] oldTransactions)
		{
			List<Transaction> newTransactions = new List<Transaction>();

			foreach (Transaction t in oldTransactions)
			{
				if (!t.IsReadWrite)
				{
					newTransactions.Add(t);
				}
				else
				{
					// The read copy is added before the original, so the order is read then write.
					// Example: [A(read), B(readwrite)] becomes [A, B copy(read), B(write)].
					Transaction read = t.Clone() as Transaction;
					read.type = TypeRead;
					// The original object is retyped in place, so the caller's array now holds a
					// write transaction too.
					t.type = TypeWrite;
					newTransactions.Add(read);
					newTransactions.Add(t);
				}
			}

			return newTransactions.ToArray();
		}

		public override string ToString()
		{
			return id + " (" + this.type + ")";
		}
	}
}
