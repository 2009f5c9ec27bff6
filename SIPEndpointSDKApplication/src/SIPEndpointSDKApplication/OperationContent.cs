/*
 * A serializable message for a data-contract serializer that carries an operation name, an id, one
 * plain parameter, a keyed parameter map and optional file bytes in a MemoryStream. KnownType lets
 * MemoryStream values appear inside object-typed members.
 */
namespace SIPEndpointSDKApplication
{
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.Serialization;

    [DataContract]
    [KnownType(typeof(MemoryStream))]
    public class OperationContent
    {
        [DataMember]
        public string Operation { get; set; }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Parameter { get; set; }

        [DataMember]
        public Dictionary<string, object> Parameters { get; set; }

        [DataMember]
        public MemoryStream FileContent { get; set; } 
    }
}
