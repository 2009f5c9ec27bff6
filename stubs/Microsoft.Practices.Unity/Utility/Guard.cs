// Stub of the old Microsoft.Practices.Unity.Utility namespace: the argument guard.
using System;

namespace Microsoft.Practices.Unity.Utility
{
  public static class Guard
  {
    public static void ArgumentNotNull(object argumentValue, string argumentName)
    {
      if (argumentValue == null) throw new ArgumentNullException(argumentName);
    }
  }
}
