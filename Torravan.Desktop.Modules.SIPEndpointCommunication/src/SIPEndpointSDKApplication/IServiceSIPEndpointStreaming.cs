/*
 * WCF contract that sends OperationContent through Stream and exposes a Result property whose
 * accessors are both operations.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace SIPEndpointSDKApplication
{
    [ServiceContract]
    public interface IServiceSIPEndpointStreaming
    {
        [OperationContract]
        bool Stream(OperationContent operation);

        [DataMember]
        OperationContent Result { [OperationContract] get; [OperationContract] set; }
    }
}
