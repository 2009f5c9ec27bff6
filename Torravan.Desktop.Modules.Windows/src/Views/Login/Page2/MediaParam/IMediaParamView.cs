using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Login.Page2.MediaParam
{
    /// <summary>
    /// Parameters of one media on the place page of the login.
    /// </summary>
    public interface IMediaParamView : IView
    {
    }
}
