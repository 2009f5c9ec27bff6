using Torravan.Desktop.Infrastructure.ExceptionAnalyze;

namespace Torravan.Desktop.Modules.Core.ExceptionAnalyze
{
    /// <summary>
    /// Turns channel exceptions into alerts.
    /// </summary>
    public interface IChannelExceptionAnalyzer : IExceptionAnalyzer
    {
    }

    /// <summary>
    /// Turns InteractionWorkspaceException into alerts.
    /// </summary>
    public interface IInteractionWorkspaceExceptionAnalyzer : IExceptionAnalyzer
    {
    }
}
