using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Connection.Xml;

using Torravan.Platform.WebMedia.Protocols.Email;

namespace Torravan.Platform.WebMedia.Protocols
{
/// <summary>
/// Implements a client channel for Email protocol 
/// </summary>
  [ProtocolDescription("WebMedia", "Email")]
  [Obsolete("Obsolete. Use EspEmailProtocol instead.")]
  public sealed class EmailProtocol : WebmediaChannel
  {
    /// <summary>
    /// Public constructor
    /// </summary>
    /// <param name="endpoint">Endpoint for the channel's connection</param>
    /// <param name="timeout">This timeout should be specified for channel open (at least)</param>
    public EmailProtocol( Endpoint endpoint, TimeSpan timeout )
      : base( new EmailInternalProtocolFactory(), endpoint, new IntReferenceBuilder() )
    {
      Timeout = timeout;
    }

    /// <summary>
    /// Public constructor
    /// </summary>
    /// <param name="endpoint">Endpoint for the channel's connection</param>
    public EmailProtocol( Endpoint endpoint )
        : this( endpoint, DefaultTimeout )
    {
    }

    #region Public functions
    public int CreateReference()
    {
      // The cast relies on the IntReferenceBuilder passed to the base in the constructor.
      return (int)ReferenceBuilder.CreateReference();
    }
    #endregion
  
  #region PROTOCOL IMPLEMENTATION SPECIFIC CODE

    /// <summary>
    /// Shares the description instance held by EmailProtocolFactory, so both name the same
    /// protocol.
    /// </summary>
    public static readonly ProtocolDescription Description = EmailProtocolFactory.protocolDescription;

    protected override IProtocolDialect GetDialect()
    {
      return new EmailDialect();
    }

    protected override IMessage SubmitRegistrationMessage(IMessage regMessage)
    {
      // No handshake required.
      return null;
    }

    /// <summary>
    /// Registration handler built with no request message, which accepts any response.
    /// </summary>
    private class EmailRegistrationHandler : SimpleRegistrationHandler
    {
      public EmailRegistrationHandler(EmailProtocol channel)
        : base(null, channel)
      {
      }
  
      protected override bool IsResponseAccepted(IMessage response)
      {
        // Any answer of the protocol is OK
        return true;
      }
    }
    #endregion
  }
}
