/*
 * Runs UniversalContactServerProtocol against an ExternalServiceProtocolListener on the loopback
 * address that plays the contact server. Each wrapped request is recorded in lastRequest. The
 * reply is built from the request's collection with Parameters replaced by the result of Answer,
 * or by a fault when Answer returns null. xUnit builds a new instance per test, so every test
 * opens its own server and client in the constructor and closes both in Dispose. Tests check what
 * was sent through lastRequest and Sent, and what came back through the typed events.
 */
using System;
using System.Net;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Contacts.Protocols;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;
using Torravan.Platform.OpenMedia.Protocols;
using Torravan.Platform.OpenMedia.Protocols.ExternalService.Event;
using Torravan.Platform.OpenMedia.Protocols.ExternalService.Request;
using Xunit;

namespace Torravan.Platform.Contacts.Protocols.Tests
{
    /// <summary>
    /// UniversalContactServerProtocol against the external-service server channel on 127.0.0.1.
    /// The server reads the service, method and parameters of each wrapped request and answers
    /// with the parameters the contact server sends for that method.
    /// </summary>
    public class UniversalContactServerProtocolTests : IDisposable
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
        private readonly ExternalServiceProtocolListener server;
        private readonly UniversalContactServerProtocol client;
        private KeyValueCollection lastRequest;

        public UniversalContactServerProtocolTests()
        {
            server = new ExternalServiceProtocolListener(new Endpoint("127.0.0.1", 0));
            server.Received += (sender, e) =>
            {
                var request = (Request3rdServer)((MessageEventArgs)e).Message;
                // Overwritten on every request, so checks on it refer to the latest call only.
                lastRequest = request.Request;
                var answer = new KeyValueCollection(request.Request);
                answer.Remove("Parameters");
                KeyValueCollection parameters = Answer(request.Request.GetAsString("Method"), request.Request.GetAsKeyValueCollection("Parameters"));
                IMessage reply;
                if (parameters == null)
                {
                    // Every null answer becomes this fault, whatever the method: both Delete
                    // without a ContactId and any method Answer does not list produce it.
                    answer.Add("Parameters", new KeyValueCollection { { "FaultCode", "MissingParameter" }, { "FaultString", "ContactId is missing" } });
                    reply = Event3rdServerFault.Create(answer);
                }
                else
                {
                    answer.Add("Parameters", parameters);
                    reply = Event3rdServerResponse.Create(answer);
                }
                // The request's ReferenceId goes on the reply so the client pairs it with its
                // pending request.
                reply["ReferenceId"] = request.ReferenceId;
                ((DuplexChannel)sender).Send(reply);
            };
            server.Open();
            client = new UniversalContactServerProtocol(new Endpoint("127.0.0.1", ((IPEndPoint)server.LocalEndPoint).Port));
            client.ClientName = "desktop";
            // The ClientName set before Open is what the server later sees as AppName.
            client.Open(Wait);
        }

        public void Dispose()
        {
            client.Close(Wait);
            server.Close();
            server.Dispose();
        }

        private static KeyValueCollection Answer(string method, KeyValueCollection p)
        {
            switch (method)
            {
                case "IdentifyContact":
                    return new KeyValueCollection { { "NumberOfContactsFound", 1 }, { "ContactId", "C1" }, { "ContactCreated", "false" } };
                case "Insert":
                    return new KeyValueCollection { { "ContactId", "C2" } };
                case "UpdateAttributes":
                    // Echoes the sent UpdateAttributes under Attributes, so the update test reads
                    // back the attribute name it sent.
                    return new KeyValueCollection { { "Attributes", p.GetAsKeyValueCollection("UpdateAttributes") } };
                case "Delete":
                    // Null when ContactId is missing, which the handler turns into the
                    // MissingParameter fault that ServerFaultBecomesEventError expects.
                    return p.GetAsString("ContactId") == null ? null : new KeyValueCollection();
                case "ContactListGet":
                    var contact = new KeyValueCollection { { "Id", "C1" }, { "Attributes", new KeyValueCollection { { "LastName", "Smith" } } } };
                    // Results are keyed by position strings such as "0", which the client turns
                    // into list entries like ContactData[0].
                    return new KeyValueCollection { { "HasNext", "false" }, { "TotalCount", 1 }, { "ScrollId", "S1" },
                        { "ContactData", new KeyValueCollection { { "0", contact } } } };
                case "GetInteractionsForContact":
                    var interaction = new KeyValueCollection { { "Id", "I1" }, { "Attributes", new KeyValueCollection { { "Subject", "Order" } } } };
                    return new KeyValueCollection { { "ContactInteractions", new KeyValueCollection { { "0", interaction } } } };
                case "UpdateInteraction":
                    return new KeyValueCollection();
                case "GetAllCategories":
                    var category = new KeyValueCollection { { "Name", "Greetings" }, { "Language", "English" } };
                    // Categories are keyed by id, so CAT1 becomes the first entry's CategoryId.
                    return new KeyValueCollection { { "SRLContent", new KeyValueCollection { { "CAT1", category } } } };
                case "GetStandardResponse":
                    // Returns the requested StandardResponseId as Id, so the test can check it
                    // went out and came back.
                    return new KeyValueCollection { { "Id", p.GetAsString("StandardResponseId") }, { "TheName", "Hello" }, { "Body", "Dear customer" } };
            }
            return null;
        }

