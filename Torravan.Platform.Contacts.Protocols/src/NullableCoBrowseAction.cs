/*
 * Wraps CoBrowseAction in a NullableEnum subclass that converts implicitly from the enum and
 * explicitly back to it.
 */
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
  [EnumType(typeof(CoBrowseAction))]
  public class NullableCoBrowseAction:NullableEnum
  {
    /// <summary>
    /// Casting a null wrapper throws NullReferenceException, because n.val is read without a check.
    /// </summary>
    public static explicit operator CoBrowseAction(NullableCoBrowseAction n)
    {
      return (CoBrowseAction)n.val;
    }

    public static implicit operator NullableCoBrowseAction(CoBrowseAction val)
    {
      return new NullableCoBrowseAction(val);
    }

    public NullableCoBrowseAction():base()
    { }
    public NullableCoBrowseAction(CoBrowseAction v):base(v)
    { }
  }
}
