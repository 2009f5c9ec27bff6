using System.Collections.Generic;
using System.Globalization;
using System; 

namespace Torravan.Enterprise.Commons
{
  [Serializable]
  public class CaseInsensitiveComparer<T> : IComparer<T>
  {
    private CultureInfo m_culture;

    public static CaseInsensitiveComparer<T> DefaultInvariant
    {
      get { return new CaseInsensitiveComparer<T>(CultureInfo.InvariantCulture); }
    }

    public CaseInsensitiveComparer(CultureInfo culture)
    {
      m_culture = culture;
    }
    #region IComparer<T> Members

    /// <summary>
    /// Returns 0 when the values are equal ignoring case, otherwise the ordinal order of the
    /// lowercased values. Null arguments throw when ToString is called.
    /// </summary>
    public int Compare(T x, T y)
    {
      // Both values are lowercased with the same culture, so case folding follows that culture's
      // rules.
      return string.CompareOrdinal(x.ToString().ToLower(m_culture), y.ToString().ToLower(m_culture));
    }
    #endregion
  }
}
