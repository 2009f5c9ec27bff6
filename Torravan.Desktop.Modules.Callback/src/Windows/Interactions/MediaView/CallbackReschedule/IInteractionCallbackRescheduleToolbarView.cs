using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Callback.Windows.Interactions.MediaView.CallbackToolbar;

namespace Torravan.Desktop.Modules.Callback.Windows.Interactions.MediaView.CallbackReschedule
{
  /// <summary>
  /// Interaction toolbar interface
  /// </summary>
  public interface IInteractionCallbackRescheduleToolbarView : IView
  {
    /// <summary>
    /// Gets or sets the model.
    /// </summary>
    /// <value>The model.</value>
    IInteractionCallbackRescheduleToolbarViewModel Model { get; set; }
  }
}
