using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Envelope;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// The preview domain takes the requests of its channels.
    /// </summary>
    public interface IPreviewDomain : ISubscribeable<IEnvelope<IRequest>>
    {
    }
}
