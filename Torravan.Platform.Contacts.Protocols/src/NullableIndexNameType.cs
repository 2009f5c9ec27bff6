/*
 * Wraps an IndexNameType in a NullableEnum; the implicit operator wraps a plain value, and the
 * explicit operator casts the stored val back to the enum.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Contacts.Protocols.ContactServer;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
  [EnumType(typeof(IndexNameType))]
  public class NullableIndexNameType:NullableEnum
  {

    public static explicit operator IndexNameType(NullableIndexNameType n)
    {
      return (IndexNameType)n.val;
    }

    public static implicit operator NullableIndexNameType(IndexNameType val)
    {
      return new NullableIndexNameType(val);
    }

    public NullableIndexNameType():base()
    { }
    public NullableIndexNameType(IndexNameType v):base(v)
    { }
  }
}
