/*
 * Wraps a Prefixes value in a NullableEnum; the implicit operator wraps a plain value, and the
 * explicit operator casts the stored val back.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Contacts.Protocols.ContactServer;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
  [EnumType(typeof(Prefixes))]
  public class NullablePrefixes:NullableEnum
  {

    public static explicit operator Prefixes(NullablePrefixes n)
    {
      return (Prefixes)n.val;
    }

    public static implicit operator NullablePrefixes(Prefixes val)
    {
      return new NullablePrefixes(val);
    }

    public NullablePrefixes():base()
    { }
    public NullablePrefixes(Prefixes v):base(v)
    { }
  }
}
