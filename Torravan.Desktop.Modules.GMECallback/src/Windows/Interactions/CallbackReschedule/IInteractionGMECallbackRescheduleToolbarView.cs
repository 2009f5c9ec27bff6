/*
 * Declares the reschedule toolbar view. It has no access modifier, so it is internal and only this
 * assembly can use it.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;

namespace Torravan.Desktop.Modules.GMECallback.Windows.Interactions.CallbackReschedule
{
    interface IInteractionGMECallbackRescheduleToolbarView : IView
    {
        IInteractionGMECallbackRescheduleToolbarViewModel Model { get; set; }
    }
}