        private KeyValueCollection Sent
        {
            // The Parameters of the last request, which is what the client put on the wire for its
            // method.
            get { return lastRequest.GetAsKeyValueCollection("Parameters"); }
        }

        [Fact]
        public void IdentifiesInsertsUpdatesAndDeletesContact()
        {
            var identify = RequestIdentifyContact.Create();
            identify.TenantId = 101;
            identify.MediaType = "voice";
            identify.OtherFields = new KeyValueCollection { { "PhoneNumber", "5551234" } };
            var identified = (EventIdentifyContact)client.Request(identify, Wait);
            // Each contact method is sent to a service name, here OMContacts, and the client name
            // travels as AppName.
            Assert.Equal("OMContacts", lastRequest["Service"]);
            Assert.Equal("desktop", lastRequest["AppName"]);
            Assert.Equal("5551234", Sent["PhoneNumber"]);
            Assert.Equal(1, (int)identified.NumberOfContactsFound);
            Assert.Equal("C1", identified.ContactId);
            Assert.False((bool)identified.ContactCreated);

            var insert = RequestInsert.Create();
            insert.TenantId = 101;
            insert.Attributes = Attributes("FirstName", "Ann");
            var inserted = (EventInsert)client.Request(insert, Wait);
            // Attributes are sent keyed by attribute name, then by the position of each value
            // ("0"), with the value under AttrValue.
            Assert.Equal("Ann", ((KeyValueCollection)((KeyValueCollection)Sent.GetAsKeyValueCollection("Attributes")["FirstName"])["0"])["AttrValue"]);
            Assert.Equal("C2", inserted.ContactId);

            var update = RequestUpdateAttributes.Create();
            update.ContactId = "C2";
            update.UpdateAttributes = Attributes("LastName", "Smith");
            var updated = (EventUpdateAttributes)client.Request(update, Wait);
            Assert.Equal("C2", Sent["ContactId"]);
            Assert.Equal("LastName", updated.Attributes[0].AttrName);

            var delete = RequestDelete.Create();
            delete.ContactId = "C2";
            Assert.IsType<EventDelete>(client.Request(delete, Wait));
            Assert.Equal("Delete", lastRequest["Method"]);
        }

        [Fact]
        public void SearchesContactsAndReadsHistory()
        {
            var search = RequestContactListGet.Create();
            search.TenantId = 101;
            search.AttributeList = new StringList { "LastName" };
            search.SearchCriteria = new SearchCriteriaCollection { new SimpleSearchCriteria { AttrName = "LastName", AttrValue = "Smith", Operator = Operators.Equal } };
            var list = (EventContactListGet)client.Request(search, Wait);
            // A simple criterion is sent under the name of its operator, here Equal, with its
            // value under AttrValue.
            Assert.Equal("Smith", ((KeyValueCollection)Sent.GetAsKeyValueCollection("SearchCriteria")["Equal"])["AttrValue"]);
            Assert.Equal(1, (int)list.TotalCount);
            Assert.Equal("S1", list.ScrollId);
            Assert.Equal("C1", list.ContactData[0].Id);
            // The single contact's Attributes collection becomes ContactAttributesList, so
            // LastName Smith is its first entry.
            Assert.Equal("Smith", list.ContactData[0].ContactAttributesList[0].AttributeValue);

            var history = RequestGetInteractionsForContact.Create();
            history.ContactId = "C1";
            history.TenantId = 101;
            var interactions = (EventGetInteractionsForContact)client.Request(history, Wait);
            // Interaction history goes to a different service from the contact methods.
            Assert.Equal("OMInteractions", lastRequest["Service"]);
            Assert.Equal("I1", interactions.ContactInteractions[0].InteractionId);
            Assert.Equal("Order", interactions.ContactInteractions[0].InteractionAttributes[0].AttributeValue);
        }

