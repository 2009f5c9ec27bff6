/*
 * Wraps ResponseType in a NullableEnum subclass that converts implicitly from the enum and
 * explicitly back to it.
 */
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
  [EnumType(typeof(ResponseType))]
  public class NullableResponseType:NullableEnum
  {
    public static explicit operator ResponseType(NullableResponseType n)
    {
      return (ResponseType)n.val;
    }

    /// <summary>
    /// Every implicit conversion allocates a new wrapper, so two conversions of one value give
    /// distinct objects.
    /// </summary>
    public static implicit operator NullableResponseType(ResponseType val)
    {
      return new NullableResponseType(val);
    }

    public NullableResponseType():base()
    { }
    public NullableResponseType(ResponseType v):base(v)
    { }
  }
}
