/*
 * Stores a string or null value as a response's Dn and sets ListParsed before returning the same
 * context, which keeps the response current for its next key.
 */
namespace Torravan.Platform.Voice.Protocols.PreviewInteraction {
  using Torravan.Platform.Commons.Collections.Binding;

  class PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodyPreviewInteractionResponsednAction : IAction {
    public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
      ((PreviewInteractionResponse)(ctx.CurrentObject)).Dn =
        ((string)val);
      ctx.ListParsed = true;
      return ctx;
    }

    public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
      return ctx.CurrentObject is PreviewInteractionResponse && (val is string || val == null);
    }
  }
}
