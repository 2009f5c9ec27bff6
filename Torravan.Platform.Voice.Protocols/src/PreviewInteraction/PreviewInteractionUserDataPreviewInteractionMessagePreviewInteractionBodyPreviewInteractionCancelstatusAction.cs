/*
 * Sets a cancel's status by passing the string value through StatusEnumConverter.ToEnum, after
 * CheckConditions has confirmed that a cancel is current and the value is a string or null.
 */
namespace Torravan.Platform.Voice.Protocols.PreviewInteraction {
  using Torravan.Platform.Commons.Collections.Binding;

  class PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodyPreviewInteractionCancelstatusAction : IAction {
    public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
      ((PreviewInteractionCancel)(ctx.CurrentObject)).Status =
        StatusEnumConverter.ToEnum((string)val);
      ctx.ListParsed = true;
      return ctx;
    }

    public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
      return ctx.CurrentObject is PreviewInteractionCancel && (val is string || val == null);
    }
  }
}
