/*
 * Decides equality of values by their ToString text lowercased in one culture, so values whose
 * text differs only in letter case count as the same key. Equals goes through a
 * CaseInsensitiveComparer built with the same culture, and GetHashCode lowercases with that
 * culture too, so equal values hash alike.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Torravan.Enterprise.Commons
{
  [Serializable]
  public class CustomComparer<T> : IEqualityComparer<T>
  {
     #region Private & public fields
     private CaseInsensitiveComparer<T> myComparer;
     private CultureInfo m_Culture = null;
     #endregion

     #region Constructor & destructor

     /// <summary>
     /// Equality and hashing both use the invariant culture, so keys that compare equal hash
     /// alike.
     /// </summary>
     public CustomComparer()
     {
       m_Culture = CultureInfo.InvariantCulture;
       myComparer = CaseInsensitiveComparer<T>.DefaultInvariant;
     }

     public CustomComparer(CultureInfo myCulture)
     {
       m_Culture = myCulture;
       myComparer = new CaseInsensitiveComparer<T>(myCulture);
     }

    #endregion
    #region IEqualityComparer<T> implementation
    public bool Equals(T x, T y)
    {
      if (myComparer.Compare(x, y) == 0)
      {
        return true;
      }
      return false;
    }

    public int GetHashCode(T obj)
    {
      // A null value hashes to -1 instead of calling ToString.
      return obj == null ? -1 : obj.ToString().ToLower(m_Culture).GetHashCode();
    }
    #endregion
  }
}
