#region + Using Directives +

using System;

#endregion

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms.FromNumber
{
    #region Class SmsFromNumber

    internal class SmsFromNumber : ISmsFromNumber, IComparable<ISmsFromNumber>
    {
        #region Implementation of ISmsFromNumber

        /// <summary>
        /// Gets or sets the phone number.
        /// </summary>
        /// <value>The phone number.</value>
        public string PhoneNumber { get; set; }

        /// <summary>
        /// Gets or sets the name of the display.
        /// </summary>
        /// <value>The name of the display.</value>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is default.
        /// </summary>
        /// <value><c>true</c> if this instance is default; otherwise, <c>false</c>.</value>
        public bool IsDefault { get; set; }

        #endregion

        #region Implementation of IComparable<in ISmsFromNumber>

        /// <summary>
        /// Orders by display name so that List.Sort in the manager gives an alphabetical picker.
        /// </summary>
        public int CompareTo( ISmsFromNumber other )
        {
            if ( other == null )
            {
                // A null other sorts after this instance.
                return -1;
            }
            // Uses culture-sensitive string comparison; a null DisplayName here throws, though the
            // manager always sets one.
            return DisplayName.CompareTo( other.DisplayName );
        }

        #endregion

    }

    #endregion Sub Class SmsFromNumber
}
