/*
 * Builds a serializable copy of an OperationContent for JSON request bodies. It copies the text
 * fields and the same stream reference, and turns Parameters into an ArrayList of its entries, or
 * null when Parameters is null.
 */
using System;
using System.IO;
using System.Collections;
using System.Runtime.Serialization;

namespace Torravan.Desktop.Modules.SIPEndpointCommunication.Channels.HTTP
{
	[DataContract]
	[KnownType(typeof(MemoryStream))]
	public class OperationContent4Json
	{
		[DataMember]
		public String Operation { get; set; }
		[DataMember]
		public String Id { get; set; }
		[DataMember]
		public String Parameter { get; set; }
		[DataMember]
		public ArrayList Parameters { get; set; }
		[DataMember]
		public MemoryStream FileContent { get; set; }

		public OperationContent4Json(SIPEndpointSDKApplication.OperationContent oc)
		{
			Operation = oc.Operation;
			Id = oc.Id;
			Parameter = oc.Parameter;

			// An ArrayList of entries serializes as a list of Key/Value objects, which is the
			// shape the HTTP channel decodes.
			Parameters = oc.Parameters!=null? 
				new ArrayList(oc.Parameters): null;

			FileContent = oc.FileContent;
		}
	}
}
