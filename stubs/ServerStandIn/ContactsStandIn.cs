using System.Collections.Generic;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.OpenMedia.Protocols.ExternalService;
using Torravan.Platform.OpenMedia.Protocols.ExternalService.Event;
using Torravan.Platform.OpenMedia.Protocols.ExternalService.Request;

namespace ServerStandIn
{
    /// <summary>
    /// Contact server (base port + 4), over the external-service protocol that wraps its calls: a
    /// contact search finds one contact with the last name searched for; other methods get a fault.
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
            var searched = (KeyValueCollection)call.GetAsKeyValueCollection("Parameters").GetAsKeyValueCollection("SearchCriteria")["Equal"];
            var attributes = new KeyValueCollection { { searched.GetAsString("AttrName"), searched.GetAsString("AttrValue") }, { "FirstName", "Ann" } };
            var contact = new KeyValueCollection { { "Id", "C1" }, { "Attributes", attributes } };
            answer.Add("Parameters", new KeyValueCollection { { "HasNext", "false" }, { "TotalCount", 1 }, { "ScrollId", "S1" },
                { "ContactData", new KeyValueCollection { { "0", contact } } } });
            yield return Event3rdServerResponse.Create(answer);
        }
    }
}
