/*
 * Holds the protocol name and version strings that sit in a message header beside the body; both
 * are free-form and nothing checks their values.
 */
namespace Torravan.Platform.Voice.Protocols.PreviewInteraction {
  using System.Text;

  public class PreviewInteractionHeader {
    private string protocolName;
    private string protocolVersion;

    public string ProtocolName {
      get { return protocolName; }
      set { protocolName = value; }
    }

    public string ProtocolVersion {
      get { return protocolVersion; }
      set { protocolVersion = value; }
    }

    public override string ToString() {
      return ToString(0);
    }

    /// <summary>
    /// Prints protocolName before protocolVersion, each at ident*8 spaces; with both null the
    /// result is an empty string.
    /// </summary>
    public string ToString(int ident) {
      StringBuilder sb = new StringBuilder();
      string prefix = new string(' ', ident * 8);
      if (null != protocolName) {
  				sb.AppendFormat("{0}protocolName={1}\n", prefix, protocolName);
			}
      if (null != protocolVersion) {
  				sb.AppendFormat("{0}protocolVersion={1}\n", prefix, protocolVersion);
			}
      return sb.ToString();
    }
  }
}
