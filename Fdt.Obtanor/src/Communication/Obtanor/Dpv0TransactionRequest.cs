using System.Runtime.Serialization;

namespace Fdt.Communication.Obtanor
{
    /// <summary>
    /// derived class for device protocol Obtanor DPV0 transactions
    /// </summary>
    [DataContract]
    [KnownType( typeof(Dpv0ReadConfigurationDataRequest) )]
    [KnownType( typeof(Dpv0ReadDiagnosisDataRequest) )]
    [KnownType( typeof(Dpv0ReadInputDataRequest) )]
    [KnownType( typeof(Dpv0ReadOutputDataRequest) )]
    [KnownType( typeof(Dpv0ReadUserParameterRequest) )]
    [KnownType( typeof(Dpv0WriteOutputDataRequest) )]
    [KnownType( typeof(Dpv0WriteUserParameterRequest) )]
    public abstract class Dpv0TransactionRequest : TransactionRequest
    {
    }
}
