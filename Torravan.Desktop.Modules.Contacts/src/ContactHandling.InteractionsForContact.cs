#region Using Directives

using System ;
using System.Collections.Generic ;
using System.Collections.ObjectModel ;
using System.Linq ;
using System.Reflection ;
using System.Text ;
using System.Windows ;
using Torravan.Desktop.Infrastructure ;
using Torravan.Desktop.Infrastructure.Collections ;
using Torravan.Desktop.Modules.Contacts.ContactHistory ;
using Torravan.Desktop.Modules.Core.Model.Agents ;
using Torravan.Platform.Commons.Collections ;
using Torravan.Platform.Commons.Logging ;
using Torravan.Platform.Commons.Protocols ;
using Torravan.Platform.Configuration.Protocols.Types ;
using Torravan.Platform.Contacts.Protocols ;
using Torravan.Platform.Contacts.Protocols.ContactServer ;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests ;
using Torravan.Desktop.Modules.Contacts.IWInteraction ;
using Torravan.Desktop.Modules.Contacts.Requests ;
using Torravan.Desktop.Modules.Contacts.Search ;
using Torravan.Desktop.Modules.Contacts.ContactDirectory ;
using System.ComponentModel ;

using Tomers.WPF.Localization ;
#endregion

namespace Torravan.Desktop.Modules.Contacts
{
	#region Class ContactHandling
	partial class ContactHandling : IContactHandling, IContactRequests, INotifyPropertyChanged 
	{
		#region public method IContactHandling : IContactsRequests

