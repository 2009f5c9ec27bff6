/*
 * Declares one sender address for outgoing email, which implementations compare to order them, and
 * the error code enum that IEmailFromAddressResponse carries next to its address list.
 */
using System;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email.FromAddress
{
    public enum EmailFromAddressResponseError
    {
        No,
        ConfigServerNoConnected,
        OptionEmpty,
        BusinessAttributeNotFound,
        BusinessAttributeIsEmpty,
        BusinessAttributeValuesAreDisables
    }

    public interface IEmailFromAddress : IComparable<IEmailFromAddress>
    {
        string EmailAddress { get; set; }
        string DisplayName { get; set; }
        bool IsDefault { get; set; }
    }
}
