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
    /// Returns only 0 or 1, never negative, so this gives equality, not an ordering; sorting with
    /// it gives no meaningful order. Null arguments throw when ToString is called.
    /// </summary>
    public int Compare(T x, T y)
    {
      int order = -1;

      // Both values are lowercased with the same culture, so case folding follows that culture's
      // rules.
      if (x.ToString().ToLower(m_culture).Equals(y.ToString().ToLower(m_culture)))
      {
        order = 0;
      }
      else
      {
        order = 1;
      }
      return order;
    }
    #endregion
  }
}
