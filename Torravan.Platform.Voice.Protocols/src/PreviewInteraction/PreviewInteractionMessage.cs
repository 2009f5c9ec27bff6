/*
 * Ties a header to a body as the top level of a message, which PreviewInteractionUserData wraps in
 * turn.
 */
namespace Torravan.Platform.Voice.Protocols.PreviewInteraction {
  using System.Text;

  public class PreviewInteractionMessage {
    private PreviewInteractionHeader header;
    private PreviewInteractionBody body;

    public PreviewInteractionHeader PreviewInteractionHeader {
      get { return header; }
      set { header = value; }
    }

    public PreviewInteractionBody PreviewInteractionBody {
      get { return body; }
      set { body = value; }
    }

    public override string ToString() {
      return ToString(0);
    }

    /// <summary>
    /// Printed labels are header and body, not the property names; each nested part is appended
    /// unindented after its label.
    /// </summary>
    public string ToString(int ident) {
      StringBuilder sb = new StringBuilder();
      string prefix = new string(' ', ident * 8);
      if (null != header) {
  				sb.AppendFormat("{0}header={1}\n", prefix, header);
			}
      if (null != body) {
  				sb.AppendFormat("{0}body={1}\n", prefix, body);
			}
      return sb.ToString();
    }
  }
}
