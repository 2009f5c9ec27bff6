/*
 * SMS version of the email sender-address contracts: a comparable sender phone number entry, a
 * manager that builds the list from an option and a business attribute, and a response with an
 * error code, the numbers and a default index.
 */
using System;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms.FromNumber
{
    public enum ISmsFromNumberResponseError
    {
        No,
        ConfigServerNoConnected,
        OptionEmpty,
        BusinessAttributeNotFound,
        BusinessAttributeIsEmpty,
        BusinessAttributeValuesAreDisables
    }

    public interface ISmsFromNumber : IComparable<ISmsFromNumber>
    {
        string PhoneNumber { get; set; }
        string DisplayName { get; set; }
        bool IsDefault { get; set; }
    }

    public interface ISmsFromNumberManager
    {
        ISmsFromNumberResponse GetFromNumbers();

        string OptionName { get; }

        string BusinessAttribute { get; }
    }

    public interface ISmsFromNumberResponse
    {
        /// <summary>
        /// ErrorCode
        /// </summary>
        ISmsFromNumberResponseError ErrorCode { get; set; }

        /// <summary>
        /// sms from numbers
        /// </summary>
        System.Collections.Generic.IList<ISmsFromNumber> SmsFromNumbers { get; set; }

        /// <summary>
        /// Index of the default number in SmsFromNumbers
        /// </summary>
        int DefaultIndex { get; set; }

        /// <summary>
        /// Every class already inherits a public ToString from object, and that method satisfies
        /// this member, so declaring it here places no new requirement on implementers.
        /// </summary>
        string ToString();
    }
}
