using Torravan.Desktop.Modules.Core.Model.RoutingBase;

namespace Torravan.Desktop.Modules.OpenMedia.Model.RoutingBase
{
    /// <summary>
    /// Routing-based requests made from an open media interaction (transfer, conference).
    /// </summary>
    public interface IRoutingBasedOpenMedia : IRoutingBased
    {
    }

    public interface IRoutingBasedInteractionChat : IRoutingBasedOpenMedia
    {
    }

    public interface IRoutingBasedInteractionEmail : IRoutingBasedOpenMedia
    {
    }

    public interface IRoutingBasedInteractionSms : IRoutingBasedOpenMedia
    {
    }

    public interface IRoutingBasedInteractionWorkItem : IRoutingBasedOpenMedia
    {
    }

    /// <summary>
    /// Routing-based requests made from an open media channel; it hands them to the
    /// IRoutingBaseMediaOpenMediaExtension registered under the media's identity.
    /// </summary>
    public interface IRoutingBaseMediaOpenMedia : IRoutingBased
    {
    }

    /// <summary>
    /// Handles the routing-based requests of the open media channels of one media type,
    /// registered under that media's name ("email", "sms").
    /// </summary>
    public interface IRoutingBaseMediaOpenMediaExtension : IRoutingBased
    {
    }

    public interface IRoutingBasedMediaEmail : IRoutingBaseMediaOpenMediaExtension
    {
    }

    public interface IRoutingBasedMediaSms : IRoutingBaseMediaOpenMediaExtension
    {
    }
}