        /// <summary>
        ///  Request contact InteractionsList for a given contactId/contactEmail
        /// </summary>
        /// <param name="historyContext"></param>
        /// <param name="searchFilter"></param>
        /// <param name="sortCriteria"></param>
        /// <param name="sortAscending"> true = ascending ; false = descending</param>
        /// <param name="searchCriteria"></param>
        /// <param name="attributesToSearch"></param>
        /// <param name="attributesToReturn">list of field that we want in the searchList</param>
        /// <param name="interactionRequestResponse"></param>
        /// <returns></returns>
		public bool GetInteractionsForContact (ContactHistory.eTimePeriod PeriodTimeSearch,
		                                       IHistoryContext historyContext,
		                                       IInteractionSearchFilter searchFilter,
		                                       string sortCriteria,
		                                       bool sortAscending,
		                                       string searchCriteria,
		                                       string[] attributesToSearch,
		                                       string[] attributesToReturn,
		                                       IInteractionRequestResponse interactionRequestResponse)
		{
			log.Info("GetInteractionsForContact");
			if (interactionRequestResponse == null)
			{
				log.Info("GetInteractionsForContact : Empty interactionRequestResponse, no get interaction for contact !");
				return false;
			}
			// The error flags are set, but execution continues, so the cache and server paths can
			// still run with an error already reported.
			if (attributesToSearch == null)
			{
				log.Error("empty list of attributes to search");
				interactionRequestResponse.ErrorMessage = LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.EmptyAttributesToSearch", "String");
				interactionRequestResponse.isError = true;
			}
			// An empty list of return attributes counts as empty, as does null.
			if (attributesToReturn == null || attributesToReturn.Count() == 0)
			{
				log.Error("empty list of attributes to return");
				interactionRequestResponse.ErrorMessage = LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.EmptyAttributesToReturn", "String");
				interactionRequestResponse.isError = true;
			}

			// find the page
			int indexStart = (interactionRequestResponse.pageNumber -1) * interactionRequestResponse.pageMaxSize;
			int indexEnd = indexStart + interactionRequestResponse.pageMaxSize - 1;

			// Check if obsCollGridInteractionCache or TreeCache is Available
			InteractionRequestCache interactionRequestCache = null;
			if(interactionCacheTable.Contains(interactionRequestResponse.callerId))
				interactionRequestCache = (InteractionRequestCache)interactionCacheTable[interactionRequestResponse.callerId];

			// Create the cached data if not exist
			if (interactionRequestCache == null)
			{
				interactionRequestCache = new InteractionRequestCache();
				// Add new cache directory to the cache table
				interactionCacheTable.Add(interactionRequestResponse.callerId, interactionRequestCache);
			}

			// Get time this line in order to dont treat response arrived before this time
			interactionRequestCache.requestStartTime = DateTime.Now;
			bool cacheExist = false;

			if (interactionRequestResponse.historyDisplayMode == ModeListView.GridView)
			{
				if (interactionRequestCache.obsCollGridInteractionCache == null)
					interactionRequestCache.obsCollGridInteractionCache = new ObservableCollection<IWInteraction.IIWInteraction>();

				// The cache serves the page whenever it holds at least one item at or past
				// indexStart. A last page that is only partly cached is returned as short, with
				// pageSize below pageMaxSize.
				if (interactionRequestCache.obsCollGridInteractionCache.Count > indexStart)
				{
					cacheExist = true;
					interactionRequestResponse.observableCollectionInteractionDirectory.Clear();
					// if something cached, sent it to the result variable				
					int index = indexStart;
					for (; index <= indexEnd && index < interactionRequestCache.obsCollGridInteractionCache.Count; index++)
						interactionRequestResponse.observableCollectionInteractionDirectory.Add(
							interactionRequestCache.obsCollGridInteractionCache[index]);

					interactionRequestResponse.pageSize = index - indexStart;
					// hasNext is true only when the cache holds more items than the pages up to
					// and including this one.
					interactionRequestResponse.hasNext =
						interactionRequestCache.obsCollGridInteractionCache.Count > (interactionRequestResponse.pageMaxSize * interactionRequestResponse.pageNumber);
					interactionRequestResponse.isFinished = true;
					return true;
				}
			}
			if (interactionRequestResponse.historyDisplayMode == ModeListView.TreeView)
			{
				if (interactionRequestCache.TreeInteractionCache == null)
					interactionRequestCache.TreeInteractionCache = new SortableObservableCollection<IInteractionItemViewModel>();

				if (interactionRequestCache.TreeInteractionCache.Count > indexStart)
				{
					cacheExist = true;
					interactionRequestResponse.InteractionTree = new SortableObservableCollection<IInteractionItemViewModel>();
					// if something cached, sent it to the result variable				
					int index = indexStart;
					for (; index <= indexEnd && index < interactionRequestCache.TreeInteractionCache.Count; index++)
						interactionRequestResponse.InteractionTree.Add(
							interactionRequestCache.TreeInteractionCache[index]);

					interactionRequestResponse.pageSize = index - indexStart;

					interactionRequestResponse.hasNext =
						interactionRequestCache.TreeInteractionCache.Count > (interactionRequestResponse.pageMaxSize * interactionRequestResponse.pageNumber);
					interactionRequestResponse.isFinished = true;
					return true;

				}
			}
			// so can't build the result variable
			// so request server
			if (!cacheExist)
			{
				// Checking if the connection to the UCS is up
				string errMessageConnection  = "";
				if (!CheckConnectionToUCS(ucsProtocol, out errMessageConnection))
				{
				log.Error("GetInteractionsForContact not connected to UCS");
                    interactionRequestResponse.ErrorMessage = errMessageConnection; 
					interactionRequestResponse.isError = true;
					interactionRequestResponse.isFinished = true;
					return false;
				}
				// Create out going message
				RequestGetInteractionsForContact request = new RequestGetInteractionsForContact();
				// Set Request Parameter
                request.TenantId = (int)agent.ConfPerson.GetTenantDBID();

				// contact ID
				request.ContactId = historyContext.value;

				// Choose the correct data souce
				if (PeriodTimeSearch == ContactHistory.eTimePeriod.Archive)
					request.DataSource = DataSourceType.Archive;
				else
					request.DataSource = DataSourceType.Main;

				var searchCriterias = new List<IContactsearchCriteria>();
				// create multiple search criteria based on the list of attributes to search
				if (searchCriteria != null && attributesToSearch != null)
				{
					foreach (String attribute in attributesToSearch)
					{
						// if the search is not empty
						if (!string.IsNullOrEmpty(searchCriteria))
						{
							var languageDictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
							// now we need to define the type of every attribute to search in order to know how to build
							// the search criteria - e.g datetime search is not possible when the value is a string
							InteractionAttributes requestAttributes = new InteractionAttributes();
							PropertyInfo propertyInfoAttribute = requestAttributes.GetType().GetProperty(attribute);
							string attributeType = null;
							if (propertyInfoAttribute == null || propertyInfoAttribute.PropertyType == null || propertyInfoAttribute.PropertyType.Name == null)
							{
								log.DebugFormat("Error:InteractionProperty {0} has broken structure", attribute);
								if (String.Compare(attribute, "StructuredText") == 0 || String.Compare(attribute, "Text") == 0)
									attributeType = "string";
								else
								{
									continue;
								}
							}
							else
								attributeType = propertyInfoAttribute.PropertyType.Name;

							// Each attribute is turned into criteria according to the CLR type
							// name of its property. The names compared here ("NullableDateTime",
							// "NullableEntityTypes", ...) must match the type names used by
							// InteractionAttributes exactly, otherwise the attribute adds no
							// criterion.
							if (String.Compare(attributeType, "NullableDateTime") == 0)
							{
								// A leading wildcard is stripped because date, enum, bool and
								// status values are compared exactly, not with Like. Note that
								// this reassigns searchCriteria, so every later attribute in the
								// loop also sees the stripped value.
								if (searchCriteria.StartsWith("*"))
									searchCriteria = searchCriteria.Substring(1);
								//Create the first Criteria – (DateTime(7/08/2011 >= DateTime(2011-07-08T00:00:00.000Z)
								var searchCritereDateMin = new ContactsearchCriteria();
								var searchCritereDateMax = new ContactsearchCriteria();
								searchCritereDateMin.field = attribute;
								searchCritereDateMax.field = attribute;
								// Create the 2nd one – (DateTime <= 8/08/2011 – 1 sec = 2011-07-08T23:59:59.000Z)
								DateTime dateTimeSelectedInCalendar = DateTime.Now;
								// If the text does not parse as a date, no criterion is added for
								// this attribute, and the search goes on with the other
								// attributes.
								if (DateTime.TryParse(searchCriteria, out dateTimeSelectedInCalendar))
								{
									// Timing are always in UTC/GMT
									searchCritereDateMin.value = dateTimeSelectedInCalendar.ToString("yyyy-MM-dd'T'HH:mm:ss'.000Z'", System.Globalization.CultureInfo.InvariantCulture);
									searchCritereDateMin.criterion = SearchCriteriaOperators.GreaterOrEqual;
									searchCritereDateMin.combine = SearchCriteriaCombine.And;
									searchCriterias.Add(searchCritereDateMin);

									// The day is matched as a half-open range, [day 00:00:00, next
									// day 00:00:00): GreaterOrEqual on the start and Lesser on the
									// day after. For example, 2011-07-08 gives >=
									// 2011-07-08T00:00:00.000Z and < 2011-07-09T00:00:00.000Z. The
									// 'Z' is a literal in the format string; the parsed local
									// value is not converted.
									dateTimeSelectedInCalendar = dateTimeSelectedInCalendar.AddDays(1);
									searchCritereDateMax.value = dateTimeSelectedInCalendar.ToString("yyyy-MM-dd'T'HH:mm:ss'.000Z'", System.Globalization.CultureInfo.InvariantCulture);
									searchCritereDateMax.criterion = SearchCriteriaOperators.Lesser;
									searchCritereDateMax.combine = SearchCriteriaCombine.And;
									searchCriterias.Add(searchCritereDateMax);

								}
							}
							if (String.Compare(attributeType, "string", true) == 0)
							{
								var searchCritereString = new ContactsearchCriteria();
								searchCritereString.field = attribute;
								StringBuilder searchValueString = new StringBuilder(searchCriteria);
								// Strings always become a prefix Like search: "abc" is sent as
								// "abc*", and a value that already ends with "*" is left as it is.
								if (!searchCriteria.EndsWith("*"))
									searchValueString.Append("*");
								searchCritereString.value = searchValueString.ToString();
								searchCritereString.criterion = SearchCriteriaOperators.Like;
								// Text, enum, bool and status criteria are joined with Or, so a
								// match on any searched attribute counts. Only the two date bounds
								// use And, so that both ends of the range apply.
								searchCritereString.combine = SearchCriteriaCombine.Or;
								searchCriterias.Add(searchCritereString);
							}
							if (String.Compare(attributeType, "NullableEntityTypes") == 0)
							{
								if (searchCriteria.StartsWith("*"))
									searchCriteria = searchCriteria.Substring(1);
								var searchCritereEntityType = new ContactsearchCriteria();
								searchCritereEntityType.field = attribute;
								var enumValues = Enum.GetValues(typeof(EntityTypes));
								foreach (var enumValue in enumValues)
								{

									if (String.Compare(searchCriteria, enumValue.ToString(), true) == 0)
									{
										searchCritereEntityType.value = searchCriteria;
										searchCritereEntityType.criterion = SearchCriteriaOperators.Equal;
										searchCritereEntityType.combine = SearchCriteriaCombine.Or;
										searchCriterias.Add(searchCritereEntityType);
									}

								}
							}
							if (String.Compare(attributeType, "NullableBool") == 0)
							{
								if (searchCriteria.StartsWith("*"))
									searchCriteria = searchCriteria.Substring(1);
								var searchCritereBool = new ContactsearchCriteria();
								searchCritereBool.field = attribute;
								searchCritereBool.value = searchCriteria;
								searchCritereBool.criterion = SearchCriteriaOperators.Equal;
								searchCritereBool.combine = SearchCriteriaCombine.Or;
								searchCriterias.Add(searchCritereBool);
							}
							if (String.Compare(attributeType, "NullableStatuses") == 0)
							{
								if (searchCriteria.StartsWith("*"))
									searchCriteria = searchCriteria.Substring(1);
								var searchCritereStatuses = new ContactsearchCriteria();
								searchCritereStatuses.field = attribute;
								// Workaround because UCD not managing "done" statut
								bool hasFound = false;
								String done = languageDictionary.Translate("Contacts.ContactDirectoryView.ComparatorComboBoxDone", "Content", "Done", typeof(string)) as string;
								String inprogress = languageDictionary.Translate("Contacts.ContactDirectoryView.ComparatorComboBoxInProgress", "Content", "In Progress", typeof(string)) as string;
								// The localized "Done" and "In Progress" labels are mapped to
								// numeric status values before the enum-name match below. "Done"
								// is sent as Equal 3, and "In Progress" as Lesser than 3.
								if (String.Compare(searchCriteria, done , true) == 0 || String.Compare(searchCriteria, inprogress, true) == 0)
								{
									// result value inside ConfigurationServer: InProgress=2, Completed=3, Canceled=4
									hasFound = true;
									if (String.Compare(searchCriteria, done, true)==0)
									{
										searchCritereStatuses.value = "3";
										searchCritereStatuses.criterion = SearchCriteriaOperators.Equal;
									}
									else
									{
										searchCritereStatuses.value = "3";
										searchCritereStatuses.criterion = SearchCriteriaOperators.Lesser; // lesser than Completed 
								
									}

									searchCritereStatuses.combine = SearchCriteriaCombine.Or;
									searchCriterias.Add(searchCritereStatuses);								
								}

								// Standard code
								if (!hasFound)
								{
									var enumValues = Enum.GetValues(typeof(Statuses));
									Int32 index = 0;
									foreach (var enumValue in enumValues)
									{
										if (String.Compare(searchCriteria, enumValue.ToString(), true) == 0)
										{
											// The value sent is the position of the matching name
											// in the Statuses enum, counted from 0, not the enum's
											// own numeric value. This relies on the enum being
											// declared in the server's status order.
											searchCritereStatuses.value = index.ToString();
											searchCritereStatuses.criterion = SearchCriteriaOperators.Equal;
											searchCritereStatuses.combine = SearchCriteriaCombine.Or;
											searchCriterias.Add(searchCritereStatuses);
										}
										index++;
									}
								}
							}
						}
					}
				}
                // Abort search if the searchCriteria is set but no criterion have been chosen
                if (searchCriterias.Count == 0 && !String.IsNullOrEmpty(searchCriteria))
                {
                    interactionRequestResponse.isFinished = true;
                    return true; // no search criteria so no search, abort the search silently
                }

				// define global searchCriteria : channel, from, to, and all criterias inside (OR join)
				request.SearchCriteria = searchHelper.GetSearchCriteria (PeriodTimeSearch,
				                                                         null, // no historyContext
				                                                         searchFilter,
				                                                         searchCriterias);

				if (sortCriteria != null)
				{
					SortCriteriaCollection sortCriterias = new SortCriteriaCollection ();
					SortCriteria sortcriteria = new SortCriteria();
					sortcriteria.AttrName = sortCriteria;
					if (sortAscending)
						sortcriteria.SortOperator = SortMode.Ascending;
					else
						sortcriteria.SortOperator = SortMode.Descending;					
					sortcriteria.SortIndex = 0; // useless since no multicriteria sorting
					
					sortCriterias.Add(sortcriteria);
					request.SortCriteria = sortCriterias;
				}

				// Set the result attributes to be returned
				if (attributesToReturn != null)
				{
					StringList attributesSelectedToReturn = new StringList ();
					foreach (String eAttribut in attributesToReturn)
						attributesSelectedToReturn.Add (eAttribut);
					
					// Status is always requested, even when the caller did not ask for it.
					if (!(attributesSelectedToReturn.Contains("Status")))
						attributesSelectedToReturn.Add("Status");

					request.AttributeList = attributesSelectedToReturn;
				}

				// save our request inside a referenced table with all informations coded inside : asked, returned, time, and sorting
				int? ReferenceId;
				var responseRequest = new ContactAsyncResponse();
				responseRequest.requestStartTime = DateTime.Now;
				responseRequest.asyncResponse = interactionRequestResponse;						
				// The data source is copied so that the handler knows whether the results came
				// from the archive or the main store.
				if (!request.DataSource.IsNull)
					responseRequest.dataSourceType = (DataSourceType)request.DataSource;
						
				// send request
				var response = ucsProtocol.BeginRequest(request,
				                                        Handler.HandleInteractionsForContact,
				                                        null);
				// ReferenceId is read back from the request after BeginRequest, once it has been
				// assigned.
				ReferenceId = request.ReferenceId;
				interactionRequestResponse.referenceId = ReferenceId;
				// The request is stored by ReferenceId right after BeginRequest. The handler finds
				// its response object and data source through this table.
				requestResponseTable.Add(ReferenceId, responseRequest);

				log.InfoFormat("GetInteractionsForContact request ReferenceID={0} handle={1}", ReferenceId, response.AsyncWaitHandle);
			}
			return true;
		}

