/*
 * Assigns a KeyValueCollection to the cancel's UserData as a plain field value, without creating a
 * child context, so the collection's entries are not bound to typed objects here; null is accepted
 * and clears the field.
 */
namespace Torravan.Platform.Voice.Protocols.PreviewInteraction {
  using Torravan.Platform.Commons.Collections;
  using Torravan.Platform.Commons.Collections.Binding;

  class PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodyPreviewInteractionCanceluserDataAction : IAction {
    public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
      ((PreviewInteractionCancel)(ctx.CurrentObject)).UserData =
        ((KeyValueCollection)val);
      ctx.ListParsed = true;
      return ctx;
    }

    public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
      return ctx.CurrentObject is PreviewInteractionCancel && (val is KeyValueCollection || val == null);
    }
  }
}
