/*
 * Opens a contact-server protocol and searches tenant 101 for contacts whose LastName equals a
 * fixed value, asking for the LastName and FirstName attributes. It prints the reply's total
 * count, then each returned contact's id with its attributes as name=value pairs, and closes the
 * protocol. The request is built step by step on one RequestContactListGet before it is sent with
 * Request.
 */
using System.Linq;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Contacts.Protocols;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;
using Attribute = Torravan.Platform.Contacts.Protocols.ContactServer.Attribute;

namespace Torravan.Platform.Example
{
    /// <summary>Searches the contact server for contacts by last name.</summary>
    sealed class ContactsJob : Job
    {
        public ContactsJob() : base(4) { }

        public override void Run(Endpoint server)
        {
            var protocol = new UniversalContactServerProtocol(server) { ClientName = "example" };
            protocol.Open(Wait);
            RequestContactListGet search = RequestContactListGet.Create();
            search.TenantId = 101;
            // Names the attributes the search asks for with each contact.
            search.AttributeList = new StringList { "LastName", "FirstName" };
            search.SearchCriteria = new SearchCriteriaCollection { new SimpleSearchCriteria { AttrName = "LastName", AttrValue = "Smith", Operator = Operators.Equal } };
            var found = Expect<EventContactListGet>(protocol.Request(search, Wait));
            Print("{0}: {1} contact(s)", found.Name, found.TotalCount);
            foreach (Contact contact in found.ContactData ?? new ContactDataList()) // none found: no contact data
                Print("contact {0}: {1}", contact.Id, string.Join(" ", contact.ContactAttributesList.Cast<Attribute>().Select(a => a.AttributeName + "=" + a.AttributeValue)));
            protocol.Close(Wait);
        }
    }
}
