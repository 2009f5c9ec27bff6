using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.WebMedia.Protocols.Email
{
}
