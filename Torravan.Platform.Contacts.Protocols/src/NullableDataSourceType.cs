/*
 * Wraps a DataSourceType in a NullableEnum; the implicit operator wraps a plain value, and the
 * explicit operator casts the stored val back to the enum.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Contacts.Protocols.ContactServer;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
  [EnumType(typeof(DataSourceType))]
  public class NullableDataSourceType:NullableEnum
  {

    public static explicit operator DataSourceType(NullableDataSourceType n)
    {
      return (DataSourceType)n.val;
    }

    public static implicit operator NullableDataSourceType(DataSourceType val)
    {
      return new NullableDataSourceType(val);
    }

    public NullableDataSourceType():base()
    { }
    public NullableDataSourceType(DataSourceType v):base(v)
    { }
  }
}
