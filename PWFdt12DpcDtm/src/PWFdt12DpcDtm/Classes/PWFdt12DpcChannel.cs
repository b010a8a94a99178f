/*
 * Channel for the converter DTM that accepts a new child only when the base checks pass and no
 * child is attached yet, so each channel holds at most one device.
 */
using System.Runtime.InteropServices;
using Jigfdt.Fdt100;
using PWFdt12BaseDtm.Classes.Fdt12;
using PWFdt12BaseDtm.Classes.General;

namespace PWFdt12DpcDtm.Classes
{
	[ComVisible(false)]
	public class PWFdt12DpcChannel : PWDtmFdtChannelCommBase
	{
		public PWFdt12DpcChannel(PWDtmBase dtm, string name, string protocolid, params string[] protocolidlist)
			: base(dtm, name, protocolid, protocolidlist)
		{
		}


		#region "Methods"
		protected override bool InternalValidateAddChild(string childsystemTag)
		{
			bool valid = base.InternalValidateAddChild(childsystemTag);

			if (valid)
			{
				valid = GetChildSystemTagList().Count == 0;
			}

			return valid;
		}

		#endregion
	}
}
