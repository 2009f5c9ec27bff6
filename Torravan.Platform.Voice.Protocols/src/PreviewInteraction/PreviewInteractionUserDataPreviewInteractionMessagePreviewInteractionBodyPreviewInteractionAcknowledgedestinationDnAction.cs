/*
 * Binds one value to an acknowledge's destinationDn: CheckConditions passes only when the current
 * object is an acknowledge and the value is a string or null, so the casts in PerformAction hold
 * whenever it follows a passing check.
 */
namespace Torravan.Platform.Voice.Protocols.PreviewInteraction {
  using Torravan.Platform.Commons.Collections.Binding;

  class PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodyPreviewInteractionAcknowledgedestinationDnAction : IAction {
    public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
      ((PreviewInteractionAcknowledge)(ctx.CurrentObject)).DestinationDn =
        ((string)val);
      ctx.ListParsed = true;
      return ctx;
    }

    public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
      return ctx.CurrentObject is PreviewInteractionAcknowledge && (val is string || val == null);
    }
  }
}
