/*
 * Defines the reply objects for the topology events service. Each nested class hands only a
 * request id and a CoDIAException result to ServiceClientBaseData and adds no payload of its own.
 */
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Extension.Fdt.Topology;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyEventsService;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;

namespace BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyEventsService
{
    public class TopologyEventsClientData
    {
        /// <summary>
        /// The private constructor keeps the outer class from being instantiated. The nested
        /// response classes are public and can still be created on their own.
        /// </summary>
        private TopologyEventsClientData() {}

        /// <summary>
        /// None of these nested types adds anything to its base, so a receiver can tell which event
        /// call a reply belongs to only from its class.
        /// </summary>
        public class AddChildDtmResponse : ServiceClientBaseData
        {
		    public AddChildDtmResponse( int requestId, 
									    CoDIAException result ):
            base( requestId, result )
            {}
        }

        public class RemoveChildDtmResponse : ServiceClientBaseData
        {
		    public RemoveChildDtmResponse(  int requestId,
										    CoDIAException result ):
            base( requestId, result )
            {}
        }

        public class ValidateAddChildDtmResponse : ServiceClientBaseData
        {
            public ValidateAddChildDtmResponse(int requestId,
                                                CoDIAException result):
           base( requestId, result )
           {}
        }

        public class ValidateRemoveChildDtmResponse : ServiceClientBaseData
        {
            public ValidateRemoveChildDtmResponse(int requestId,
                                                    CoDIAException result):
            base(requestId, result)
            {}
        }

        public class ChildDtmParametersChangedResponse : ServiceClientBaseData
        {
            public ChildDtmParametersChangedResponse( int requestId, 
                                                        CoDIAException result ):
            base( requestId,result )
            {}
        }
    }
}
