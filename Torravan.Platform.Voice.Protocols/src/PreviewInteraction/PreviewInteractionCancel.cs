/*
 * Carries a cancel message's user data, dn, destinationDn and status; unlike the acknowledge and
 * response shapes it also takes a KeyValueCollection, which the cancel userData action assigns
 * from the parsed value.
 */
namespace Torravan.Platform.Voice.Protocols.PreviewInteraction {
  using System.Text;

  using Torravan.Platform.Commons.Collections;

  public class PreviewInteractionCancel {
    private KeyValueCollection userData;
    private string dn;
    private string destinationDn;
    private NullableStatus status;

    public KeyValueCollection UserData {
      get { return userData; }
      set { userData = value; }
    }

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
    /// userData is printed through the collection's own ToString, so its layout is decided by
    /// KeyValueCollection; an empty but non-null collection still yields a userData= line.
    /// </summary>
    public string ToString(int ident) {
      StringBuilder sb = new StringBuilder();
      string prefix = new string(' ', ident * 8);
      if (null != userData) {
  				sb.AppendFormat("{0}userData={1}\n", prefix, userData);
			}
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
