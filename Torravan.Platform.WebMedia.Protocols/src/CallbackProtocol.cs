using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.WebMedia.Protocols.Callback;
using Torravan.Platform.Commons.Connection.Xml;

namespace Torravan.Platform.WebMedia.Protocols
{
	/// <summary>
	/// The Channel class that implements the callback protocol
	/// </summary>
	[ProtocolDescriptionAttribute("WebMedia","Callback")]
	public sealed class CallbackProtocol: WebmediaChannel
	{

		/// <summary>
		/// Creates a CallbackProtocol instance.
		/// <param name="endpoint">Destination endpoint information for the channel. </param>
		/// <param name="timeout">Timeout interval to be used by the channel. </param>
		/// </summary>
		public CallbackProtocol(Endpoint endpoint, TimeSpan timeout)
			: base ( new CallbackInternalProtocolFactory ( )
			         , endpoint
					 ,new IntReferenceBuilder())
		{
			// The timeout is assigned after the base channel has been built with the factory,
			// endpoint and reference builder.
			Timeout = timeout;
		}

		/// <summary>
		/// Creates a CallbackProtocol instance.
		/// <param name="endpoint">Destination endpoint information for the channel. </param>
		/// </summary>
		public CallbackProtocol(Endpoint endpoint)
			: this ( endpoint, DuplexChannel.DefaultTimeout )
		{
		}
		
		/// <summary>
		/// Shortcut for the protocol description.
		/// </summary>
		public static readonly ProtocolDescription Description = CallbackProtocolFactory.protocolDescription;
		
		/// <summary>
		/// Returns an unique numeric identifier
		/// </summary>
		public int CreateReference()
		{
			// The cast relies on the channel having been built with an IntReferenceBuilder in the
			// constructor.
			return (int)ReferenceBuilder.CreateReference();
		}

		#region Overrides of WebmediaChannel
		
	/// <summary>
	/// Returns a new instance of the XML protocol dialect to be used by the channel.
	/// </summary>
	/// <returns>A new instance of the XML protocol dialect</returns>
	protected override IProtocolDialect GetDialect()
	{
		// Each call returns a fresh dialect instance.
		return new CallbackDialect();
	}
	#endregion
	}
}
