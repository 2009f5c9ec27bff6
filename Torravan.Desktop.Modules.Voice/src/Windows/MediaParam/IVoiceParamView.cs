using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Voice.Windows.MediaParam
{
    /// <summary>
    /// Voice part of the login media parameters, shown in "RefineMediaRegion"; its context holds the
    /// voice media under "Media".
    /// </summary>
    public interface IVoiceParamView : IView
    {
    }
}
