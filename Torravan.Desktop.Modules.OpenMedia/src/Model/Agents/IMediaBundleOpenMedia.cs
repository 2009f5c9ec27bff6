using Torravan.Desktop.Modules.Core.Model.Agents;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Agents
{
    /// <summary>
    /// A bundle of open media channels (sms, mms, ...) shown as one media.
    /// </summary>
    public interface IMediaBundleOpenMedia : IMediaBundle
    {
    }
}
