using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Types;
using BrinoLin.Services.Extension.Fdt.Topology;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces
{
    /// <summary>
    /// Defines DTM specific callbacks
    /// </summary>
    internal interface IDtmCallbacks
    {
        #region Methods

        /// <summary>
        /// Method is called when a parameter must be read
        /// </summary>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="dtmInstance">DTM instance</param>
        /// <param name="path">XPath expression that specifies the XMLElement structure containing the result with which the VariableReference object collection has to be updated.</param>
        void GetDtmParametersRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmInstance dtmInstance, string path);


        /// <summary>
        /// Method is called when a parameter must be written
        /// </summary>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="dtmInstance">DTM instance</param>
        /// <param name="path">XPath expression that specifies the XMLElement structure containing the result with which the VariableReference object collection has to be updated.</param>
        /// <param name="xmlDocument">XML document containing the value tree to be written</param>
        void SetDtmParametersRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmInstance dtmInstance, string path, string xmlDocument);


        /// <summary>
        /// Requests the data for each available channel and puts it into the frameworks DTM channel collection
        /// </summary>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="callIdentifier">Unique call identifier </param>
        /// <param name="dtmInstance">DTM instance</param>
        void GetDtmChannelsRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmInstance dtmInstance);


        /// <summary>
        /// The Frame Application may call a function of a local server directly
        /// </summary>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="dtmInstance">DTM instance</param>
        /// <param name="function">A string containing the function name specified in the server definition. An empty string is not allowed here.</param>
        /// <param name="parameters">A parameter array containing all clients evaluated parameter.</param>
        void ExecuteDirect(NestedHandleObject nestedHandleObject, int callIdentifier, DtmInstance dtmInstance, string function, string[] parameters);
        #endregion
    }
}
