/*
 * Checks the contact search helper's query strings for the contact history and the page-size
 * selector's choice list. Each test gets its own ContactsFixture, whose container supplies the
 * module's history context and search filter classes. Search builds a ContactSearch for an agent
 * whose configuration person has DBID 7 and tenant 101. Contact scopes a history context to one
 * contact ID.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Threading;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Contacts.ContactHistory;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Desktop.Modules.Contacts.Search;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Tests;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Xunit;

namespace Torravan.Desktop.Modules.Contacts.Tests
{
    /// <summary>
    /// The contact history's search queries and the page-size selector.
    /// </summary>
    public class ContactHistorySearchTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so every test gets its own
        /// fixture, and Dispose closes it.
        /// </summary>
        readonly ContactsFixture f = new ContactsFixture();

        public void Dispose() { f.Dispose(); }

        /// <summary>The search helper of an agent of tenant 101.</summary>
        ContactSearch Search()
        {
            // The person is made through its non-public constructor with two null arguments.
            var person = (CfgPerson)Activator.CreateInstance(typeof(CfgPerson), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { null, null }, null);
            person.DBID = 7;
            // The tenant DBID is assigned through the non-public Set method, which takes the value
            // and then the property name.
            typeof(CfgPerson).GetMethod("Set", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(person, new object[] { 101, "TenantDBID" });
            return new ContactSearch(f.Container, Fake<IAgent>.Create(new Dictionary<string, object> { { "ConfPerson", person } }), null);
        }

        IHistoryContext Contact(string id)
        {
            var context = f.Container.Resolve<IHistoryContext>();
            // The type "ContactId" makes value the contact to scope the history to.
            context.type = "ContactId";
            context.value = id;
            return context;
        }

        [Fact]
        public void QuickSearchOfATypedDateFindsTheInteractionsOfThatDay()
        {
            bool notApplicable;
            string query = Search().GetQuickSearchQuery(eTimePeriod.All, Contact("C1"), f.Container.Resolve<IInteractionSearchFilter>(),
                "2024-01-31", new[] { "StartDate" }, out notApplicable, null);

            // A typed date in the StartDate field becomes a prefix match on that field.
            Assert.Contains("StartDate:2024-01-31*", query);
        }

        [Fact]
        public void ThePeriodIsSentInGregorianYearsWhateverTheAgentsCalendar()
        {
            // GetCultureInfo returns a read-only culture, so it is cloned before its calendar is
            // replaced; the Thai Buddhist calendar counts years 543 ahead of the Gregorian one.
            var culture = (CultureInfo)CultureInfo.GetCultureInfo("th-TH").Clone();
            culture.DateTimeFormat.Calendar = new ThaiBuddhistCalendar();
            CultureInfo old = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = culture;
            try
            {
                var search = Search();
                bool notApplicable;
                string quick = search.GetQuickSearchQuery(eTimePeriod.OneWeek, Contact("C1"), f.Container.Resolve<IInteractionSearchFilter>(),
                    null, new string[0], out notApplicable, null);
                string advanced = search.GetQuickSearchAdvancedQuery(eTimePeriod.OneWeek, Contact("C1"), f.Container.Resolve<IInteractionSearchFilter>(),
                    new List<IContactsearchCriteria>(), null);

                // The upper bound is now, in UTC: this year as the server counts it.
                string year = " TO " + DateTime.UtcNow.Year.ToString(CultureInfo.InvariantCulture) + "-";
                Assert.Contains(year, quick);
                Assert.Contains(year, advanced);
            }
            finally
            {
                // The thread's culture is restored even when an assertion fails, so later tests on
                // the thread keep their culture.
                Thread.CurrentThread.CurrentCulture = old;
            }
        }

        [Fact]
        public void ThePageSizeSelectorShowsOnlyTheLatestChoices()
        {
            var selector = new SelectorListStr();
            selector.Init("10", new[] { "10", "25" });
            selector.Init("50", new[] { "50", "100" });
            // The second Init replaces the choices of the first instead of adding to them.
            Assert.Equal(new[] { "50", "100" }, selector.ListChoice);

            selector.Init(0, new[] { "5", "10" });
            Assert.Equal(new[] { "5", "10" }, selector.ListChoice);

            selector.Init("20", new List<string> { "20" });
            Assert.Equal(new[] { "20" }, selector.ListChoice);
            // The selection takes the value passed as the first argument.
            Assert.Equal("20", selector.Selection);
        }
    }
}
