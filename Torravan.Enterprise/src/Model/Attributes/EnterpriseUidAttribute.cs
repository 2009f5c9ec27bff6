/*
 * Attribute that tags one property or field with a GUID, either passed to the constructor or
 * generated, and whose hash code and string form both come from that GUID.
 */
using System;

namespace Torravan.Enterprise.Model.Attributes
{
  /// <summary>
  /// This custom attribute provides a GUID to fields or properties.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field,
                 AllowMultiple = false, Inherited = true)]
  public sealed class EnterpriseUidAttribute : Attribute
  {
    /// <summary>
    /// A fresh GUID is drawn each time this constructor runs, and reflection runs it every time the
    /// attribute is read.
    /// </summary>
    public EnterpriseUidAttribute()
      : this(Guid.NewGuid())
    {
    }

    public EnterpriseUidAttribute(Guid id)
    {
      m_id = id;
    }

    public Guid GetUID()
    {
      return m_id;
    }

    public override int  GetHashCode()
    {
      return m_id.GetHashCode();
    }

    public override string ToString()
    {
      return m_id.ToString();
    }

    #region Fields
    private readonly Guid m_id;
    #endregion
  }
} // namespace Torravan.Enterprise.Model.Attributes
