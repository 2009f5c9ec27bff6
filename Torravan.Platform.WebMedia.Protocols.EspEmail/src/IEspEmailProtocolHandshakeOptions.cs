using Torravan.Platform.Commons.Protocols;
namespace Torravan.Platform.WebMedia.Protocols.EspEmail
{
	/// <summary>
	/// An interface to handshake parameters.
	/// </summary>
	public interface IEspEmailProtocolHandshakeOptions
	{
		/// <summary>
		/// Client identity sent during the handshake.
		/// </summary>
		string ClientName { get; set; }
		string ClientApplicationType { get; set; }
	}
}
