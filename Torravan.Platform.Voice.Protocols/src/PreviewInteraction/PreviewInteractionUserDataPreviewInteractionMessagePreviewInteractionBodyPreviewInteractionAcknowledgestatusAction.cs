/*
 * Converts a string value to the acknowledge's status through StatusEnumConverter.ToEnum;
 * CheckConditions also lets null through, and what ToEnum returns for it is left to that
 * converter.
 */
namespace Torravan.Platform.Voice.Protocols.PreviewInteraction {
  using Torravan.Platform.Commons.Collections.Binding;

  class PreviewInteractionUserDataPreviewInteractionMessagePreviewInteractionBodyPreviewInteractionAcknowledgestatusAction : IAction {
    public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx) {
      ((PreviewInteractionAcknowledge)(ctx.CurrentObject)).Status =
        StatusEnumConverter.ToEnum((string)val);
      ctx.ListParsed = true;
      return ctx;
    }

    public bool CheckConditions(string key, object val, UnmarshalContext ctx) {
      return ctx.CurrentObject is PreviewInteractionAcknowledge && (val is string || val == null);
    }
  }
}
