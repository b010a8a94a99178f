/*
 * Pairs a native DTM object with its instance identity and a usage counter. Execute maps a request
 * signal to one of four calls on the native object, casting it to the parameter or channel
 * interface where needed. Signals other than those four go to DbC.Fail. ExecuteDirect passes a
 * function name and its string parameters to a direct-execution helper, which is created on first
 * use and then kept.
 */
using BrinoLin.Services.Extension.Fdt.Topology;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using static BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.FDTSignals;

namespace BrinoLin.Components.Hosts.FDT12Host
{
	

	public class Dtm
	{
		private readonly Jigfdt.Fdt100.IDtm DtmInstance;
		public readonly DtmInstance Instance;
		/// <summary>
		/// Starts at zero and moves by one per Increment or Decrement; nothing in this class acts
		/// on its value.
		/// </summary>
		private int _count;
		private OutgoingScheduler.DirectExecutionDelegateObject _directExecutionDelegateObject;

		internal Dtm(Jigfdt.Fdt100.IDtm dtm, DtmInstance instanceId)
		{
			DtmInstance = dtm;
			Instance = instanceId;
			_count = 0;
		}

		public void Increment()
		{
			_count++;
		}

		public void Decrement()
		{
			_count--;
		}

		public int GetCount()
		{
			return _count;
		}

		public object Execute(RequestSignal requestSignal, params object[] args)
		{
			object result=null;

			if (requestSignal==IDtm.InvokeFunctionRequest.Request)
			{
				// args[0] is never read here; indexes 1 and 2 carry the two string arguments, so
				// args needs at least three entries.
				result = this.DtmInstance.InvokeFunctionRequest((string)args[1], (string)args[2]);
			}

			else if (requestSignal==IDtmParameter.Outgoing.GetParameters.Request)
			{
				// The cast throws InvalidCastException if the native object does not also
				// implement IDtmParameter.
				result = ((Jigfdt.Fdt100.IDtmParameter)DtmInstance).GetParameters((string)args[1]);
			}
            
            else if (requestSignal==IDtmParameter.Outgoing.SetParameters.Request)
			{
                result = ((Jigfdt.Fdt100.IDtmParameter)DtmInstance).SetParameters((string)args[1], (string)args[2]);
			}

            else if (requestSignal==IDtmChannel.Outgoing.GetChannels.Request)
			{
				result = ((Jigfdt.Fdt100.IDtmChannel)DtmInstance).GetChannels();
			}
			else
			{
				DbC.Fail(this, "Method not supported");
			}
			
			return result;
		}




		/// <summary>
		/// Executes a method call.
		/// </summary>
		/// <param name="args">Name and parameters of the function to call</param>
		public object[] ExecuteDirect(BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.InternalSignals.IDirectExecutionDataContainer.Outgoing.ExecuteDirect.Request args)
		{
			string methSignatureType = args.FunctionName;
			string[] methInArgs = args.FunctionParameters;

			// Created lazily and reused, so every later ExecuteDirect call goes through the same
			// helper bound to this native object.
			if (_directExecutionDelegateObject == null)
			{
				_directExecutionDelegateObject = new OutgoingScheduler.DirectExecutionDelegateObject(this.DtmInstance);
			}
			return _directExecutionDelegateObject.ExecuteDirect("?", methSignatureType, methInArgs);
		}

		
	}
}
