/*
 * Copies an OperationContent into a data contract for JSON serialization, carrying its operation
 * name, id, parameters and file stream.
 */
using System.Collections;
using System.IO;
using System.Runtime.Serialization;

namespace SIPEndpointSDKApplication.Channels.HTTP
{
    [DataContract]
    [KnownType(typeof(MemoryStream))]
    public class OperationContent4Json
    {
        [DataMember]
        public string Operation { get; set; }
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string Parameter { get; set; }
        [DataMember]
        public ArrayList Parameters { get; set; }
        [DataMember]
        public MemoryStream FileContent { get; set; }

        public OperationContent4Json(OperationContent oc)
        {
            this.Operation = oc.Operation;
            this.Id = oc.Id;
            this.Parameter = oc.Parameter;

            // Shallow copy: adding or removing entries later leaves the source list unchanged;
            // null stays null.
            this.Parameters = oc.Parameters != null ? new ArrayList(oc.Parameters) : null;

            // The stream reference is shared, not copied.
            this.FileContent = oc.FileContent;
        }
    }
}
