using System;

namespace Torravan.Platform.Commons.Protocols
{
    /// <summary>
    /// A protocol message: its id and name, its attributes by name, the endpoint it came from or
    /// goes to, and the protocol it belongs to.
    /// </summary>
    public interface IMessage
    {
        string Name { get; }
        int Id { get; }
        object this[string name] { get; set; }
        bool Contains(string name);
        string ToString(bool hide, bool truncate);
        Endpoint Endpoint { get; }
        ProtocolDescription ProtocolDescription { get; }
        int ProtocolId { get; }
    }

    /// <summary>
    /// Creates the messages of one protocol by id (and name), and holds the protocol's data that
    /// its codecs need.
    /// </summary>
    public interface IMessageFactory
    {
        ProtocolDescription ProtocolDescription { get; }
        object ProtocolData { get; set; }
        IMessage CreateMessage(int id);
        IMessage CreateMessage(int id, string name);
    }

    /// <summary>
    /// A message factory that also gives the types of its messages and values by class name;
    /// names it does not know go to the function set here.
    /// </summary>
    public interface IClassFactory
    {
        Func<string, Type> GetClassFunction { set; }
        Type GetClassByName(string className);
    }

    /// <summary>
    /// Protocol data that holds the printer for the key-value attributes of the protocol's
    /// messages, such as one that hides passwords.
    /// </summary>
    public interface IPrinterStorage
    {
        Torravan.Platform.Commons.Collections.Processor.KeyValuePrinter Printer { get; }
    }

    /// <summary>
    /// Tells the protocol an object belongs to.
    /// </summary>
    public interface IProtocolDescriptionSupport
    {
        ProtocolDescription ProtocolDescription { get; }
    }

    /// <summary>
    /// An object whose endpoint is set by the channel that sends or receives it.
    /// </summary>
    public interface IEndpointSupport
    {
        Endpoint Endpoint { get; set; }
    }

    /// <summary>
    /// A message that carries a reference, by which a reply is matched to its request.
    /// </summary>
    public interface IReferenceable
    {
        object RetrieveReference();
        void UpdateReference(object reference);
    }

    /// <summary>
    /// A message whose protocol id is set by the channel.
    /// </summary>
    public interface IUpdatableProtocolId
    {
        void SetProtocolId(int prot_id);
    }

    /// <summary>
    /// An object whose protocol description is set by its owner.
    /// </summary>
    public interface IUpdatableDescription
    {
        void SetProtocolDescription(ProtocolDescription description);
    }

    /// <summary>
    /// A structured attribute value made of attributes of its own.
    /// </summary>
    public interface IComplexClass
    {
        string Name { get; }
    }

    /// <summary>
    /// A complex value that also names its protocol.
    /// </summary>
    public interface IComplexClassEx : IComplexClass
    {
        string ProtocolName { get; }
    }

    /// <summary>
    /// An object configured with connection options.
    /// </summary>
    public interface IConfigurationSupport
    {
        void Configure(Torravan.Platform.Commons.Connection.Configuration.IConnectionConfiguration configuration);
        Torravan.Platform.Commons.Connection.Configuration.IConnectionConfiguration Configuration { get; }
    }

    /// <summary>
    /// Why a message is checked.
    /// </summary>
    public enum MessageVerificationReason
    {
        BeforeSend
    }

    /// <summary>
    /// A message factory that checks messages itself instead of comparing their protocol.
    /// </summary>
    public interface IMessageVerificationSupport
    {
        bool VerifyMessage(MessageVerificationReason reason, IMessage message);
    }
}
