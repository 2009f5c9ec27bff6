/*
 * Outermost object of the binding: it wraps one message, and the resolver creates it empty as the
 * root before any key is bound.
 */
namespace Torravan.Platform.Voice.Protocols.PreviewInteraction {
  using System.Text;

  public class PreviewInteractionUserData {
    private PreviewInteractionMessage message;

    public PreviewInteractionMessage PreviewInteractionMessage {
      get { return message; }
      set { message = value; }
    }

    public override string ToString() {
      return ToString(0);
    }

    /// <summary>
    /// Prints message= followed by the message's own unindented text.
    /// </summary>
    public string ToString(int ident) {
      StringBuilder sb = new StringBuilder();
      string prefix = new string(' ', ident * 8);
      if (null != message) {
  				sb.AppendFormat("{0}message={1}\n", prefix, message);
			}
      return sb.ToString();
    }
  }
}
