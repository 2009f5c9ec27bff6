using System;

namespace Torravan.Platform.Commons.Protocols.Internal.Custom
{
	/// <summary>
	/// Base class for all Framework custom types' implementation -- KeyValueCollection data-bucket based type.
	/// </summary>
	[Serializable()]
	public abstract class AbstractComparableClass
	{
		/// <summary>
		/// Override it to implement the data comparing.
		/// </summary>
		/// <param name="obj">the other object.</param>
		/// <returns>false if this object type is not match to the other one;
		/// false if the data of this object is not same as the other one;
		/// true if this object type is match to the other one and the data of this object is same as the other one. </returns>
		protected abstract bool IsContentEquals(object obj);

		/// <summary>
		/// Override it to implement the hash code calculating.
		/// </summary>
		/// <returns>full type name and all data mixing hash code </returns>
		protected abstract int CalcHashCode();

		protected AbstractComparableClass()
		{
		}

		#region Compare the custom types

		/// <summary>
		/// Equality is reference, then exact runtime type, then content; subclasses only compare
		/// data, so IsContentEquals may assume the other object has the same type.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			if (obj == this)
			{
				return true;
			}

			// Exact type match keeps Equals symmetric between a base and a derived instance with
			// equal data.
			if (GetType() != obj.GetType())
			{
				return false;
			}

			return IsContentEquals(obj);
		}

		/// <summary>
		/// Subclasses must keep CalcHashCode consistent with IsContentEquals so equal objects hash
		/// alike.
		/// </summary>
		public override int GetHashCode()
		{
			return CalcHashCode();
		}
		#endregion
	}
}
