/*
 * Wraps Statuses in a NullableEnum subclass that converts implicitly from the enum and explicitly
 * back.
 */
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
  [EnumType(typeof(Statuses))]
  public class NullableStatuses:NullableEnum
  {
    /// <summary>
    /// Casting a null wrapper throws NullReferenceException, because n.val is read unchecked.
    /// </summary>
    public static explicit operator Statuses(NullableStatuses n)
    {
      return (Statuses)n.val;
    }

    public static implicit operator NullableStatuses(Statuses val)
    {
      return new NullableStatuses(val);
    }

    public NullableStatuses():base()
    { }
    public NullableStatuses(Statuses v):base(v)
    { }
  }
}
