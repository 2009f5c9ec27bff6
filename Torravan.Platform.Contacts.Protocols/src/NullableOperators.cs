/*
 * Wraps an Operators value in a NullableEnum; the implicit operator wraps a plain value, and the
 * explicit operator casts the stored val back.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Contacts.Protocols.ContactServer;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
  [EnumType(typeof(Operators))]
  public class NullableOperators:NullableEnum
  {

    public static explicit operator Operators(NullableOperators n)
    {
      return (Operators)n.val;
    }

    public static implicit operator NullableOperators(Operators val)
    {
      return new NullableOperators(val);
    }

    public NullableOperators():base()
    { }
    public NullableOperators(Operators v):base(v)
    { }
  }
}
