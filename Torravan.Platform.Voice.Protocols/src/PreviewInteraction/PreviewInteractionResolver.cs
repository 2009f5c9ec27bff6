/*
 * Starts unmarshalling: Resolve ignores its key and list and always returns a new root context
 * whose current object is an empty PreviewInteractionUserData.
 */
namespace Torravan.Platform.Voice.Protocols.PreviewInteraction {
  using Torravan.Platform.Commons.Collections;
  using Torravan.Platform.Commons.Collections.Binding;

  class PreviewInteractionResolver : IResolver {
    public UnmarshalContext Resolve(string key, KeyValueCollection kvlist) {
      UnmarshalContext ctx = UnmarshalContext.CreateRootContext();
			ctx.CurrentObject = new PreviewInteractionUserData();
      return ctx;
    }
  }
}