        // The directory's search sends one Or group per searched attribute; the contact server,
        // which decodes with this library, reads every group back from the wire.
        [Fact]
        public void SearchCriteriaOfSeveralGroupsComeBackFromTheWire()
        {
            var search = RequestContactListGet.Create();
            search.TenantId = 101;
            search.SearchCriteria = new SearchCriteriaCollection();
            // Three pairs of attribute and Like pattern, each wrapped below in its own Or group
            // holding one Like criterion.
            var searched = new[] { new[] { "FirstName", "Grace*" }, new[] { "EmailAddress", "grace@example.org*" }, new[] { "LastName", "Grace*" } };
            foreach (var s in searched)
                search.SearchCriteria.Add(new ComplexSearchCriteria { Prefix = Prefixes.Or, Criterias = new SearchCriteriaCollection { new SimpleSearchCriteria { AttrName = s[0], AttrValue = s[1], Operator = Operators.Like } } });
            client.Request(search, Wait);

            // The marshal manager is internal, so it is found by its full name and created with a
            // non-public constructor allowed. If the type is renamed, GetType returns null and the
            // test fails.
            Type manager = typeof(UniversalContactServerProtocol).Assembly.GetType("Torravan.Platform.Contacts.Protocols.Internal.UcsCustomMarshalManager");
            var parameters = (KeyValueCollection)manager.GetMethod("UnMarshal").Invoke(Activator.CreateInstance(manager, true), new object[] { Sent });
            // UnMarshal undoes the wire form of Sent, and Unmarshal by request name rebuilds the
            // typed request. The loop then compares that request's criteria group by group, in
            // order.
            var received = (RequestContactListGet)new ContactServerFactory().Unmarshal("RequestContactListGet", parameters);
            Assert.Equal(searched.Length, received.SearchCriteria.Count);
            for (int i = 0; i < searched.Length; i++)
            {
                var group = (ComplexSearchCriteria)received.SearchCriteria[i];
                var like = (SimpleSearchCriteria)group.Criterias[0];
                Assert.Equal(Prefixes.Or, group.Prefix);
                Assert.Equal(Operators.Like, like.Operator);
                Assert.Equal(searched[i][0], like.AttrName);
                Assert.Equal(searched[i][1], like.AttrValue);
            }
        }

        // The contact server's answer to a search of its index carries each document found.
        [Fact]
        public void MarshalsTheDocumentsOfAnIndexSearch()
        {
            var documents = new DocumentList();
            documents.Add(new DocumentData { DocumentIndex = 0, Fields = new KeyValueCollection { { "LastName", "Smith" } } });
            // Marshals an event directly, without the server; the one document's fields end up
            // readable straight under Documents.
            KeyValueCollection sent = new ContactServerFactory().Marshal((object)new EventSearch { FoundDocuments = 1, ReturnedDocuments = 1, Documents = documents });
            Assert.Equal("Smith", ((KeyValueCollection)sent["Documents"]).GetAsString("LastName"));
        }

        [Fact]
        public void AddsNoteToInteraction()
        {
            var update = RequestUpdateInteraction.Create();
            // Only Id and TheComment are set, and both are expected back under
            // InteractionAttributes in what was sent.
            update.InteractionAttributes = new InteractionAttributes { Id = "I1", TheComment = "Called back" };
            Assert.IsType<EventUpdateInteraction>(client.Request(update, Wait));
            var attributes = Sent.GetAsKeyValueCollection("InteractionAttributes");
            Assert.Equal("I1", attributes["Id"]);
            Assert.Equal("Called back", attributes["TheComment"]);
        }

        [Fact]
        public void ReadsStandardResponseCategoriesAndResponse()
        {
            var categories = (EventGetAllCategories)client.Request(RequestGetAllCategories.Create(), Wait);
            // Standard responses use their own service name.
            Assert.Equal("OMResponse", lastRequest["Service"]);
            Assert.Equal("CAT1", categories.SRLContent[0].CategoryId);
            Assert.Equal("Greetings", categories.SRLContent[0].Name);

            var get = RequestGetStandardResponse.Create();
            get.StandardResponseId = "SR1";
            var response = (EventGetStandardResponse)client.Request(get, Wait);
            Assert.Equal("SR1", response.StandardResponse.Id);
            Assert.Equal("Hello", response.StandardResponse.TheName);
            Assert.Equal("Dear customer", response.StandardResponse.Body);
        }

        [Fact]
        public void ServerFaultBecomesEventError()
        {
            // Delete is sent without a ContactId, so Answer returns null and the server replies
            // with Event3rdServerFault. The client surfaces that fault as EventError with its
            // fault code and text.
            var error = (EventError)client.Request(RequestDelete.Create(), Wait);
            Assert.Equal(ErrorCodes.MissingParameter, (ErrorCodes)error.FaultCode);
            Assert.Equal("ContactId is missing", error.FaultString);
        }

        private static AttributesList Attributes(string name, string value)
        {
            // Builds one attribute header holding a single value at position 0, which the Insert
            // check reads back as FirstName, "0", AttrValue.
            var info = new AttributesInfoList();
            info.Add(new AttributesInfo { AttrValue = value });
            return new AttributesList { new AttributesHeader { AttrName = name, AttributesInfoList = info } };
        }
    }
}
