/*
 * Fetches the UCS interactions of one contact that started within the last TimeFrame days. It
 * builds a date criterion, adds the custom history filters derived from the current interaction
 * when the helper supplies any, and requests the list sorted by StartDate descending through
 * contactHandling. The returned interactions are re-sorted with IWInteractionComparer. Those whose
 * id is in ExcludedInteractions are skipped and their data cleared. Each remaining interaction is
 * flattened into a dictionary holding its Id plus one entry per data item. The list is always
 * written back under "InteractionsUCS", empty when the response is null or an error, and Execute
 * returns false.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Contacts.Customer.Helper;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Contact = Torravan.Platform.Contacts.Protocols.ContactServer;

namespace Torravan.Desktop.Modules.Contacts
{
    /// <summary>
    /// Get the UCS interactions of a contact for the given time frame
    /// </summary>
    [ElementOfCommand(parameters = @"CommandParameter:System.String (contactId)|
					TimeFrame:System (time frame in day)|
					ListAttributes:Torravan.Platform.Contacts.Protocols.ContactServer.StringList|
					ExcludedInteractions: System.Collections.Generic.IList<System.String> (interaction id)|
					CurrentInteraction : Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction |
					InteractionsUCS:System.Collections.GenericList<IDictionary<string,object>>, output parameter")]
    class GetContactNotificationCommand : HistoricUCSCommand
    {
        public GetContactNotificationCommand(IUnityContainer container, IContactHandling contactHandling)
            : base(container, contactHandling)
        {
        }

        public override bool Execute(System.Collections.Generic.IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            string idContact = parameters.TryGetValue("CommandParameter") as string;
            // The unboxing cast succeeds only for a boxed int. Any other value throws, and this
            // method has no catch.
            int timeFrame = (int)parameters.TryGetValue("TimeFrame");
            log.InfoFormat("GetContactNotificationCommand for the ContactId:'{0}'", idContact);

            Contact.StringList listAttributes = parameters.TryGetValue("ListAttributes") as Contact.StringList;

            IList<string> excludedInteractions = parameters.TryGetValue("ExcludedInteractions") as IList<string>;

            Contact.SearchCriteriaCollection filters = new Contact.SearchCriteriaCollection();
            Contact.SortCriteriaCollection sorts = new Contact.SortCriteriaCollection();

            // The helper result may be null, meaning no custom filters apply; the branch below
            // handles both cases.
            Contact.ComplexSearchCriteria notesFilters = container.Resolve<ICustomFiltersHelper>()
              .GetHistoryCustomFilters(parameters.TryGetValue("CurrentInteraction") as IInteraction);

            Contact.SimpleSearchCriteria UCSFilters = new Contact.SimpleSearchCriteria();

            UCSFilters.AttrName = StartDate;
            UCSFilters.Operator = Contact.Operators.Greater;
            // For example, a TimeFrame of 7 builds TimeSpan(7,0,0,0) and subtracts seven days from
            // local now, then converts to UTC. A negative value moves the bound into the future.
            DateTime browse = DateTime.Now.Subtract(new TimeSpan(timeFrame, 0, 0, 0)).ToUniversalTime();
            // The invariant culture keeps the digits and separators fixed. Milliseconds are always
            // written as ".000", and the literal Z matches the UTC conversion above.
            UCSFilters.AttrValue = browse.ToString(@"yyyy-MM-dd'T'HH:mm:ss'.000Z'", CultureInfo.InvariantCulture);

            // With custom filters, the date criterion is wrapped in a complex criterion carrying
            // the And prefix, and the notes filters are appended after it in the same collection.
            // Without them, the date criterion is the only filter.
            if (notesFilters != null)
            {
                Contact.ComplexSearchCriteria complex = new Contact.ComplexSearchCriteria();
                complex.Prefix = Contact.Prefixes.And;
                complex.Criterias = new Contact.SearchCriteriaCollection();
                complex.Criterias.Add(UCSFilters);
                filters.Add(complex);
                filters.Add(notesFilters);
            }
            else
            {
                filters.Add(UCSFilters);
            }

            // A single sort key at index 0 asks the server for the newest start dates first.
            Contact.SortCriteria UCSsort = new Contact.SortCriteria();
            UCSsort.AttrName = StartDate;
            UCSsort.SortOperator = Contact.SortMode.Descending;
            UCSsort.SortIndex = 0;

            sorts.Add(UCSsort);

            IInteractionRequestResponse result = null;
            result = contactHandling.GetDisplayInteractionListForContact(idContact, Contact.DataSourceType.Main, sorts, filters, listAttributes);

            IList<IDictionary<string, object>> resulBrut = new List<IDictionary<string, object>>();

            // An ArrayList is used so the non-generic IWInteractionComparer can sort it. Its order
            // replaces the order that came back from the server.
            System.Collections.ArrayList sortedIW = new System.Collections.ArrayList();

            if (result != null && !result.isError)
            {
                foreach (IIWInteraction iwInteraction in result.observableCollectionInteractionDirectory)
                {
                    sortedIW.Add(iwInteraction);
                }
                
                sortedIW.Sort(new IWInteractionComparer());

                foreach (IIWInteraction iwInteraction in sortedIW)
                {
                    // A null exclusion list keeps every interaction. An excluded one has its data
                    // cleared and produces no dictionary.
                    if (excludedInteractions != null && (excludedInteractions.Contains(iwInteraction.Id)))
                    {
                        // Exclude the interaction, no need to keep data
                        iwInteraction.ClearDataInteraction();
                        continue;
                    }

                    IDictionary<string, object> interact = new Dictionary<string, object>();

                    interact["Id"] = iwInteraction.Id;

                    // Each data item is stored under its Name. Its KeyValueCollection is used when
                    // present, otherwise its Value. A later item with the same Name overwrites an
                    // earlier one, and an item named "Id" overwrites the id set above.
                    foreach (IDataInteraction dataInteraction in iwInteraction.ListDataInteraction)
                    {
                        if (dataInteraction.KeyValueCollection != null)
                        {
                            interact[dataInteraction.Name] = dataInteraction.KeyValueCollection;
                        }
                        else
                        {
                            interact[dataInteraction.Name] = dataInteraction.Value;
                        }
                    }

                    resulBrut.Add(interact);
                }
            }
            // Written unconditionally, so callers always find the key, even when the request
            // failed.
            parameters["InteractionsUCS"] = resulBrut;
            return false;
        }
    }
}
