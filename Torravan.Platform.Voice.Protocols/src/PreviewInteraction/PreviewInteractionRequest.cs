/*
 * Models a request carrying dn, destinationDn and a KeyValueCollection of user data, settable in
 * any order and printed only when non-null.
 */
namespace Torravan.Platform.Voice.Protocols.PreviewInteraction {
  using System.Text;

  using Torravan.Platform.Commons.Collections;

  public class PreviewInteractionRequest {
    private string dn;
    private string destinationDn;
    private KeyValueCollection userData;

    public string Dn {
      get { return dn; }
      set { dn = value; }
    }

    public string DestinationDn {
      get { return destinationDn; }
      set { destinationDn = value; }
    }

    public KeyValueCollection UserData {
      get { return userData; }
      set { userData = value; }
    }

    public override string ToString() {
      return ToString(0);
    }

    /// <summary>
    /// Unlike cancel, request prints userData last, after the two dn lines, so a request with dn
    /// "A" and ident 1 starts with eight spaces and then dn=A.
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
      if (null != userData) {
  				sb.AppendFormat("{0}userData={1}\n", prefix, userData);
			}
      return sb.ToString();
    }
  }
}
