/*
 * Formats a contact with first and last names, a read-only FullName, a phone number and an email
 * address, and lets callers set further attributes as string key-value pairs.
 */
using Torravan.Desktop.Infrastructure.ObjectFormat;

namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
    public interface IFormattedCfgContact
        : IFormattedObject
    {
        string FirstName { get; set; }

        string LastName { get; set; }

        string FullName { get; }

        string PhoneNumber { get; set; }

        string EmailAddress { get; set; }

        void SetCustomContactAttribute(string key, string value);
    }
}
