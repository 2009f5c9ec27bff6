/*
 * Fetches a contact's reporting-server interactions whose media type is not voice and whose Status
 * equals "2", narrowed by any application filter from ICustomFiltersHelper for the current
 * interaction. The results come back as dictionaries under InteractionsUCS. Execute builds the
 * criteria and a single start-date sort, then passes the contact id separately to
 * GetDisplayInteractionListForContact. It re-sorts the results with IWInteractionComparer, clears
 * the data of excluded interactions, and flattens the rest into maps that always start with an Id
 * entry.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

using Microsoft.Practices.Unity;

using Torravan.Platform.Commons.Collections;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Contacts.Customer.Helper;

namespace Torravan.Desktop.Modules.Contacts
{
    [ElementOfCommand(parameters = @"CommandParameter:System.String (contactId)|
					ListAttributes:Torravan.Platform.Contacts.Protocols.ContactServer.StringList|
					ExcludedInteractions: System.Collections.Generic.IList<System.String> (interaction id)|
					CurrentInteraction : Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction |
					InteractionsUCS:System.Collections.GenericList<IDictionary<string,object>>, output parameter")]
    class GetInteractionInQueueCommand : HistoricUCSCommand
    {
        public GetInteractionInQueueCommand(
			IUnityContainer container,
            IContactHandling contactHandling)
			: base(container, contactHandling)
		{
		}

		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
		{
            string contactId = parameters.TryGetValue("CommandParameter") as string;
            log.InfoFormat ( "GetInteractionInQueueCommand for the ContactId:'{0}'", contactId);
			StringList attributes = parameters.TryGetValue("ListAttributes") as StringList;
			IList<string> listExcludedInteraction = parameters.TryGetValue("ExcludedInteractions") as IList<string>;

			SearchCriteriaCollection searchCriteria = new SearchCriteriaCollection();
			SortCriteriaCollection sortCriteria = new SortCriteriaCollection();
			// This And node holds just one condition, MediaTypeId not equal to "voice".
			ComplexSearchCriteria complexSearchCriteriaMainInterlocutorOrNotEndedCaseStatus = new ComplexSearchCriteria();
			complexSearchCriteriaMainInterlocutorOrNotEndedCaseStatus.Prefix = Prefixes.And;
			complexSearchCriteriaMainInterlocutorOrNotEndedCaseStatus.Criterias = new SearchCriteriaCollection();

			SimpleSearchCriteria simpleSearchCriteriaMediaType = new SimpleSearchCriteria();
			simpleSearchCriteriaMediaType.AttrName = MediaTypeId;
            simpleSearchCriteriaMediaType.Operator = Operators.NotEqual;
			simpleSearchCriteriaMediaType.AttrValue = "voice";
			complexSearchCriteriaMainInterlocutorOrNotEndedCaseStatus.Criterias.Add(simpleSearchCriteriaMediaType);

			SimpleSearchCriteria simpleSearchCriteriaCaseStatusNotOpen = new SimpleSearchCriteria();
			simpleSearchCriteriaCaseStatusNotOpen.AttrName = Status;
			simpleSearchCriteriaCaseStatusNotOpen.Operator = Operators.Equal;
			// Status is compared as the string "2", in a separate And node added beside the media
			// node.
			simpleSearchCriteriaCaseStatusNotOpen.AttrValue = "2";
			ComplexSearchCriteria complexSearchCriteriaNotEndedCaseStatus = new ComplexSearchCriteria();
			complexSearchCriteriaNotEndedCaseStatus.Prefix = Prefixes.And;
			complexSearchCriteriaNotEndedCaseStatus.Criterias = new SearchCriteriaCollection();
			complexSearchCriteriaNotEndedCaseStatus.Criterias.Add(simpleSearchCriteriaCaseStatusNotOpen);

			searchCriteria.Add(complexSearchCriteriaMainInterlocutorOrNotEndedCaseStatus);
			searchCriteria.Add(complexSearchCriteriaNotEndedCaseStatus);

            // application custom criteria
            var appCriteria = container.Resolve<ICustomFiltersHelper>()
                .GetHistoryCustomFilters(
					parameters.TryGetValue("CurrentInteraction") as 
					Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction);
            // A null result from the helper adds nothing, so the query keeps only the two built-in
            // nodes.
            if (appCriteria != null)
            {
                searchCriteria.Add(appCriteria);
            }

			// Start date ascending is the only sort key here; no thread-id key is added.
			SortCriteria sortCriteriaStartDate = new SortCriteria();
			sortCriteriaStartDate.AttrName = StartDate;
			sortCriteriaStartDate.SortOperator = SortMode.Ascending;
			sortCriteriaStartDate.SortIndex = 0;

			sortCriteria.Add(sortCriteriaStartDate);

			IInteractionRequestResponse response = null;
			// The contact id is passed as an argument rather than as a search criterion.
			response = contactHandling.GetDisplayInteractionListForContact(contactId, DataSourceType.REPORTINGSERVER, sortCriteria, searchCriteria, attributes);

			IList<IDictionary<string, object>> task_list = new List<IDictionary<string, object>>();
			ArrayList arrayList = new ArrayList();

			if (response != null
				&& response.isError == false)
			{
				foreach (IIWInteraction item in response.observableCollectionInteractionDirectory)
				{
					arrayList.Add(item);
				}
				// The local re-sort decides the output order, as in GetInteractionHistoricCommand.
				arrayList.Sort(new HistoricUCSCommand.IWInteractionComparer());

                IDictionary<string, object> task;
				foreach (IIWInteraction item in arrayList)
				{
					// Excluded interactions are left out of the output, and their data is also
					// cleared on the returned objects themselves.
					if (listExcludedInteraction != null
						&& listExcludedInteraction.Contains(item.Id))
					{
						item.ClearDataInteraction();
					}
					else
					{
						task = new Dictionary<string, object>();
						// Id is stored first, so an attribute that is itself named Id replaces it;
						// other repeated names keep the last value.
						task["Id"] = item.Id;
						foreach (IDataInteraction attribute in item.ListDataInteraction)
						{
							if (attribute.KeyValueCollection != null)
							{
								task[attribute.Name] = attribute.KeyValueCollection;
							}
							else
							{ 
								task[attribute.Name] = attribute.Value;
							}
						}
						task_list.Add(task);
					}
				}
			}
			// Written on every path that reaches here, empty when the response was null or an
			// error; the method returns false in every case.
			parameters["InteractionsUCS"] = task_list;
			return false;
		}
    }
}
