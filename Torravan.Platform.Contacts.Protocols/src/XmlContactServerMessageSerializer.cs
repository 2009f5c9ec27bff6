/*
 * XML serializer for contact server messages whose factory can build messages only by name.
 * MyContactServerFactory passes the name to ContactServerFactory.Create. Lookups by numeric id
 * return null or an empty name, and ProtocolData is only stored and returned.
 */
using System.IO;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Contacts.Protocols.ContactServer;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
#pragma warning disable 1591
    public class XmlContactServerMessageSerializer : XmlMessageSerializer
    {
        private class MyContactServerFactory : IMessageFactory, IProtocolDescriptionSupport
        {
            private ProtocolDescription pd = 
                new ProtocolDescription("Contacts", "ContactServer");

            private object data;

            public string ProtocolVersion
            {
                // Reports a fixed "7.6" whatever message is being handled.
                get { return "7.6"; }
            }

            public string GetMessageName(int id)
            {
                return "";
            }

            public IMessage CreateMessage(int id)
            {
                return null;
            }

            public IMessage CreateMessage(int id, string name)
            {
                // Returns null when ContactServerFactory gives nothing or an object that is not an
                // IMessage, because of the as cast.
                return ContactServerFactory.Create(name) as IMessage;
            }

            public object ProtocolData {
                get { return data; }
                set { data = value; }
            }

            public ProtocolDescription ProtocolDescription {
                get { return pd; }
            }
        }

        public XmlContactServerMessageSerializer()
            : base(new MyContactServerFactory())
        {
        }
    }
}
#pragma warning restore
