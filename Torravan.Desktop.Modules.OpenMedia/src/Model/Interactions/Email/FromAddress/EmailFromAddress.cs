namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email.FromAddress
{
    using System;

    /// <summary>
    /// Email From Address Entity used in Desktop (not related on SDK) 
    /// </summary>
    internal class EmailFromAddress : IEmailFromAddress, IComparable<IEmailFromAddress>
    {
        /// <summary>
        /// Gets or sets the email address.
        /// </summary>
        /// <value>The email address.</value>
        public string EmailAddress { set; get; }
        /// <summary>
        /// Gets or sets the name of the display.
        /// </summary>
        /// <value>The name of the display.</value>
        public string DisplayName { set; get; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is default.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is default; otherwise, <c>false</c>.
        /// </value>
        public bool IsDefault { set; get; }

        /// <summary>
        /// Compares to.
        /// </summary>
        /// <param name="other">The other.</param>
        public int CompareTo(IEmailFromAddress other)
        {
            // Null sorts after any address. DisplayName must not be null on this instance, or the
            // call throws.
            if (other == null)
            {
                return -1;
            }
            // Ordering is by display name only, culture-sensitive and case-sensitive, so equal
            // names compare as 0 whatever the address is.
            return DisplayName.CompareTo(other.DisplayName);
        }
    }
}
