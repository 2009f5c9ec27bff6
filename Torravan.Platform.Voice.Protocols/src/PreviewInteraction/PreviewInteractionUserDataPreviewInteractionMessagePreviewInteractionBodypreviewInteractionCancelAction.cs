/*
 * Starts a cancel section under a body: a new cancel becomes the current object of a child context
 * and is stored on the body, and that child context is returned for the cancel's own keys.
 */
namespace Torravan.Platform.Voice.Protocols.PreviewInteraction {
  using Torravan.Platform.Commons.Collections;
  using Torravan.Platform.Commons.Collections.Binding;

  class PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodypreviewInteractionCancelAction : IAction {
    public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
      UnmarshalContext childContext = ctx.CreateChildContext();
      PreviewInteractionCancel msg = new PreviewInteractionCancel();
      childContext.CurrentObject = msg;
      ((PreviewInteractionBody) (ctx.CurrentObject)).PreviewInteractionCancel = msg;
      return childContext;
    }

    public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
      return ctx.CurrentObject is PreviewInteractionBody && (val is KeyValueCollection || val == null);
    }
  }
}
