/*
 * Wraps ErrorCodes in a NullableEnum subclass that converts implicitly from the enum and
 * explicitly back to it.
 */
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
  [EnumType(typeof(ErrorCodes))]
  public class NullableErrorCodes:NullableEnum
  {
    /// <summary>
    /// Casting a null wrapper throws NullReferenceException, because n.val is read unchecked.
    /// </summary>
    public static explicit operator ErrorCodes(NullableErrorCodes n)
    {
      return (ErrorCodes)n.val;
    }

    public static implicit operator NullableErrorCodes(ErrorCodes val)
    {
      return new NullableErrorCodes(val);
    }

    public NullableErrorCodes():base()
    { }
    public NullableErrorCodes(ErrorCodes v):base(v)
    { }
  }
}
