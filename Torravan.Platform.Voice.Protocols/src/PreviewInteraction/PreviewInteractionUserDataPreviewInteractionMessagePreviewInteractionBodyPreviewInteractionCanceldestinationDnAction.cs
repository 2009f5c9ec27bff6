/*
 * Assigns a string or null value to a cancel's destinationDn and returns the unchanged context,
 * the cancel counterpart of the acknowledge and response destinationDn actions.
 */
namespace Torravan.Platform.Voice.Protocols.PreviewInteraction {
  using Torravan.Platform.Commons.Collections.Binding;

  class PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodyPreviewInteractionCanceldestinationDnAction : IAction {
    public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
      ((PreviewInteractionCancel)(ctx.CurrentObject)).DestinationDn =
        ((string)val);
      ctx.ListParsed = true;
      return ctx;
    }

    public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
      return ctx.CurrentObject is PreviewInteractionCancel && (val is string || val == null);
    }
  }
}
