/*
 * Pairs a contact-detail view for callback interactions with its view model, which builds a text
 * description of an interaction's content and is loaded and unloaded by its host.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Contacts.ContactDetail;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView;
using Torravan.Desktop.Modules.Callback.Model.Interactions;

namespace Torravan.Desktop.Modules.Callback.Windows.History
{
  public interface ICallbackContactDetailContentView : IContactDetailContentView, IView
  {
    ICallbackContactDetailContentViewModel Model { get; set; }
  }

  public interface ICallbackContactDetailContentViewModel : IGenericDataViewModel
  {
    string InteractionDetails { get; }

    void CreateDetailDocument(IIWInteractionContent interactionContent);

    void Load();
    void Unload();
  }
}
