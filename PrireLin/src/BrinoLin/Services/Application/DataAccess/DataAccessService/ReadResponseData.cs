using System;

using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Exceptions;

namespace BrinoLin.Services.Application.DataAccess.DataAccessService
{
	/// <summary>
    /// The data which was read during a DataAccessService.ReadDataObjectsRequests
	/// </summary>
	[Serializable]
	public class ReadResponseData : DataContainer
	{
        /// <summary>
        /// standard ctr
        /// </summary>
        public ReadResponseData(
            IBasicDataObjectFlagsValue flags, 
            int clientReference, 
            CoDIAValue value, 
            string name
            ) :
            base(flags,clientReference,value,name) 
        {
        }
    }
}
