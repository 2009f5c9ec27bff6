using System;
using System.Linq;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.ApplicationBlocks.Commons.Broker
{
  /// <summary>
  /// Base of the attributes whose filter selects protocol messages.
  /// </summary>
  public abstract class SubscriptionFilterAttribute : SubscriptionAttribute
  {
    protected SubscriptionFilterAttribute(string sdkName, string protocolName)
    {
      SdkName = sdkName;
      ProtocolName = protocolName;
    }
    public string SdkName { get; private set; }
    public string ProtocolName { get; private set; }
    public ProtocolDescription ProtocolDescription { get { return new ProtocolDescription(SdkName, ProtocolName); } }
  }

  /// <summary>Messages of one protocol.</summary>
  public class MessageFilterAttribute : SubscriptionFilterAttribute
  {
    public MessageFilterAttribute(string sdkName, string protocolName) : base(sdkName, protocolName) { }
  }

  /// <summary>Messages of one protocol with one id.</summary>
  public class MessageIdFilterAttribute : SubscriptionFilterAttribute
  {
    public MessageIdFilterAttribute(string sdkName, string protocolName, int messageId) : base(sdkName, protocolName) { MessageId = messageId; }
    public int MessageId { get; private set; }
  }

  /// <summary>Messages of one protocol with one name.</summary>
  public class MessageNameFilterAttribute : SubscriptionFilterAttribute
  {
    public MessageNameFilterAttribute(string sdkName, string protocolName, string messageName) : base(sdkName, protocolName) { MessageName = messageName; }
    public string MessageName { get; private set; }
  }

  /// <summary>Messages of one protocol whose id is one of a list.</summary>
  public class MessageRangeFilterAttribute : SubscriptionFilterAttribute
  {
    public MessageRangeFilterAttribute(string sdkName, string protocolName, params int[] messagesRange) : base(sdkName, protocolName) { MessagesRange = messagesRange; }
    public int[] MessagesRange { get; private set; }
  }

  /// <summary>
  /// Accepts the messages of a protocol (a null description takes any protocol); negated, the others.
  /// </summary>
  public class MessageFilter : IPredicate<IMessage>
  {
    private readonly bool isNegated;
    private readonly ProtocolDescription protocol;

    public MessageFilter(bool isNegated, ProtocolDescription protocolDescription)
    {
      this.isNegated = isNegated;
      protocol = protocolDescription;
    }

    public bool Invoke(IMessage obj)
    {
      return obj != null && (protocol == null || protocol.Equals(obj.ProtocolDescription)) && Match(obj) != isNegated;
    }

    protected virtual bool Match(IMessage message) { return true; }
  }

  /// <summary>Accepts the messages of a protocol with one id.</summary>
  public class MessageIdFilter : MessageFilter
  {
    private readonly int id;
    public MessageIdFilter(bool isNegated, ProtocolDescription protocolDescription, int messageId) : base(isNegated, protocolDescription) { id = messageId; }
    protected override bool Match(IMessage message) { return message.Id == id; }
  }

  /// <summary>Accepts the messages of a protocol with one name.</summary>
  public class MessageNameFilter : MessageFilter
  {
    private readonly string name;
    public MessageNameFilter(bool isNegated, ProtocolDescription protocolDescription, string messageName) : base(isNegated, protocolDescription) { name = messageName; }
    protected override bool Match(IMessage message) { return message.Name == name; }
  }

  /// <summary>Accepts the messages of a protocol whose id is in a list.</summary>
  public class MessageRangeFilter : MessageFilter
  {
    private readonly int[] ids;
    public MessageRangeFilter(bool isNegated, ProtocolDescription protocolDescription, int[] messagesRange) : base(isNegated, protocolDescription) { ids = messagesRange ?? new int[0]; }
    protected override bool Match(IMessage message) { return ids.Contains(message.Id); }
  }
}
