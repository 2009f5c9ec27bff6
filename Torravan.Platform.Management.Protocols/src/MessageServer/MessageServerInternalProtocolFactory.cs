/*
 * Declares the internal message-server protocol factory, which adds only a public parameterless
 * constructor to its base class.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;

#pragma warning disable 1591
namespace Torravan.Platform.Management.Protocols.MessageServer
{
    internal class MessageServerInternalProtocolFactory : MessageServerProtocolFactory
    {
        public MessageServerInternalProtocolFactory()
        {
        }
    }
}
#pragma warning restore 1591
