/*
 * Implements nullable wrappers for int, bool, DateTime and enums by storing the value boxed in an
 * object field, where null means no value. BaseNullable<T> supplies the shared behavior. Its
 * ToString writes "null" for a missing value and prints DateTime values in UTC with millisecond
 * precision. Its Equals compares the raw value, and its GetHashCode drops the sub-millisecond
 * ticks of DateTime values. Each concrete subclass adds conversion operators to and from its plain
 * type, and the bool and DateTime wrappers also convert from strings. EnumTypeAttribute carries a
 * Type argument.
 */
using System;
using System.Globalization;

namespace Torravan.Platform.Commons.Collections
{
	[Serializable]
	public abstract class BaseNullable<T>: INullable
	{
		/// <summary>
		/// Holds the boxed value or null; the subclasses assign it directly rather than going
		/// through the base constructor.
		/// </summary>
		protected object val;

		protected BaseNullable(){}
		protected BaseNullable(T value)
		{
			this.val = value;
		}

		public override string ToString()
		{
            if (val != null)
            {
                if (val is DateTime)
                {
                    // Converted to UTC before formatting so that the trailing Z in the format is
                    // accurate; a Local value is shifted by the machine's offset, and an
                    // Unspecified value is treated as local.
                    DateTime dt = ((DateTime)val).ToUniversalTime();

                    return dt.ToString(GeneralFormats.DateTimeSerializeAndPrintFormat);  // "yyyy-MM-ddTHH:mm:ss.fffZ"
                }
                else
                {
                    return ((T)val).ToString();
                }
            }
            else
                return "null";
		}

		/// <summary>
		/// A T or another BaseNullable&lt;T&gt; decides through its own Equals against the raw
		/// value, so a wrapper holding 5 equals the int 5; two nulls are equal, and anything else
		/// falls back to reference equality.
		/// </summary>
		public override bool Equals(Object obj)
		{
			if (obj is T || obj is BaseNullable<T>)
				return obj.Equals(val);
			else if (val == null && obj == null)
				return true;
			else
				return base.Equals(obj);
		}

        /// <summary>
        /// Used to get hashcode of datetime type in UTC time format.
        /// </summary>
        public override int GetHashCode()
        {
            if (val != null)
            {
                // This branch is keyed on T, whereas ToString is keyed on the runtime type of val.
                if (typeof(T) == typeof(DateTime))
                {
                    DateTime dt = ((DateTime)val).ToUniversalTime();

                    // Drops the ticks below one millisecond so that values which print the same
                    // also hash the same: Ticks of 12,345,678 leave 5,678 after % 10,000 and
                    // become 12,340,000.
                    dt = dt.Subtract(TimeSpan.FromTicks(dt.Ticks % TimeSpan.TicksPerMillisecond));

                    return dt.GetHashCode();
                }
                else
                {
                    return ((T)val).GetHashCode();
                }
            }
            else
                return base.GetHashCode();
        }

		public bool IsNull
		{
			get
			{
				return (val == null);
			}
		}

		/// <summary>
		/// Unboxes val; when there is no value and T is a value type, this throws
		/// NullReferenceException.
		/// </summary>
		public T Value
		{
			get
			{
				return (T) val;
			}
		}

		object INullable.Value
		{
			get
			{
				return (T) val;
			}
		}
	}

	[Serializable]
	public abstract class NullableEnum : BaseNullable<System.Enum>
	{
		public NullableEnum():base()
		{
		}

		public NullableEnum(System.Enum v):base(v)
		{
		}
	}

	[Serializable]
	public class NullableInt : BaseNullable<int>
	{
		public NullableInt():base()
		{
		}

		public NullableInt(int ival)
		{
			this.val = ival;
		}

		/// <summary>
		/// Throws NullReferenceException when the wrapper has no value or is itself null.
		/// </summary>
		static public explicit operator int(NullableInt n)
		{
			return (int)n.val;
		}

		static public implicit operator NullableInt(int ival)
		{
			return new NullableInt(ival);
		}

		public string ToString(IFormatProvider provider)
		{
			if(val == null)
			{
				return "null";
			}

			return ((int)val).ToString(provider);
		}

        public string ToString(string format)
        {
            if (val == null)
            {
                return "null";
            }

            return ((int)val).ToString(format);
        }

        public string ToString(string format, IFormatProvider provider)
        {
            if (val == null)
            {
                return "null";
            }

            return ((int)val).ToString(format, provider);
        }
	}

	[Serializable]
	public class NullableBool : BaseNullable<bool>
	{
		public NullableBool():base()
		{
		}

		public NullableBool(bool bval)
		{
			this.val = bval;
		}

		static public explicit operator bool(NullableBool n)
		{
			return (bool)n.val;
		}

		static public implicit operator NullableBool(bool bval)
		{
			return new NullableBool(bval);
		}

		/// <summary>
		/// Any nonzero int maps to true, so -1 and 2 both give true, and 0 gives false.
		/// </summary>
		static public implicit operator NullableBool(int ival)
		{
			return new NullableBool(ival == 0 ? false : true);
		}

		/// <summary>
		/// A null string gives a wrapper with no value; otherwise bool.Parse accepts only "True" or
		/// "False", ignoring case and surrounding spaces, and throws FormatException for anything
		/// else.
		/// </summary>
		static public implicit operator NullableBool(string sval)
		{
			if(sval == null)
			{
				return new NullableBool();
			}
			return new NullableBool(bool.Parse(sval));
		}

		public string ToString(IFormatProvider provider)
		{
			if (val == null)
			{
				return "null";
			}
			return ((bool)val).ToString(provider);
		}
	}
	// Class for Pair Value.DateTime
	[Serializable]
	public class NullableDateTime : BaseNullable<DateTime>
	{
		public NullableDateTime():base()
		{
		}

		public NullableDateTime(DateTime dtval)
		{
			this.val = dtval;
		}

		static public explicit operator DateTime(NullableDateTime n)
		{
			return (DateTime)n.val;
		}

		static public implicit operator NullableDateTime(DateTime dt)
		{
			return new NullableDateTime(dt);
		}

		/// <summary>
		/// Parses with the invariant culture; a string without zone information is read as UTC, and
		/// with AssumeUniversal alone the result comes back converted to local time, which the
		/// parameterless ToString later turns back into UTC.
		/// </summary>
		static public implicit operator NullableDateTime(string sval)
		{
			if (sval == null)
			{
				return new NullableDateTime();
			}
			NullableDateTime ret = new NullableDateTime(
				DateTime.Parse(sval, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal));
			return ret;
		}
		/// <summary>
		/// Unlike the parameterless ToString, this prints the stored value without converting it to
		/// UTC, in the provider's default format.
		/// </summary>
		public string ToString(IFormatProvider provider)
		{
			if(val == null)
			{
				return "null";
			}
			return ((DateTime)val).ToString(provider);
		}
	}

	/// <summary>
	/// Stores the Type passed to it and exposes it through EnumType.
	/// </summary>
	public class EnumTypeAttribute : Attribute
	{
		Type type;
		public EnumTypeAttribute(Type t) { type = t; }
		public Type EnumType { get { return type; } }
	}
}
