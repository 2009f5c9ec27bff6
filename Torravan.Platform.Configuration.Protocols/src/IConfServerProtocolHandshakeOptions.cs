/*
 * Settings contract for a protocol handshake: client type and name, user credentials, two on/off
 * switches, and a method that takes a new password.
 */
namespace Torravan.Platform.Configuration.Protocols
{
    public interface IConfServerProtocolHandshakeOptions
    {
        int ClientApplicationType { get; set; }

        string ClientName { get; set; }

        string UserName { get; set; }

        string UserPassword { get; set; }

        bool UseLocalization { get; set; }

        bool UseSession { get; set; }

        void UseChangePasswordRegistration(string newUserPassword);
    }
}
