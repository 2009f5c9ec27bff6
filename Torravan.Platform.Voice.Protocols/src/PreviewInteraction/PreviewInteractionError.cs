/*
 * Describes an error reply as three independent strings, errorCode, reason and dn, and prints
 * whichever are non-null.
 */
namespace Torravan.Platform.Voice.Protocols.PreviewInteraction {
  using System.Text;

  public class PreviewInteractionError {
    private string errorCode;
    private string reason;
    private string dn;

    public string ErrorCode {
      get { return errorCode; }
      set { errorCode = value; }
    }

    public string Reason {
      get { return reason; }
      set { reason = value; }
    }

    public string Dn {
      get { return dn; }
      set { dn = value; }
    }

    public override string ToString() {
      return ToString(0);
    }

    /// <summary>
    /// Null fields are skipped but empty strings are kept, so ErrorCode = "" prints "errorCode="
    /// and a newline; lines keep the order errorCode, reason, dn.
    /// </summary>
    public string ToString(int ident) {
      StringBuilder sb = new StringBuilder();
      string prefix = new string(' ', ident * 8);
      if (null != errorCode) {
  				sb.AppendFormat("{0}errorCode={1}\n", prefix, errorCode);
			}
      if (null != reason) {
  				sb.AppendFormat("{0}reason={1}\n", prefix, reason);
			}
      if (null != dn) {
  				sb.AppendFormat("{0}dn={1}\n", prefix, dn);
			}
      return sb.ToString();
    }
  }
}
