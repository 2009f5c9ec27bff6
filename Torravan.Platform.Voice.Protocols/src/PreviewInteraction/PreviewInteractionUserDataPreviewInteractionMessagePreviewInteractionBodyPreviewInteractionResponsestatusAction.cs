/*
 * Turns a string value into the response's status via StatusEnumConverter.ToEnum; the guard checks
 * only the value's type, not its text, so any string reaches the converter.
 */
namespace Torravan.Platform.Voice.Protocols.PreviewInteraction {
  using Torravan.Platform.Commons.Collections.Binding;

  class PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodyPreviewInteractionResponsestatusAction : IAction {
    public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
      ((PreviewInteractionResponse)(ctx.CurrentObject)).Status =
        StatusEnumConverter.ToEnum((string)val);
      ctx.ListParsed = true;
      return ctx;
    }

    public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
      return ctx.CurrentObject is PreviewInteractionResponse && (val is string || val == null);
    }
  }
}
