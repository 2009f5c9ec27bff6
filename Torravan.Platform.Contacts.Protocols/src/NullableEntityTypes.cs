/*
 * Wraps EntityTypes in a NullableEnum subclass that converts implicitly from the enum and
 * explicitly back to it.
 */
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
  [EnumType(typeof(EntityTypes))]
  public class NullableEntityTypes:NullableEnum
  {
    /// <summary>
    /// Casting a null wrapper throws NullReferenceException, because n.val is read unchecked.
    /// </summary>
    public static explicit operator EntityTypes(NullableEntityTypes n)
    {
      return (EntityTypes)n.val;
    }

    public static implicit operator NullableEntityTypes(EntityTypes val)
    {
      return new NullableEntityTypes(val);
    }

    public NullableEntityTypes():base()
    { }
    public NullableEntityTypes(EntityTypes v):base(v)
    { }
  }
}
