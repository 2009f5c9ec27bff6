/*
 * Contract for getting the sender addresses as one response object, either from default options or
 * from a given OpenMediaOptions instance.
 */
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email.FromAddress
{
    public interface IEmailFromAddressManager
    {
        IEmailFromAddressResponse GetEmailAddresses();

        IEmailFromAddressResponse GetEmailAddresses(OpenMediaOptions openMediaOptionsRef);

        string OptionName { get; }

        string BusinessAttribute { get; }
    }
}
