using System;
using Torravan.Platform.Commons.Collections;


using Torravan.Platform.OpenMedia.Protocols;

namespace Torravan.Platform.OpenMedia.Protocols
{
 //Options interface IInteractionServerProtocolHandshakeOptions. The value of an option will be used by Interaction Server Protocol.  
 public interface IInteractionServerProtocolHandshakeOptions
 {
     
  /// <summary> Client key-value pairs for registration request. </summary> 
    KeyValueCollection RegistrationExtensions { get;set; }
     
  /// The Name property. Client name for registration request. 
    string ClientName { get;set; }
     
  /// The Type property. 
/// Client type for registration request. 
  InteractionServer.InteractionClient ClientType { get;set; }
     
  /// The ProxyId property. 
  int ProxyId { get;set; }
     
  /// The MediaType property. 
/// Type of media. 
  string MediaType { get;set; }
     
 }
} //Torravan.Platform.OpenMedia.Protocols
