namespace Torravan.Desktop.Modules.Windows
{
    /// <summary>
    /// Registered by the module; nothing asks anything of it yet.
    /// </summary>
    public interface IBootstrapController
    {
    }

    internal class BootstrapController : IBootstrapController
    {
    }
}
