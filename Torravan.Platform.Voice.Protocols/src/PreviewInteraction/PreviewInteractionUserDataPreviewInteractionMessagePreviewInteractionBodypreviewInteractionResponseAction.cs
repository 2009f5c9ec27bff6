/*
 * Starts a response section under a body by creating a response, linking it to the body and
 * returning a child context with the response current; the value, a KeyValueCollection or null, is
 * not read here.
 */
namespace Torravan.Platform.Voice.Protocols.PreviewInteraction {
  using Torravan.Platform.Commons.Collections;
  using Torravan.Platform.Commons.Collections.Binding;

  class PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodypreviewInteractionResponseAction : IAction {
    public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
      UnmarshalContext childContext = ctx.CreateChildContext();
      PreviewInteractionResponse msg = new PreviewInteractionResponse();
      childContext.CurrentObject = msg;
      ((PreviewInteractionBody) (ctx.CurrentObject)).PreviewInteractionResponse = msg;
      return childContext;
    }

    public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
      return ctx.CurrentObject is PreviewInteractionBody && (val is KeyValueCollection || val == null);
    }
  }
}
