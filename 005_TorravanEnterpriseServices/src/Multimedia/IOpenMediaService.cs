using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// The open media service: the interactions the interaction server offers to places.
    /// </summary>
    [EnterpriseService("openmediaService")]
    public interface IOpenMediaService
    {
        IOpenMediaInteraction[] GetInteractions(IDevice place);
    }
}
