/*
 * Sets an acknowledge's Dn from a string or null value; a null value clears Dn, since casting null
 * to string yields null.
 */
namespace Torravan.Platform.Voice.Protocols.PreviewInteraction {
  using Torravan.Platform.Commons.Collections.Binding;

  class PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodyPreviewInteractionAcknowledgednAction : IAction {
    public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
      ((PreviewInteractionAcknowledge)(ctx.CurrentObject)).Dn =
        ((string)val);
      // Returns the same context, so the acknowledge stays the current object for its sibling
      // keys.
      ctx.ListParsed = true;
      return ctx;
    }

    public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
      return ctx.CurrentObject is PreviewInteractionAcknowledge && (val is string || val == null);
    }
  }
}
