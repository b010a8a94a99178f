/*
 * Base for client responses: a request id and result code, no parameters; a null result means
 * success.
 */
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Exceptions;

namespace BrinoLin.Services.Implementation.Clients
{
    public class ServiceClientBaseData : AsyncResult
    {
        public ServiceClientBaseData(int requestId, CoDIAException result) :
            base(requestId,result)
        {
        }
    }
}
