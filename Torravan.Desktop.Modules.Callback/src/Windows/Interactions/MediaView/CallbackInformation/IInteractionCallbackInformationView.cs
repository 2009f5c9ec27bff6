using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView;
using Torravan.Desktop.Modules.Callback.Model.Interactions;

namespace Torravan.Desktop.Modules.Callback.Windows.Interactions.MediaView.CallbackInformation
{
  /// <summary>
  /// Interface of the callback information view.
  /// </summary>
  public interface IInteractionCallbackInformationView : IView
  {
    /// <summary>
    /// Gets or sets the interaction callback information view model.
    /// </summary>
    /// <value>
    /// The model.
    /// </value>
    IInteractionCallbackInformationViewModel Model { get; set; }
  }

  /// <summary>
  /// Interface of the callback information view model.
  /// </summary>
  public interface IInteractionCallbackInformationViewModel : IGenericDataViewModel
  {
    /// <summary>
    /// Current interaction (opened).
    /// </summary>
    IInteraction Interaction { get; set; }

    /// <summary>
    /// Gets a value indicating whether it has callback information.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if it has callback information; otherwise, <c>false</c>.
    /// </value>
    bool HasCallbackInformation { get; }
    /// <summary>
    /// Callers pair Initialize with Release around the use of Interaction.
    /// </summary>
    void Initialize();
    void Release();
  }
}
