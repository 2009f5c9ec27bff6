using System;
namespace Torravan.Enterprise.Commons.Collections
{
    /// <summary>
    /// Nullable alternative for an integer value type
    /// </summary>
    /// <remarks>Was created as an .NET Framework 2.0 analogue for structure with the same name from .NET Framework 3.5</remarks>
	public class NullableInt
	{
		/// <summary>
		/// Holds a boxed int, or null when no value has been set.
		/// </summary>
		private object i;

		public NullableInt()
		{
		}

		public NullableInt(int value)
		{
			i = value;
		}

        /// <summary>
        /// Determines whether the specified Object is equal to the current Object.
        /// </summary>
        /// <param name="obj">Object to compare with the current Instance</param>
        /// <returns>Ture or false</returns>
		public override bool Equals(object obj)
		{
			if (obj is int)
			{
				// Compares a boxed int with the stored object, so it is false when this instance
				// is empty.
				return obj.Equals(i);
			}
			else if (obj is NullableInt)
			{
				// This delegates to obj's own Equals with the stored boxed int, which in turn
				// compares that int with obj's stored value.
				return obj.Equals(i);
			}

		    return (i == null && obj == null) || base.Equals(obj);
		}

        /// <summary>
        /// Serves as a hash function for a particular type
        /// </summary>
        /// <returns>A hash code for the current Object, K.</returns>
        public override int GetHashCode()
		{
            if (i != null)
            {
                return ((int)i).GetHashCode();
            }
		    // An empty instance hashes the same as one holding Int32.MinValue.
		    return Int32.MinValue.GetHashCode();
		}

		public static explicit operator int(NullableInt ni)
		{
			// An empty instance throws here, as unboxing null fails; a null ni throws too.
			return (int)ni.i;
		}

		public static implicit operator NullableInt(int value)
		{
			return new NullableInt(value);
		}

        /// <summary>
        /// Gets the string (with value or "null") that represents the current NullableInt object. 
        /// </summary>
        /// <returns>A string that represents the current NullableInt object including null possiblity.</returns>
        public override string ToString()
        {
            if (i == null)
            {
                // An empty instance is rendered as the literal text "null" rather than an empty
                // string.
                return "null";
            }
			else
				return ((Int32)i).ToString();
        }

        /// <summary>
        /// Gets the string (with value or "null") that represents the current NullableInt object. 
        /// </summary>
        /// <param name="provider">Interface that defines numeric formatting support.</param>
        /// <returns>A string that represents the current NullableInt object including null possiblity.</returns>
        public string ToString(IFormatProvider provider)
        {
            if (i == null)
            {
                return "null";
            }
            else
                return ((Int32)i).ToString(provider);
        }

        /// <summary>
        /// Gets the string (with value or "null") that represents the current NullableInt object. 
        /// </summary>
        /// <param name="format">Formatting string.</param>
        /// <returns>A string that represents the current NullableInt object including null possiblity.</returns>
        public string ToString(string format)
        {
            if (i == null)
            {
                return "null";
            }
            else
                return ((Int32)i).ToString(format);
        }

        /// <summary>
        /// Gets the string (with value or "null") that represents the current NullableInt object. 
        /// </summary>
        /// <param name="format">Formatting string.</param>
        /// <param name="provider">Interface that defines numeric formatting support.</param>
        /// <returns>A string that represents the current NullableInt object including null possiblity.</returns>
        public string ToString(string format, IFormatProvider provider)
        {
            if (i == null)
            {
                return "null";
            }
            else
                return ((Int32)i).ToString(format, provider);
        }
    }
}
