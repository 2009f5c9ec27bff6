/*
 * Declares a three-member enumeration numbered zero to two in declaration order.
 */
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.WebMedia.Protocols.BasicChat
{
    public enum ProtocolType
    {
        Basic,
        Flex,
        Esp,
    }

}