		/// <summary>
		/// INteraction List Advanced
		/// </summary>
		/// <param name="historyContext"></param>
		/// <param name="advancedSearchCriteria"></param>
		/// <param name="attributesToReturn"></param>
		/// <param name="interactionRequestResponse"></param>
		/// <returns></returns>
		public bool GetInteractionListAdvanced(ContactHistory.eTimePeriod PeriodTimeSearch,
			IHistoryContext historyContext,
			IInteractionSearchFilter searchFilter,
			string sortCriteria,
			bool sortAscending,
			List<IContactsearchCriteria> advancedSearchCriteria,
			string[] attributesToReturn,
			IInteractionRequestResponse interactionRequestResponse)
		{
			log.Info("GetInteractionListAdvanced");
			// Returns early only when historyContext is set and there is no response object.
			// Otherwise the method goes on to dereference interactionRequestResponse.
			if (historyContext != null && interactionRequestResponse == null)
			{
				log.Info("GetInteractionsListAdvanced : Empty interactionRequestResponse, no get interaction list advanced !");
				return false;
			}
			if (advancedSearchCriteria == null)
			{
				log.Error("empty list of attributes to search");
				interactionRequestResponse.ErrorMessage = LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.EmptyAttributesToSearch", "String");
				interactionRequestResponse.isError = true;
			}
			if (attributesToReturn == null || attributesToReturn.Count() == 0)
			{
				log.Error("empty list of attributes to return");
				interactionRequestResponse.ErrorMessage = LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.EmptyAttributesToReturn", "String");
				interactionRequestResponse.isError = true;
			}

			// find the page
			int indexStart = (interactionRequestResponse.pageNumber - 1) * interactionRequestResponse.pageMaxSize;
			int indexEnd = indexStart + interactionRequestResponse.pageMaxSize - 1;

			// Check if obsCollGridInteractionCache or TreeCache is Available
			InteractionRequestCache interactionRequestCache = null;
			if(interactionCacheTable.Contains(interactionRequestResponse.callerId))
				interactionRequestCache = (InteractionRequestCache)interactionCacheTable[interactionRequestResponse.callerId];

			// Create the cached data if not exist
			if (interactionRequestCache == null)
			{
				interactionRequestCache = new InteractionRequestCache();
				// Add new cache directory to the cache table
				interactionCacheTable.Add(interactionRequestResponse.callerId, interactionRequestCache);
			}

			// Get time this line in order to dont treat response arrived before this time
			interactionRequestCache.requestStartTime = DateTime.Now;
			bool cacheExist = false;

			if (interactionRequestResponse.historyDisplayMode == ModeListView.GridView)
			{
				if(interactionRequestCache.obsCollGridInteractionCache == null)
					interactionRequestCache.obsCollGridInteractionCache = new ObservableCollection<IWInteraction.IIWInteraction>();

				if(interactionRequestCache.obsCollGridInteractionCache.Count > indexStart)
				{
					cacheExist = true;
					interactionRequestResponse.observableCollectionInteractionDirectory.Clear();
					// if something cached, sent it to the result variable				
					int index = indexStart;
					for (; index <= indexEnd && index < interactionRequestCache.obsCollGridInteractionCache.Count; index++)
						interactionRequestResponse.observableCollectionInteractionDirectory.Add(
							interactionRequestCache.obsCollGridInteractionCache[index]);

					interactionRequestResponse.pageSize = index - indexStart;
                    // Has more result if asked the cache has more, or the total number is superior to the current
                    interactionRequestResponse.hasNext = interactionRequestCache.hasNext || interactionRequestCache.totalCount > indexEnd +1;
					interactionRequestResponse.isFinished = true;
					return true;
				}
			}
			if (interactionRequestResponse.historyDisplayMode == ModeListView.TreeView)
			{
				if (interactionRequestCache.TreeInteractionCache == null)
					interactionRequestCache.TreeInteractionCache = new SortableObservableCollection<IInteractionItemViewModel>();

				if (interactionRequestCache.TreeInteractionCache.Count > indexStart)
				{
					cacheExist = true;
					interactionRequestResponse.InteractionTree = new SortableObservableCollection<IInteractionItemViewModel>();
					// if something cached, sent it to the result variable				
					int index = indexStart;
					for (; index <= indexEnd && index < interactionRequestCache.TreeInteractionCache.Count; index++)
						interactionRequestResponse.InteractionTree.Add(
							interactionRequestCache.TreeInteractionCache[index]);

					interactionRequestResponse.pageSize = index - indexStart;
                    // Has more result if asked the cache has more, or the total number is superior to the current
					interactionRequestResponse.hasNext = interactionRequestCache.hasNext || interactionRequestCache.totalCount > indexEnd + 1;
					interactionRequestResponse.isFinished = true;
					return true;

				}
			}
			// so can't build the result variable
			// so request server
			if (!cacheExist)
			{
				// Checking if the connection to the UCS is up
				string errMessageConnection  = "";
				if (!CheckConnectionToUCS(ucsProtocol, out errMessageConnection))
				{
					log.Error("GetInteractionList not connected to UCS");
					interactionRequestResponse.ErrorMessage = errMessageConnection;	
					interactionRequestResponse.isError = true;
					interactionRequestResponse.isFinished = true;
					return false;
				}
				// Clear old cache, new cache will be created in the request callback
				if (interactionRequestCache.obsCollGridInteractionCache != null)
					interactionRequestCache.obsCollGridInteractionCache.Clear();
				if (interactionRequestCache.TreeInteractionCache != null)
				{
					foreach (var rootNode in interactionRequestCache.TreeInteractionCache)
					{
						if (rootNode.Children != null)
							rootNode.Children.Clear();
					}
					interactionRequestCache.TreeInteractionCache.Clear();
				}

				// Create out going message
				RequestInteractionListGet request = new RequestInteractionListGet ();

				// Set Request Parameter
                request.TenantId = (int)agent.ConfPerson.GetTenantDBID();
				// UCS return value of PageMaxSize parameter as page max size
				// Calculate the total value of the page max size contained in the cache
				if (interactionRequestResponse.historyDisplayMode == ModeListView.TreeView)
				{
					// The server returns at most PageMaxSize items, so the request covers every
					// page up to the one asked for plus NbPageInCache - 1 further pages. For
					// example, pageMaxSize 20, pageNumber 2 and NbPageInCache 3 give 40 + 40 = 80
					// items. The tree view multiplies by the average interactions per thread, so
					// that enough items are fetched to fill the threads.
					request.PageMaxSize = interactionRequestResponse.pageMaxSize * ContactsOptions.Default.TreeViewAverageInxPerThreadInCache * interactionRequestResponse.pageNumber
						+ interactionRequestResponse.pageMaxSize * ContactsOptions.Default.TreeViewAverageInxPerThreadInCache * (ContactsOptions.Default.NbPageInCache - 1);
				}
				else
				{
					// Grid view: pageMaxSize * pageNumber covers the pages up to the requested
					// one, and pageMaxSize * (NbPageInCache - 1) adds the look-ahead pages kept in
					// the cache.
					request.PageMaxSize = interactionRequestResponse.pageMaxSize * interactionRequestResponse.pageNumber
						+ interactionRequestResponse.pageMaxSize * (ContactsOptions.Default.NbPageInCache - 1);
				}
				if (PeriodTimeSearch == ContactHistory.eTimePeriod.Archive)
					request.DataSource = DataSourceType.Archive;
				else
					request.DataSource = DataSourceType.Main;

				// define global searchCriteria : channel, state, from, to, and all criterias inside (OR join)
				request.SearchCriteria = searchHelper.GetSearchCriteria (PeriodTimeSearch, historyContext, searchFilter, advancedSearchCriteria);

				// Set sort Criteria

				if (sortCriteria != null)
				{
					SortCriteriaCollection sortCriterias = new SortCriteriaCollection ();
					SortCriteria sortcriteria = new SortCriteria();
					sortcriteria.AttrName = sortCriteria;
					sortcriteria.SortIndex = 0; // useless since no multicriteria sorting
					if (sortAscending)
						sortcriteria.SortOperator = SortMode.Ascending;
					else
						sortcriteria.SortOperator = SortMode.Descending;
					sortcriteria.SortIndex = 0; // useless since no multicriteria sorting
						
					sortCriterias.Add(sortcriteria);
					request.SortCriteria = sortCriterias;
				}

				// Set the result attributes to be returned
				StringList attributesSelectedToReturn = null;
				if (attributesToReturn != null)
				{
					attributesSelectedToReturn = new StringList ();
					foreach (String eAttribut in attributesToReturn)
						attributesSelectedToReturn.Add (eAttribut);

					if (!(attributesSelectedToReturn.Contains("Status")))
						attributesSelectedToReturn.Add("Status");

					request.AttributeList = attributesSelectedToReturn;
				}

				// save our request inside a referenced table with all informations coded inside : asked, returned, time, and sorting
				var responseRequest = new ContactAsyncResponse();
				responseRequest.requestStartTime = DateTime.Now;
				responseRequest.asyncResponse = interactionRequestResponse;						
				if (!request.DataSource.IsNull)
					responseRequest.dataSourceType = (DataSourceType)request.DataSource;
					
				// send request
				var response = ucsProtocol.BeginRequest(request,
				                                        Handler.HandleInteractionListGet,
				                                        null);

				int? ReferenceId = request.ReferenceId;
				interactionRequestResponse.referenceId = ReferenceId;
				requestResponseTable.Add(ReferenceId, responseRequest);

				log.InfoFormat("GetInteractionList request ReferenceID={0} handle={1}", ReferenceId, response.AsyncWaitHandle);
				return true;
			}
			// Reached only if cacheExist is true, but every cache hit above has already returned.
			return false;
		}

		#endregion
	}
	#endregion Class ContactHandling
}
