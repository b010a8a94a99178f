/*
 * Forwards a child device's connection calls to the communication interface of the owning DTM.
 * Every method follows Dtm.Communication to its FdtCommunication and does nothing if either is
 * null; the bool methods then return false. Exceptions are logged and turned into false, except in
 * Abort, which logs and rethrows.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Schema;
using Jigfdt.Fdt100;
using PWFdt12BaseDtm.Classes.Fdt12;
using PWFdt12BaseDtm.Classes.General;

namespace PWFdt12DpcDtm.Classes
{
	[ComVisible(false)]
	public class PWFdt12DpcConnection : PWDtmConnectionBase
	{
		public PWFdt12DpcConnection(PWDtmBase dtm, PWDtmFdtChannelCommBase channel, IFdtCommunicationEvents callback, string protocolid)
			: base(dtm, channel, callback, protocolid)
		{
		}

		/// <summary>
		/// Abort has no result, so a failure can reach the caller only as the rethrown exception.
		/// </summary>
		public override void Abort(string fieldbusframe)
		{
			Log.TraceIn();
			try
			{
				Log.WriteLine("FieldbusFrame: " + fieldbusframe);

				var comm = Dtm.Communication;
				if (comm != null)
				{
					var fct = comm.FdtCommunication;
					if (fct != null)
					{
						fct.Abort(fieldbusframe);
					}
				}

			}
			catch (System.Exception ex)
			{
				Log.TraceException(ex);
				throw ex;
			}
			Log.TraceOut();
		}

		/// <summary>
		/// Passes this connection as the events sink, together with the protocol id given at
		/// construction rather than one taken from the frame.
		/// </summary>
		public override bool Connect(string invokeid, string fieldbusframe)
		{
			bool result = false;
			Log.TraceIn();
			try
			{
				Log.WriteLine("InvokeId: " + invokeid);
				Log.WriteLine("FieldbusFrame: " + fieldbusframe);

				var comm = Dtm.Communication;
				if (comm != null)
				{
					var fct = comm.FdtCommunication;
					if (fct != null)
					{
						result = fct.ConnectRequest(this, invokeid, Protocolid, fieldbusframe);
					}
				}
			}
			catch (System.Exception ex)
			{
				Log.TraceException(ex);
				result = false;
			}
			Log.TraceOut();
			return result;
		}

		/// <summary>
		/// Unlike Connect, this passes on no callback and no protocol id, only the invoke id and
		/// the frame.
		/// </summary>
		public override bool Disconnect(string invokeid, string fieldbusframe)
		{
			bool result = false;
			Log.TraceIn();
			try
			{
				Log.WriteLine("InvokeId: " + invokeid);
				Log.WriteLine("FieldbusFrame: " + fieldbusframe);

				var comm = Dtm.Communication;
				if (comm != null)
				{
					var fct = comm.FdtCommunication;
					if (fct != null)
					{
						result = fct.DisconnectRequest(invokeid, fieldbusframe);
					}
				}
			}
			catch (System.Exception ex)
			{
				Log.TraceException(ex);
				result = false;
			}
			Log.TraceOut();
			return result;
		}

		/// <summary>
		/// SequenceBegin, SequenceEnd and SequenceStart share one pattern: the frame goes through
		/// unchanged, and false means a missing interface, a refusal or an exception.
		/// </summary>
		public override bool SequenceBegin(string fieldbusframe)
		{
			bool result = false;
			Log.TraceIn();
			try
			{
				Log.WriteLine("FieldbusFrame: " + fieldbusframe);

				var comm = Dtm.Communication;
				if (comm != null)
				{
					var fct = comm.FdtCommunication;
					if (fct != null)
					{
						result = fct.SequenceBegin(fieldbusframe);
					}
				}
			}
			catch (System.Exception ex)
			{
				Log.TraceException(ex);
				result = false;
			}
			Log.TraceOut();
			return result;
		}

		public override bool SequenceEnd(string fieldbusframe)
		{
			bool result = false;
			Log.TraceIn();
			try
			{
				Log.WriteLine("FieldbusFrame: " + fieldbusframe);

				var comm = Dtm.Communication;
				if (comm != null)
				{
					var fct = comm.FdtCommunication;
					if (fct != null)
					{
						result = fct.SequenceEnd(fieldbusframe);
					}
				}
			}
			catch (System.Exception ex)
			{
				Log.TraceException(ex);
				result = false;
			}
			Log.TraceOut();
			return result;
		}

		public override bool SequenceStart(string fieldbusframe)
		{
			bool result = false;
			Log.TraceIn();
			try
			{
				Log.WriteLine("FieldbusFrame: " + fieldbusframe);

				var comm = Dtm.Communication;
				if (comm != null)
				{
					var fct = comm.FdtCommunication;
					if (fct != null)
					{
						result = fct.SequenceStart(fieldbusframe);
					}
				}
			}
			catch (System.Exception ex)
			{
				Log.TraceException(ex);
				result = false;
			}
			Log.TraceOut();
			return result;
		}

		/// <summary>
		/// When the owning DTM's TransactionFail flag is set (it is read from the registry at
		/// construction), the request is never sent and false is returned, just as for a missing
		/// interface.
		/// </summary>
		public override bool TransactionRequest(string invokeid, string fieldbusframe)
		{
			bool result = false;
			Log.TraceIn();
			try
			{
				Log.WriteLine("InvokeId: " + invokeid);
				Log.WriteLine("FieldbusFrame: " + fieldbusframe);

				// The cast requires the owning DTM to be a PWFdt12DpcDtm; any other type throws
				// InvalidCastException, which the catch turns into false.
				if (!((PWFdt12DpcDtm)Dtm).TransactionFail)
				{
					var comm = Dtm.Communication;
					if (comm != null)
					{
						var fct = comm.FdtCommunication;
						if (fct != null)
						{
							result = fct.TransactionRequest(invokeid, fieldbusframe);
						}
					}
				}
			}
			catch (System.Exception ex)
			{
				Log.TraceException(ex);
				result = false;
			}
			Log.TraceOut();
			return result;
		}
	}
}
