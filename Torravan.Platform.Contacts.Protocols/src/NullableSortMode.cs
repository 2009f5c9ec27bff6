/*
 * Wraps SortMode in a NullableEnum subclass that converts implicitly from the enum and explicitly
 * back.
 */
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
  [EnumType(typeof(SortMode))]
  public class NullableSortMode:NullableEnum
  {
    /// <summary>
    /// Casting a null wrapper throws NullReferenceException, because n.val is read unchecked.
    /// </summary>
    public static explicit operator SortMode(NullableSortMode n)
    {
      return (SortMode)n.val;
    }

    public static implicit operator NullableSortMode(SortMode val)
    {
      return new NullableSortMode(val);
    }

    public NullableSortMode():base()
    { }
    public NullableSortMode(SortMode v):base(v)
    { }
  }
}
