/*
 * Holds the reply objects that TopologyManagementClient builds from service callbacks before it
 * passes them on with ContinueSequence. Each nested class hands requestId and result to
 * ServiceClientBaseData and adds at most one readonly payload field, set once in its constructor.
 * The outer class is static, so it only groups the nested types. GetDtmChannelsResponse is the one
 * class that adds behaviour beyond storage.
 */
using System;

using BrinoLin.Infrastructure.Exceptions;

using BrinoLin.Services.Extension.Fdt.Topology;
using BrinoLin.Services.Implementation;

namespace BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService 
{
    /// <summary>	
    /// This class contains the response objects. 
    /// Since every service method can potentially return a error, all response
    /// objects contain a common core. <br />
    /// An error is indicated by returning a non-null error field.
    /// </summary>
    public static class TopologyManagementClientData
    {

        public class GetChildDtmsResponse: ServiceClientBaseData
        {
            /// <summary>
            /// readonly fixes only the reference. The array is the same one the caller passed in,
            /// so its elements can still be changed through it.
            /// </summary>
            public readonly DtmReference[] ChildDtms;

            public GetChildDtmsResponse( int requestId, 
                                        CoDIAException result,
                                        DtmReference[] childDtms ):
            base( requestId, result )
            {
                this.ChildDtms = childDtms;
            }
        }

        public class CreateChildDtmResponse : ServiceClientBaseData
        {
            public readonly DtmReference DtmReference;

            public CreateChildDtmResponse(int requestId,
                                    CoDIAException result,
                                    DtmReference dtmReference) :
            base(requestId, result)
            {
                this.DtmReference = dtmReference;
            }
        }

        /// <summary>
        /// There is no payload field, so the outcome of a deletion lives only in the base data.
        /// </summary>
        public class DeleteChildDtmResponse : ServiceClientBaseData
        {
            public DeleteChildDtmResponse(  int requestId, 
                                            CoDIAException result ):
            base( requestId, result )
            {}
        }

        public class GetParentDtmsResponse : ServiceClientBaseData
        {
            /// <summary>
            /// Holds one parent reference, not an array.
            /// </summary>
            public readonly DtmReference ParentDtm;

            public GetParentDtmsResponse(   int requestId, 
                                            CoDIAException result,
                                            DtmReference parentDtm ):
            base( requestId, result )
            {
                this.ParentDtm = parentDtm;
            }
        }

        public class GetDtmTypesResponse : ServiceClientBaseData
        {
            public readonly DtmType[] DtmTypes;

            public GetDtmTypesResponse(int requestId, 
                                        CoDIAException result,
                                        DtmType[] dtmTypes):
            base( requestId, result)
            {
                this.DtmTypes = dtmTypes;
            }
        }

        public class AllocateDtmInstanceResponse : ServiceClientBaseData
        {
            public readonly DtmInstance DtmInstance;

            public AllocateDtmInstanceResponse( int requestId, 
                                                CoDIAException result,
                                                DtmInstance dtmInstance ):
            base( requestId, result )
            {
                this.DtmInstance = dtmInstance;
            }
        }
        
        public class ReleaseDtmInstanceResponse : ServiceClientBaseData
        {
            public ReleaseDtmInstanceResponse( int requestId, 
                                                CoDIAException result ):
            base( requestId, result )
            {}
        }
        
        public class GetDtmChannelsResponse : ServiceClientBaseData
        {
            /// <summary>
            /// Like ChildDtms, this field holds the caller's array itself, and GetChannel searches
            /// that array directly.
            /// </summary>
            public readonly DtmChannel[] Channels;

            public GetDtmChannelsResponse( int requestId, 
											CoDIAException result,
											DtmChannel[] channels ):
            base( requestId, result )
            {
                this.Channels = channels;
            }

            /// <summary>
            /// Runs a linear search that compares each Identifier using string ==, which is ordinal
            /// and case-sensitive, and returns the first match. Example: with channels "A" and "B",
            /// GetChannel("B") returns the second channel and GetChannel("b") returns null.
            /// </summary>
            public DtmChannel GetChannel( string identifier )
            {
                // A null Channels array makes this foreach throw NullReferenceException, and a
                // null element throws the same way when its Identifier is read.
                foreach( DtmChannel channel in Channels )
				{
                    if( channel.Identifier == identifier )
				        return channel;
				}

				// Reached when the array is empty or nothing matches, so callers must check the
				// result for null.
				return null;
            }
        }

        public class GetDtmParametersResponse : ServiceClientBaseData
        {
            /// <summary>
            /// Keeps the document as the raw string the service sent.
            /// </summary>
            public readonly string FdtDtmParametersDocument;

            public GetDtmParametersResponse( int requestId, 
                                              CoDIAException result,
                                              string fdtDtmParametersDocument ):
            base( requestId, result )
            {
                this.FdtDtmParametersDocument = fdtDtmParametersDocument;
            }
        }
        
        public class SetDtmParametersResponse : ServiceClientBaseData
        {
            public SetDtmParametersResponse( int requestId, 
                                              CoDIAException result ):
            base( requestId, result )
            {}
        }

        public class ExecuteDirectResponse : ServiceClientBaseData
        {
            /// <summary>
            /// Keeps the function output as an uninterpreted string, unchanged from the callback.
            /// </summary>
            public readonly String FunctionResult;

            public ExecuteDirectResponse( int requestId,
                                                CoDIAException result,
                                                String functionResult ) :
            base( requestId, result )
            {
                FunctionResult = functionResult;
            }
        }

        /// <summary>
        /// Like the other replies without a payload, it sets only the base data.
        /// </summary>
        public class OnScanResponseResponse : ServiceClientBaseData
        {
            public OnScanResponseResponse(  int requestId, 
                                            CoDIAException result ):
            base( requestId, result )
            {}
        }
    } // TopologyManagementClientData
}
