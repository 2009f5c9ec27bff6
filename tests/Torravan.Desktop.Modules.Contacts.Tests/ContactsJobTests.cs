/*
 * Checks the search criteria that ContactSearch builds for directory and history searches, by
 * sending them through the fixture's contact server protocol and inspecting both the criteria
 * objects and what the server received. Each test sets the fixture's Answer to the reply for the
 * one method it expects; any other method is answered with a fault. Row builds a basic-search row
 * from the module's criteria class, and SentCriteria reads the criteria from the last request the
 * server saw. The last test calls a static helper that cleans search text.
 */
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Contacts.ContactHistory;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Desktop.Modules.Contacts.Search;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;
using Xunit;

namespace Torravan.Desktop.Modules.Contacts.Tests
{
    /// <summary>
    /// The contacts jobs whose logic loads under Mono: the module's search helper builds the
    /// directory and history queries, which go to the contact server on 127.0.0.1.
    /// </summary>
    public class ContactsJobTests : System.IDisposable
    {
        readonly ContactsFixture f = new ContactsFixture();

        public void Dispose() { f.Dispose(); }

        /// <summary>A basic-search row for one attribute, as the contact handling builds it.</summary>
        IContactsearchCriteria Row(string field, string value)
        {
            // Resolved from the container, so the row is the module's class mapped by the fixture.
            var row = f.Container.Resolve<IContactsearchCriteria>();
            row.field = field;
            row.value = value;
            // Every row matches with Like and is combined with Or.
            row.criterion = SearchCriteriaOperators.Like;
            row.combine = SearchCriteriaCombine.Or;
            return row;
        }

        KeyValueCollection SentCriteria
        {
            // LastRequest holds the request as the server received it, so this reads the criteria
            // in their wire form under Parameters.
            get { return f.LastRequest.GetAsKeyValueCollection("Parameters").GetAsKeyValueCollection("SearchCriteria"); }
        }

        [Fact]
        public void SearchesTheDirectoryWithinTheAgentsFiltersAndShowsTheResults()
        {
            // The agent may only see contacts whose Region is EU.
            f.Filters(new Dictionary<string, string[]> { { "Region", new[] { "EU" } } });
            // The reply holds one contact, C1, whose LastName is Smith; any method other than
            // ContactListGet gets a fault.
            f.Answer = (method, p) => method != "ContactListGet" ? null : new KeyValueCollection { { "HasNext", "false" }, { "TotalCount", 1 }, { "ScrollId", "S1" },
                { "ContactData", new KeyValueCollection { { "0", new KeyValueCollection { { "Id", "C1" }, { "Attributes", new KeyValueCollection { { "LastName", "Smith" } } } } } } } };
            var search = new ContactSearch(f.Container, f.Agent, null);

            var request = RequestContactListGet.Create();
            request.TenantId = 101;
            request.AttributeList = new StringList { "LastName" };
            request.SearchCriteria = search.GetSearchCriteria(new List<IContactsearchCriteria> { Row("LastName", "smi*"), Row("FirstName", "smi*") }, false);
            // Request waits up to ContactsFixture.Wait (ten seconds) for the server's reply.
            var list = (EventContactListGet)f.Protocol.Request(request, ContactsFixture.Wait);

            // The user's rows sit in one And group; the agent's filter follows it as its own clause.
            var root = (ComplexSearchCriteria)request.SearchCriteria[0];
            Assert.Equal(Prefixes.And, (Prefixes)root.Prefix);
            Assert.Equal(2, root.Criterias.Count);
            // The second top-level entry is a group whose first criterion is the agent's filter.
            var filter = (SimpleSearchCriteria)((ComplexSearchCriteria)request.SearchCriteria[1]).Criterias[0];
            Assert.Equal("Region", filter.AttrName);
            Assert.Equal("EU", filter.AttrValue);
            // The wire form must carry both the user's pattern and the filter value.
            Assert.Contains("smi*", SentCriteria.ToString());
            Assert.Contains("EU", SentCriteria.ToString());
            // The server's answer is parsed back into the event's contact data.
            Assert.Equal("C1", list.ContactData[0].Id);
            Assert.Equal("Smith", list.ContactData[0].ContactAttributesList[0].AttributeValue);
        }

        [Fact]
        public void ListsAContactsHistoryOfThePeriod()
        {
            // The reply holds one interaction, I1, with the subject Order.
            f.Answer = (method, p) => method != "GetInteractionsForContact" ? null : new KeyValueCollection { { "ContactInteractions", new KeyValueCollection {
                { "0", new KeyValueCollection { { "Id", "I1" }, { "Attributes", new KeyValueCollection { { "Subject", "Order" } } } } } } } };
            var search = new ContactSearch(f.Container, f.Agent, null);
            var context = f.Container.Resolve<IHistoryContext>();
            context.type = "ContactId";
            context.value = "C1";

            var request = RequestGetInteractionsForContact.Create();
            request.ContactId = "C1";
            request.TenantId = 101;
            // OneWeek adds a lower bound on the start date to the contact's scope.
            request.SearchCriteria = search.GetSearchCriteria(eTimePeriod.OneWeek, context, f.Container.Resolve<IInteractionSearchFilter>(), null);
            var history = (EventGetInteractionsForContact)f.Protocol.Request(request, ContactsFixture.Wait);

            // The contact's scope and the period's lower bound, each in its own And group.
            var scope = (SimpleSearchCriteria)((ComplexSearchCriteria)request.SearchCriteria[0]).Criterias[0];
            Assert.Equal("ContactId", scope.AttrName);
            Assert.Equal("C1", scope.AttrValue);
            var since = (SimpleSearchCriteria)((ComplexSearchCriteria)request.SearchCriteria[1]).Criterias[0];
            Assert.Equal("StartDate", since.AttrName);
            // The lower bound is a strict Greater comparison.
            Assert.Equal(Operators.Greater, (Operators)since.Operator);
            Assert.Contains("StartDate", SentCriteria.ToString());
            Assert.Equal("I1", history.ContactInteractions[0].InteractionId);
        }

        [Fact]
        public void AllHistoryOfAContactIsTheContactAlone()
        {
            var search = new ContactSearch(f.Container, f.Agent, null);
            var context = f.Container.Resolve<IHistoryContext>();
            context.type = "ContactId";
            context.value = "C1";

            var criteria = search.GetSearchCriteria(eTimePeriod.All, context, f.Container.Resolve<IInteractionSearchFilter>(), null);

            // With eTimePeriod.All there is no date group, and the contact scope is the single
            // criterion, a simple one not wrapped in a group.
            Assert.Equal("C1", ((SimpleSearchCriteria)Assert.Single(criteria)).AttrValue);
        }

        [Fact]
        public void SearchTextOfForbiddenCharactersOnlyIsRefused()
        {
            string text = "%%";
            // With "%" as the second argument, "%%" is emptied and refused.
            Assert.False(ContactSearch.CurateSearchCriteria(ref text, "%"));
            Assert.Equal("", text);

            string all = "*";
            // With "*" as the second argument, the text "*" is kept and accepted.
            Assert.True(ContactSearch.CurateSearchCriteria(ref all, "*"));
            Assert.Equal("*", all);
        }
    }
}
