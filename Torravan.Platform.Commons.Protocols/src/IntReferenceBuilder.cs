using System;

namespace Torravan.Platform.Commons.Protocols
{
	/// <summary>
	/// A basic int reference builder. Starts from 0 and iterates the reference
	/// by one every new reference needed. When it gets to max int, then it wraps
	/// around to 1.
	/// </summary>
	public class IntReferenceBuilder : AbstractReferenceBuilder
	{
		/// <summary>
		/// Zero reference value.
		/// </summary>
		public static readonly int Zero;
        private int reference;
        /// <summary>
		/// Creates a new reference.
		/// </summary>
		/// <returns>A new reference.</returns>
		public override object CreateReference() 
		{
            object result;
            // The lock makes the increment and the wrap atomic when several threads create
            // references.
            lock (this)
            {
                reference++;
                // int.MaxValue itself is never handed out, and 0 is returned only before the first
                // call. For example, after MaxValue - 1 the next reference is 1.
                if (reference == int.MaxValue)
                {
                    reference = 1;
                }
                result = reference;
            }
            return result;
		}

		/// <summary>
		/// Retrieves the reference for the give message. The reference was
		/// created by this reference builder.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <returns>The reference part of the passed message.</returns>
		public override Object RetrieveReference(IMessage message) 
		{
			Object reference = base.RetrieveReference(message);
            if (reference == null)
               return null;

			// Unboxes as int, so a reference of any other type throws InvalidCastException.
			return (int)reference;
		}
    }
}
