/*
 * Converts between NullableBool and its string form, passing null through in both directions.
 */
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Commons.Protocols.Internal.Custom
{
    /// <summary>
    /// Provide string format boolean convert support.
    /// </summary>
    public class BoolConverter
    {
        public static string FromBool(NullableBool val)
            {
			if (val != null)
			{
				return ((bool)val) ? "TRUE" : "FALSE";
			}

			return null;
		}

		public static NullableBool ToBool(string val)
		{
			if (val == null)
			{
				return null;
			}

			// Case-insensitive, so "Yes", "ON" or "1" give true; any other text, including "" or
			// "2", gives false.
			return (string.Compare("true", val, true) == 0
					|| string.Compare("yes", val ,true) == 0
					|| string.Compare("on", val, true) == 0
					|| string.Compare("1", val, true) == 0) ? true : false;
		}
	}
}
