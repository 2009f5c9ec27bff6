/*
 * Turns numeric Callback protocol message ids into message objects and names, and maps ids to wire
 * tag names. Ids 0–4 are requests built by CreateRequest and ids 5–10 are events built by
 * CreateEvent, with matching name tables in GetRequestMessageName and GetEventMessageName. The
 * public entry points always try the event table first and then the request table, and throw
 * ArgumentException when neither knows the id. A static two-way map links the same ids to tag
 * names. The internal subclass overrides every hook only to call the base, so it behaves the same
 * as the public factory.
 */
using System;
using System.IO;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;


namespace Torravan.Platform.WebMedia.Protocols.Callback
{
  /// <summary>
  /// Implements IMessageFactory for Callback protocol
  /// </summary>
  public class CallbackProtocolFactory : IMessageFactory,
      IProtocolDescriptionSupport
  {

  /// <summary>
  /// Shared by all instances and filled once by the static constructor; ids here line up with the
  /// switch cases below (0 "request" ↔ RequestCallback, 5 "redirect" ↔ EventRedirect).
  /// </summary>
  private static readonly TwoDirMap tags = new TwoDirMap();
  
    /// <summary>
    /// Single static instance returned by the ProtocolDescription property and also read directly
    /// by other classes in the assembly.
    /// </summary>
    internal static readonly ProtocolDescription protocolDescription = new ProtocolDescription("WebMedia", "Callback");

  /// <summary>
  /// Runs before any static member is used, so GetMessageId and GetTagName always see the full
  /// table.
  /// </summary>
  static CallbackProtocolFactory()
  {
    tags.Add(0, "request"); // Absolute tag number
    tags.Add(1, "cancel"); // Absolute tag number
    tags.Add(2, "search"); // Absolute tag number
    tags.Add(3, "getinfo"); // Absolute tag number
    tags.Add(4, "getstat"); // Absolute tag number
    tags.Add(5, "redirect"); // Absolute tag number
    tags.Add(6, "reqinfo"); // Absolute tag number
    tags.Add(7, "statinfo"); // Absolute tag number
    tags.Add(8, "ack"); // Absolute tag number
    tags.Add(9, "error"); // Absolute tag number
    tags.Add(10, "searchresult"); // Absolute tag number
  }

    #region IProtocolDescriptionSupport impl
    public ProtocolDescription ProtocolDescription
    {
      get { return protocolDescription; }
    }
    #endregion


    public string ProtocolVersion
    {
      get { return "7.6.000"; }
    }
    /// <summary>
    /// Holds whatever object a caller assigns; the factory never reads it itself.
    /// </summary>
    private object protocolData = null;
    public object ProtocolData {
        get { return protocolData; }
        set { protocolData = value; }
    }


    /// <summary>
    /// Returns null instead of throwing for ids outside 0–4, so callers can fall back to the event
    /// table.
    /// </summary>
    protected virtual IMessage CreateRequest( int id ) {
    switch( id ) {
          
          case 0:
          {
            return Torravan.Platform.WebMedia.Protocols.Callback.Requests.RequestCallback.Create();
          }
          case 1:
          {
            return Torravan.Platform.WebMedia.Protocols.Callback.Requests.RequestCancel.Create();
          }
          case 2:
          {
            return Torravan.Platform.WebMedia.Protocols.Callback.Requests.RequestSearch.Create();
          }
          case 3:
          {
            return Torravan.Platform.WebMedia.Protocols.Callback.Requests.RequestGetInfo.Create();
          }
          case 4:
          {
            return Torravan.Platform.WebMedia.Protocols.Callback.Requests.RequestGetStatistics.Create();
          }
          
          
    }
    return null;
    }

    /// <summary>
    /// Covers ids 5–10 only; null tells the caller to try the request table.
    /// </summary>
    protected virtual IMessage CreateEvent( int id ) {
    switch( id ) {
          
          case 5:
          {
            return Torravan.Platform.WebMedia.Protocols.Callback.Events.EventRedirect.Create();
          }
          case 6:
          {
            return Torravan.Platform.WebMedia.Protocols.Callback.Events.EventInfo.Create();
          }
          case 7:
          {
            return Torravan.Platform.WebMedia.Protocols.Callback.Events.EventStatInfo.Create();
          }
          case 8:
          {
            return Torravan.Platform.WebMedia.Protocols.Callback.Events.EventAck.Create();
          }
          case 9:
          {
            return Torravan.Platform.WebMedia.Protocols.Callback.Events.EventError.Create();
          }
          case 10:
          {
            return Torravan.Platform.WebMedia.Protocols.Callback.Events.EventSearchResult.Create();
          }
          
          
    }
    return null;
    }

    /// <summary>
    /// Empty string, not null, signals an unknown id, which is what GetMessageName tests for.
    /// </summary>
    protected virtual string GetEventMessageName ( int id ) {
    switch( id ) {
          
          case 5:
          {
            return "EventRedirect";
          }
          case 6:
          {
            return "EventInfo";
          }
          case 7:
          {
            return "EventStatInfo";
          }
          case 8:
          {
            return "EventAck";
          }
          case 9:
          {
            return "EventError";
          }
          case 10:
          {
            return "EventSearchResult";
          }
          
          
    }
    return "";
    }

    protected virtual string GetRequestMessageName ( int id ) {
    switch( id ) {
          
          case 0:
          {
            return "RequestCallback";
          }
          case 1:
          {
            return "RequestCancel";
          }
          case 2:
          {
            return "RequestSearch";
          }
          case 3:
          {
            return "RequestGetInfo";
          }
          case 4:
          {
            return "RequestGetStatistics";
          }
          
          
    }
    return "";
    }

    #region IMessageFactory Members

   /// <summary>
   /// Example: id 7 is found by GetEventMessageName as "EventStatInfo"; id 2 misses the event table
   /// and returns "RequestSearch"; id 42 misses both and throws.
   /// </summary>
   public string GetMessageName( int id ) {
    string name;

    name = GetEventMessageName(id);
    if ( name != string.Empty ) {
        return name;
    }
    name  = GetRequestMessageName(id);
    // The null test guards overrides that might return null instead of an empty string.
    if ( name == null || name == string.Empty ) {
      throw new ArgumentException("Protocol doesn't support message #" + id);
    }
    return name;
  }

  /// <summary>
  /// Same lookup order as GetMessageName, but on factory results; an unknown id throws instead of
  /// returning null.
  /// </summary>
  public IMessage CreateMessage( int id ) {
    IMessage msg ;
    msg  = CreateEvent(id);
    if (msg != null) { 
        return msg;
    }
    msg  = CreateRequest(id);
    if ( msg != null ) {
      return msg;
    }
    
    throw new ArgumentException("Protocol doesn't support message #" + id);
  }


    /// <summary>
    /// The name only picks which table to try first. For example, CreateMessage(3, "EventInfo")
    /// calls CreateEvent(3), gets null, and then CreateMessage(3) still returns a RequestGetInfo.
    /// </summary>
    public IMessage CreateMessage( int id, string name )
    {
      if (name == null || name == string.Empty)
      {
        return CreateMessage(id);
      }

      IMessage msg = null;
      // Only the "Event" prefix matters; any other non-empty name goes to the request table.
      if (name.StartsWith("Event"))
      {
        msg = CreateEvent(id);
      }
      else
      {
        msg = CreateRequest(id);
      }

      // The fallback re-runs both tables, so an id in the wrong table is still built; an id in
      // neither throws inside CreateMessage(id).
      if (msg == null)
      {
        msg = CreateMessage(id);
      }

      if (msg == null)
      {
        throw new ArgumentException("Protocol doesn't support message #" + id);
      }

      return msg;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Reverse lookup in the tag map, for example "getinfo" gives 3; the result is cast straight to
    /// int.
    /// </summary>
    public static int  GetMessageId( string tagName )
    {
      return (int)tags.GetKey(tagName);
    }
    
    public static string GetTagName(int id)
    {
      return (string)tags.GetValue(id);
    }


    #endregion

  }
  /// <summary>
  /// Each override only calls the base method, so this subclass produces exactly the same messages
  /// and names as CallbackProtocolFactory.
  /// </summary>
  internal class CallbackInternalProtocolFactory: CallbackProtocolFactory
  {
    protected override IMessage CreateRequest( int id ) {
    return base.CreateRequest(id);
    }

    protected override IMessage CreateEvent( int id ) {
      return base.CreateEvent(id);
    }

    protected override string GetEventMessageName ( int id ) {
      return base.GetEventMessageName(id);
    }

    protected override string GetRequestMessageName ( int id ) {
      return base.GetRequestMessageName(id);
    }

  }
}
