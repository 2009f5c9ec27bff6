/*
 * Stores a string or null value in a response's destinationDn once CheckConditions has seen a
 * response as the current object; the context comes back unchanged apart from ListParsed.
 */
namespace Torravan.Platform.Voice.Protocols.PreviewInteraction {
  using Torravan.Platform.Commons.Collections.Binding;

  class PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodyPreviewInteractionResponsedestinationDnAction : IAction {
    public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
      ((PreviewInteractionResponse)(ctx.CurrentObject)).DestinationDn =
        ((string)val);
      ctx.ListParsed = true;
      return ctx;
    }

    public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
      return ctx.CurrentObject is PreviewInteractionResponse && (val is string || val == null);
    }
  }
}
