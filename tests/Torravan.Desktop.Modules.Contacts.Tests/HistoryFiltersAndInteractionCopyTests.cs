/*
 * Checks two contacts behaviours. First, the custom-filters helper turns a history filter option
 * with one value into a Not criterion holding that value. It builds that criterion from the
 * options, a searchable attribute and configuration objects. Second, cloning an interaction keeps
 * the same key-value collection instance in the copy's data row.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Contacts.Customer.Helper;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Core.Model.BusinessAttributes;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.Tests;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Xunit;

namespace Torravan.Desktop.Modules.Contacts.Tests
{
    /// <summary>
    /// The history filters read from the agent's options, and the copy of an interaction of the history.
    /// </summary>
    public class HistoryFiltersAndInteractionCopyTests
    {
        [Fact]
        public void AHistoryFilterWithOneValueLeavesThatValueOut()
        {
            // The option key names the attribute Sector, the same name the attribute registered
            // below carries; Retail is the value the assertions expect back.
            var container = Fixtures.CreateContainer(new Dictionary<string, object> { { "contact.history.filters-Sector", "Retail" } });
            var configManager = container.Resolve<IConfigManager>();
            // Built from the container's config manager, so it reads the option set just above.
            ContactsOptions.CreateInstance(configManager);
            // Fake answers Name and IsSearchable from the dictionary; every other member returns
            // null or its default value.
            container.RegisterInstance(Fake<IContactAttributeValue>.Create(new Dictionary<string, object> { { "Name", "Sector" }, { "IsSearchable", true } }));
            // Both configuration objects have no public constructor, so each is built through its
            // non-public one with two null arguments.
            var enumerator = (CfgEnumerator)Activator.CreateInstance(typeof(CfgEnumerator), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { null, null }, null);
            var value = (CfgEnumeratorValue)Activator.CreateInstance(typeof(CfgEnumeratorValue), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { null, null }, null);
            // Marks the enumerator value searchable through its settings section.
            value.UserProperties.Add("settings", new KeyValueCollection { { "is-searchable", "true" } });
            // RetrieveObject and RetrieveMultipleObjects return these results; any other call on
            // the service returns null or a default.
            var configuration = Fake<IConfigurationService>.Create(new Dictionary<string, object>
            {
                { "RetrieveObject", enumerator }, { "RetrieveMultipleObjects", new List<CfgEnumeratorValue> { value } }
            });
            // The helper class is reached by name and built by reflection; its last constructor
            // argument is null.
            var helper = (ICustomFiltersHelper)Activator.CreateInstance(typeof(ICustomFiltersHelper).Assembly.GetType("Torravan.Desktop.Modules.Contacts.Customer.Helper.CustomFiltersHelper", true),
                configManager, new NullLogger(), configuration, container, null);

            ComplexSearchCriteria filter = helper.GetHistoryCustomFilters(null);

            // The Not prefix makes the filter leave the listed value out.
            Assert.Equal(Prefixes.Not, filter.Prefix);
            Assert.Equal("Retail", Assert.IsType<SimpleSearchCriteria>(Assert.Single(filter.Criterias)).AttrValue);
        }

        [Fact]
        public void ACopiedInteractionKeepsTheCollectionsOfItsRows()
        {
            var container = new UnityContainerEx();
            container.RegisterType<IDataInteraction, DataInteraction>();
            container.RegisterType<IIWInteraction, IWInteraction.IWInteraction>();
            var interaction = container.Resolve<IIWInteraction>();
            var attached = new KeyValueCollection { { "Order", "42" } };
            // Adds one row named AttachedData holding Order 42.
            interaction.AddDataInteraction("AttachedData", attached);

            IIWInteraction copy = interaction.Clone();

            // Same rather than Equal: the copy's single row must hold the very collection that was
            // added.
            Assert.Same(attached, Assert.Single(copy.ListDataInteraction).KeyValueCollection);
        }
    }
}
