/*
 * Assigns a cancel's Dn; the guard requires the current object to be a cancel, so a dn key met
 * while an acknowledge is current fails this check.
 */
namespace Torravan.Platform.Voice.Protocols.PreviewInteraction {
  using Torravan.Platform.Commons.Collections.Binding;

  class PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodyPreviewInteractionCanceldnAction : IAction {
    public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
      ((PreviewInteractionCancel)(ctx.CurrentObject)).Dn =
        ((string)val);
      ctx.ListParsed = true;
      return ctx;
    }

    public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
      return ctx.CurrentObject is PreviewInteractionCancel && (val is string || val == null);
    }
  }
}
