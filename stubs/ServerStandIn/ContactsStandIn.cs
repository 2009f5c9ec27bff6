using System.Collections.Generic;
using System.Linq;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.OpenMedia.Protocols.ExternalService;
using Torravan.Platform.OpenMedia.Protocols.ExternalService.Event;
using Torravan.Platform.OpenMedia.Protocols.ExternalService.Request;

namespace ServerStandIn
{
    /// <summary>
    /// Contact server (base port + 4), over the external-service protocol that wraps its calls: a
    /// contact search finds the contacts of App.config (Contacts) that meet its criteria; other
    /// methods get a fault.
    /// </summary>
    sealed class ContactsStandIn : StandIn
    {
        public ContactsStandIn(int basePort) : base(basePort + 4, new ExternalServiceProtocolFactory()) { }

        protected override IEnumerable<IMessage> Answer(IMessage request, DuplexChannel client)
        {
            var call = ((Request3rdServer)request).Request;
            var answer = new KeyValueCollection(call);
            answer.Remove("Parameters");
            if (call.GetAsString("Method") != "ContactListGet")
            {
                answer.Add("Parameters", new KeyValueCollection { { "FaultCode", "InvalidMethodName" }, { "FaultString", "Not served by the stand-in" } });
                yield return Event3rdServerFault.Create(answer);
                yield break;
            }
            var criteria = call.GetAsKeyValueCollection("Parameters").GetAsKeyValueCollection("SearchCriteria") ?? new KeyValueCollection();
            var found = new KeyValueCollection();
            foreach (var entry in Data("Contacts"))
            {
                var attributes = new KeyValueCollection();
                foreach (string[] pair in entry.Value)
                    attributes.Add(pair[0], pair[1]);
                if (criteria.AllKeys.Select((op, i) => Matches(op, (KeyValueCollection)criteria.AllValues[i], attributes)).All(m => m))
                    found.Add(found.Count.ToString(), new KeyValueCollection { { "Id", entry.Key }, { "Attributes", attributes } });
            }
            answer.Add("Parameters", new KeyValueCollection { { "HasNext", "false" }, { "TotalCount", found.Count }, { "ScrollId", "S1" },
                { "ContactData", found } });
            yield return Event3rdServerResponse.Create(answer);
        }

        /// <summary>Whether a contact's attributes meet a simple Equal or NotEqual criterion; other criteria meet none.</summary>
        private static bool Matches(string op, KeyValueCollection criterion, KeyValueCollection attributes)
        {
            bool equal = attributes.GetAsString(criterion.GetAsString("AttrName")) == criterion.GetAsString("AttrValue");
            return op == "Equal" ? equal : op == "NotEqual" && !equal;
        }
    }
}
