/*
 * Groups the five payloads a message body can carry: error, request, response, acknowledge and
 * cancel. Each is an independent nullable reference, and nothing here stops several being set at
 * once. The body-level binding actions attach a new acknowledge, cancel or response when their key
 * is met, and ToString(int) reports whichever fields are present.
 */
namespace Torravan.Platform.Voice.Protocols.PreviewInteraction {
  using System.Text;

  public class PreviewInteractionBody {
    private PreviewInteractionError error;
    private PreviewInteractionRequest previewInteractionRequest;
    private PreviewInteractionResponse previewInteractionResponse;
    private PreviewInteractionAcknowledge previewInteractionAcknowledge;
    private PreviewInteractionCancel previewInteractionCancel;

    public PreviewInteractionError PreviewInteractionError {
      get { return error; }
      set { error = value; }
    }

    public PreviewInteractionRequest PreviewInteractionRequest {
      get { return previewInteractionRequest; }
      set { previewInteractionRequest = value; }
    }

    public PreviewInteractionResponse PreviewInteractionResponse {
      get { return previewInteractionResponse; }
      set { previewInteractionResponse = value; }
    }

    public PreviewInteractionAcknowledge PreviewInteractionAcknowledge {
      get { return previewInteractionAcknowledge; }
      set { previewInteractionAcknowledge = value; }
    }

    public PreviewInteractionCancel PreviewInteractionCancel {
      get { return previewInteractionCancel; }
      set { previewInteractionCancel = value; }
    }

    public override string ToString() {
      return ToString(0);
    }

    /// <summary>
    /// Nested objects are formatted by their own parameterless ToString, which passes indent 0, so
    /// their lines follow "=" unindented rather than at ident+1. Each nested result ends in a
    /// newline, so a second line break follows it. Fields print in declaration order, not in the
    /// order they were set.
    /// </summary>
    public string ToString(int ident) {
      StringBuilder sb = new StringBuilder();
      string prefix = new string(' ', ident * 8);
      if (null != error) {
  				sb.AppendFormat("{0}error={1}\n", prefix, error);
			}
      if (null != previewInteractionRequest) {
  				sb.AppendFormat("{0}previewInteractionRequest={1}\n", prefix, previewInteractionRequest);
			}
      if (null != previewInteractionResponse) {
  				sb.AppendFormat("{0}previewInteractionResponse={1}\n", prefix, previewInteractionResponse);
			}
      if (null != previewInteractionAcknowledge) {
  				sb.AppendFormat("{0}previewInteractionAcknowledge={1}\n", prefix, previewInteractionAcknowledge);
			}
      if (null != previewInteractionCancel) {
  				sb.AppendFormat("{0}previewInteractionCancel={1}\n", prefix, previewInteractionCancel);
			}
      return sb.ToString();
    }
  }
}
