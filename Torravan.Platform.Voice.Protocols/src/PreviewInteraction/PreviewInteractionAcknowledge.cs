/*
 * Holds an acknowledge message's dn, destinationDn and status as plain settable fields; the
 * acknowledge binding actions fill them while a key-value list is unmarshalled, and ToString(int)
 * prints only the fields that are set.
 */
namespace Torravan.Platform.Voice.Protocols.PreviewInteraction {
  using System.Text;

  public class PreviewInteractionAcknowledge {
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
    /// Each line is indented by ident*8 spaces, so ident 1 gives 8; a negative ident makes the
    /// string constructor throw.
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
