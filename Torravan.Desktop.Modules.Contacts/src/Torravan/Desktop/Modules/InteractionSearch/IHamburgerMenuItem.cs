using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.InteractionSearch
{
    /// <summary>
    /// The hamburger menu entry that opens the interaction search panel.
    /// </summary>
    public interface IHamburgerMenuItem : IView
    {
    }
}
