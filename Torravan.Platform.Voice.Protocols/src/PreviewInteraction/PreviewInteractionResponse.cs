namespace Torravan.Platform.Voice.Protocols.PreviewInteraction {
  using System.Text;

  /// <summary>
  /// Has the same fields as the acknowledge. The status is a NullableStatus reference, so a missing
  /// status stays null and is not printed.
  /// </summary>
  public class PreviewInteractionResponse {
    private string dn;
    private string destinationDn;
    private NullableStatus status;

    public string Dn {
      get { return dn; }
      set { dn = value; }
    }

    public string DestinationDn {
      get { return destinationDn; }
      set { destinationDn = value; }
    }

    public NullableStatus Status {
      get { return status; }
      set { status = value; }
    }

    public override string ToString() {
      return ToString(0);
    }

    /// <summary>
    /// Only the fields that are set are printed; a status that was never set prints nothing.
    /// </summary>
    public string ToString(int ident) {
      StringBuilder sb = new StringBuilder();
      string prefix = new string(' ', ident * 8);
      if (null != dn) {
  				sb.AppendFormat("{0}dn={1}\n", prefix, dn);
			}
      if (null != destinationDn) {
  				sb.AppendFormat("{0}destinationDn={1}\n", prefix, destinationDn);
			}
      if (null != status) {
  				sb.AppendFormat("{0}status={1}\n", prefix, status);
			}
      return sb.ToString();
    }
  }
}
