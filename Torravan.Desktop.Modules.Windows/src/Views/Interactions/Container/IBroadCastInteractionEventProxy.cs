/*
 * Exposes a single parameterless Initialize method for the broadcast interaction event proxy.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Events;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.Container
{
    public interface IBroadCastInteractionEventProxy
    {
        void Initialize();
    }
}
