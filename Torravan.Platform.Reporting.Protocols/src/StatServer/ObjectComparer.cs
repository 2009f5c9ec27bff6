/*
 * Compares two objects for equality: two nulls count as equal, and one null against a value counts
 * as unequal.
 */
namespace Torravan.Platform.Reporting.Protocols.StatServer
{
	internal static class ObjectComparer
	{
		public static bool Equals(object a, object b)
		{
			if (a == null)
			{
				if (b == null)
				{
					return true;
				}
				return false;
			}
			if (b == null)
			{
				return false;
			}
			return a.Equals(b);
		}
	}
}
