/*
 * Opens the acknowledge section of a body: it creates an empty acknowledge, attaches it to the
 * body and returns a child context whose current object is that acknowledge, so the acknowledge
 * leaf actions can match.
 */
namespace Torravan.Platform.Voice.Protocols.PreviewInteraction {
  using Torravan.Platform.Commons.Collections;
  using Torravan.Platform.Commons.Collections.Binding;

  class PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodypreviewInteractionAcknowledgeAction : IAction {
    public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
      UnmarshalContext childContext = ctx.CreateChildContext();
      // Each acknowledge key builds a fresh object, so a second one replaces the earlier
      // acknowledge on the body.
      PreviewInteractionAcknowledge msg = new PreviewInteractionAcknowledge();
      childContext.CurrentObject = msg;
      ((PreviewInteractionBody) (ctx.CurrentObject)).PreviewInteractionAcknowledge = msg;
      return childContext;
    }

    public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
      return ctx.CurrentObject is PreviewInteractionBody && (val is KeyValueCollection || val == null);
    }
  }
}
