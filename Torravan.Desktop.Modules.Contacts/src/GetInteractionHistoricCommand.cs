/*
 * Queries the reporting-server history for one contact's interactions started within the last
 * TimeFrame hours, optionally limited to listed media types, and returns them as dictionaries
 * under InteractionsUCS. Execute builds a SearchCriteriaCollection with media, contact and
 * time-frame nodes and a start-date sort, preceded by thread id when that option is on. It calls
 * GetDisplayInteractionList, re-sorts the results with the base IWInteractionComparer, drops
 * excluded ids, and flattens each interaction's data into a name-to-value map. The output list is
 * always written, and is empty when the call fails.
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
using System.Globalization;

namespace Torravan.Desktop.Modules.Contacts
{
	[ElementOfCommand(parameters = @"CommandParameter:System.String (contactId)|
					ListAttributes:Torravan.Platform.Contacts.Protocols.ContactServer.StringList|
					MediaTypes:System.string (list of media type seperate by comma)|
					TimeFrame:System (time frame in hour)|
					ExcludedInteractions: System.Collections.Generic.IList<System.String> (interaction id)|
					InteractionsUCS:System.Collections.GenericList<IDictionary<string,object>>, output parameter")]
	class GetInteractionHistoricCommand : HistoricUCSCommand
	{
		/// <summary>
		/// Both dependencies go to HistoricUCSCommand; contactHandling, log and the attribute-name
		/// members such as MediaTypeId are not declared in this class.
		/// </summary>
		public GetInteractionHistoricCommand(
			IUnityContainer container,
			IContactHandling contactHandling)
			: base(container, contactHandling)
		{
		}

		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
		{
			log.Info("GetHistoricCommand");
			string contactId = parameters.TryGetValue("CommandParameter") as string;
			string strMediaTypes = parameters.TryGetValue("MediaTypes") as string;
			// TimeFrame is unboxed straight to int, so it must be present as a boxed int; anything
			// else throws here, and nothing in this method catches it.
			int timeFrame = (int)parameters.TryGetValue("TimeFrame");
			StringList attributes = parameters.TryGetValue("ListAttributes") as StringList;
			IList<string> listExcludedInteraction = parameters.TryGetValue("ExcludedInteractions") as IList<string>;

			ComplexSearchCriteria complexSearchCriteria = null;
			SimpleSearchCriteria simpleSearchCriteriaMediaType = null;
			SearchCriteriaCollection searchCriteria = new SearchCriteriaCollection();
			SortCriteriaCollection sortCriteria = new SortCriteriaCollection();

			if (!String.IsNullOrEmpty(strMediaTypes))
			{
				// Empty pieces are dropped, so "email,,chat" gives two types; text between commas
				// is not trimmed.
				string[] mediaTypes = strMediaTypes.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				if (mediaTypes != null
					&& mediaTypes.Count() > 0)
				{
					// With two or more types, each one gets its own Or node holding one equality,
					// and all of those nodes go under a single And node; "email,chat" becomes
					// And[Or[MediaTypeId=email], Or[MediaTypeId=chat]]. A single type uses a plain
					// equality criterion instead.
					if (mediaTypes.Count() > 1)
					{
						complexSearchCriteria = new ComplexSearchCriteria();
						complexSearchCriteria.Prefix = Prefixes.And;
						complexSearchCriteria.Criterias = new SearchCriteriaCollection();
						foreach (string mediaType in mediaTypes)
						{
							ComplexSearchCriteria complexSearchCriteriaOrInsideAnd = new ComplexSearchCriteria();
							complexSearchCriteriaOrInsideAnd.Prefix = Prefixes.Or;
							complexSearchCriteriaOrInsideAnd.Criterias = new SearchCriteriaCollection();

							SimpleSearchCriteria simpleSearchCriteriaMediaTypeInsideOr = new SimpleSearchCriteria();
							simpleSearchCriteriaMediaTypeInsideOr.AttrName = MediaTypeId;
							simpleSearchCriteriaMediaTypeInsideOr.Operator = Operators.Equal;
							simpleSearchCriteriaMediaTypeInsideOr.AttrValue = mediaType;

							complexSearchCriteriaOrInsideAnd.Criterias.Add(simpleSearchCriteriaMediaTypeInsideOr);

							complexSearchCriteria.Criterias.Add(complexSearchCriteriaOrInsideAnd);
						}
					}
					else
					{
						simpleSearchCriteriaMediaType = new SimpleSearchCriteria();
						simpleSearchCriteriaMediaType.AttrName = MediaTypeId;
						simpleSearchCriteriaMediaType.Operator = Operators.Equal;
						simpleSearchCriteriaMediaType.AttrValue = mediaTypes[0];
					}
				}
			}

			// The contact id is wrapped in its own And node; when CommandParameter is missing, it
			// is sent as null.
			SimpleSearchCriteria simpleSearchCriteriaId = new SimpleSearchCriteria();
			simpleSearchCriteriaId.AttrName = ContactId;
			simpleSearchCriteriaId.Operator = Operators.Equal;
			simpleSearchCriteriaId.AttrValue = contactId;
			ComplexSearchCriteria complexCaseInterlocutor = new ComplexSearchCriteria();
			complexCaseInterlocutor.Prefix = Prefixes.And;
			complexCaseInterlocutor.Criterias = new SearchCriteriaCollection();
			complexCaseInterlocutor.Criterias.Add(simpleSearchCriteriaId);

			SimpleSearchCriteria simpleSearchCriteriaTimeFrame = new SimpleSearchCriteria();
			simpleSearchCriteriaTimeFrame.AttrName = StartDate;
			simpleSearchCriteriaTimeFrame.Operator = Operators.Greater;
			// The limit is now minus timeFrame hours, converted to UTC and written with invariant
			// culture and a fixed ".000Z" millisecond part; TimeFrame 48 gives the instant two
			// days back, and Greater keeps only later starts.
			DateTime timeLimit = DateTime.Now.Subtract(new TimeSpan(0, timeFrame, 0, 0)).ToUniversalTime();
			simpleSearchCriteriaTimeFrame.AttrValue = timeLimit.ToString("yyyy-MM-dd'T'HH:mm:ss'.000Z'", System.Globalization.CultureInfo.InvariantCulture);

			ComplexSearchCriteria complexSearchCriteriaTimeFrame = new ComplexSearchCriteria();
			complexSearchCriteriaTimeFrame.Prefix = Prefixes.And;
			complexSearchCriteriaTimeFrame.Criterias = new SearchCriteriaCollection();
			complexSearchCriteriaTimeFrame.Criterias.Add(simpleSearchCriteriaTimeFrame);

			// Top-level order is at most one media criterion (complex or simple), then the contact
			// node, then the time-frame node.
			if (complexSearchCriteria != null)
			{
				searchCriteria.Add(complexSearchCriteria);
			}
			if (simpleSearchCriteriaMediaType != null)
			{
				searchCriteria.Add(simpleSearchCriteriaMediaType);
			}
			searchCriteria.Add(complexCaseInterlocutor);
			searchCriteria.Add(complexSearchCriteriaTimeFrame);

			// The thread-id sort key is built every time but added only when
			// IsEnabledGetHistoricCommandThreadId is on.
			SortCriteria sortCriteriaThreadId = new SortCriteria();
			sortCriteriaThreadId.AttrName = ThreadId;
			sortCriteriaThreadId.SortIndex = 0;

			SortCriteria sortCriteriaStartDate = new SortCriteria();
			sortCriteriaStartDate.AttrName = StartDate;
			sortCriteriaStartDate.SortOperator = SortMode.Ascending;
			// if the Historical Reporting Server DB is not configured to support the threadid ,
			// the sort does not function properly.
			// Note altertnative : config the sym link with start date.
			if (!ContactsOptions.Default.IsEnabledGetHistoricCommandThreadId)
			{
				// SortIndex follows the same option as the add below: start date is the first key
				// on its own, or the second key after thread id.
				sortCriteriaStartDate.SortIndex = 0;
			}
			else
			{
				sortCriteriaStartDate.SortIndex = 1;
			}

			if (ContactsOptions.Default.IsEnabledGetHistoricCommandThreadId)
			{
				sortCriteria.Add(sortCriteriaThreadId);
			}
			sortCriteria.Add(sortCriteriaStartDate);

			IInteractionRequestResponse response = null;
			EntityTypes entityType = EntityTypes.Interaction;

			// The query runs against DataSourceType.REPORTINGSERVER; attributes stays null when
			// ListAttributes is missing or of another type.
			response = contactHandling.GetDisplayInteractionList(DataSourceType.REPORTINGSERVER, entityType, sortCriteria, searchCriteria, attributes);

			IList<IDictionary<string, object>> task_list = new List<IDictionary<string, object>>();
			ArrayList arrayList = new ArrayList();

			// A null or error response is not reported as a failure; it just leaves the output
			// list empty.
			if (response != null
				&& response.isError == false)
			{
				foreach (IIWInteraction item in response.observableCollectionInteractionDirectory)
				{
					arrayList.Add(item);
				}
				// Results are re-sorted locally with IWInteractionComparer, so the output order
				// follows that comparer, not the server sort.
				arrayList.Sort(new HistoricUCSCommand.IWInteractionComparer());

				foreach (IIWInteraction item in arrayList)
				{
					// A null exclude list keeps every interaction.
					if (listExcludedInteraction == null
						|| listExcludedInteraction.Contains(item.Id) == false)
					{
						IDictionary<string, object> task = new Dictionary<string, object>();

						// KeyValueCollection takes precedence over Value, and a repeated attribute
						// name overwrites the earlier entry. Unlike GetInteractionInQueueCommand,
						// no Id entry is added here.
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
			// Written on every path that reaches here, even when it is empty.
			parameters["InteractionsUCS"] = task_list;
			return false;
		}
	}
}
