/*
 * Completion callbacks for asynchronous requests sent over the contact server protocol. Each
 * public Handle method is given to BeginRequest as an AsyncCallback: it ends the request, then
 * matches the reply to a pending entry by its ReferenceId in the request/response table shared
 * with the IContactHandling object. It fills in the response object held by that entry, such as
 * results, page data, error text and finished flags. Search and list results are also cached per
 * callerId in the shared contact and interaction cache tables, so the requested page can be cut
 * from the cache. An EventError reply goes through HandleError, which marks the pending response
 * as failed, and StringToKeyValueCollection parses the bracketed key/value text found in
 * interaction search fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Threading;
using System.Diagnostics;
using System.Globalization;
using Torravan.Desktop.Infrastructure;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Contacts.IWContact;
using System.ComponentModel;
using Torravan.Desktop.Modules.Contacts.Attributes;
using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Modules.Contacts.ContactHistory;

namespace Torravan.Desktop.Modules.Contacts.Search
{
	/// <summary>
	/// Keeps no request state of its own apart from the protocol last fetched; the three Hashtables
	/// it works on belong to the IContactHandling passed in, so entries added or removed here are
	/// seen there too.
	/// </summary>
	public class AsyncSearchCalback
	{
		private readonly IUnityContainer container;
		private readonly ILogger log;
		private readonly ILogger logRequest;
		private IContactHandling contactHandling;
		/// <summary>
		/// Keyed by the boxed nullable ReferenceId of a sent request, with ContactAsyncResponse
		/// values. Senders add an entry, and the matching handler or HandleError removes it once
		/// the reply is processed.
		/// </summary>
		private Hashtable requestResponseTable;
		/// <summary>
		/// Keyed by the callerId of an IContactRequestResponse, with ContactRequestCache values. It
		/// holds the contacts received so far for that caller, so a page can be cut from them.
		/// </summary>
		private Hashtable contactCacheTable;
		/// <summary>
		/// Keyed by the callerId of an IInteractionRequestResponse, with InteractionRequestCache
		/// values. It holds the grid list and, in tree mode, the tree of interactions for that
		/// caller.
		/// </summary>
		private Hashtable interactionCacheTable;
		/// <summary>
		/// Written at the start of every handler and in GetContactListRelease from
		/// contactHandling.GetProtocol(). The handlers lock different objects, so another handler
		/// can replace this value at any time; each method uses it right after assigning it.
		/// </summary>
		private IProtocol ucsProtocol;

		/// <summary>
		/// One lock per handler kind. Two callbacks of the same kind run one after the other, but
		/// callbacks of different kinds can run at the same time, and none of these locks orders
		/// access to the shared tables between different handlers.
		/// </summary>
		private Object lockHandleContactListRelease = new object();
		private Object lockHandleQuickSearchContact = new object();
		private Object lockHandleContactListGet = new object();
		private Object lockHandleIndexProperties = new object();
		private Object lockUpdateInteraction = new object();
		private Object lockHandleInteractionListGet = new object();
		private Object lockHandleInteractionsForContact = new object();
		private Object lockHandleQuickSearchInteraction = new object();
		private Object lockHandleInteractionContent = new object();
		private Object lockHandleContactAttributes = new object();
		private Object lockHandleSearchForOneContactToUpdate = new object();
		private Object lockHandleInteractionListRelease = new object();

		/// <summary>
		/// Takes the three table references from pr once, so a table that pr later replaces with a
		/// new object is not seen here. The child logger writes under its own section name.
		/// </summary>
		public AsyncSearchCalback(IUnityContainer IUc, IContactHandling pr, ILogger log, ILogger logRequest)
		{
			this.container = IUc;
			this.contactHandling = pr;
			this.requestResponseTable = pr.RequestResponseTable;
			this.contactCacheTable = pr.ContactCacheTable;
			this.interactionCacheTable = pr.InteractionCacheTable;
			this.log = log.CreateChildLogger(/*log section*/"AsyncSearchCallback");
			this.logRequest = logRequest;
		}

		/// <summary>
		/// Writes only when debug logging is on for logRequest. The request name is right-aligned
		/// in 30 characters and the duration is shown in 8 characters with three decimals, so 12.5
		/// ms prints as "  12.500". A null referenceId prints as "?".
		/// </summary>
		private void LogRequestDuration(String request, Int32? referenceId, TimeSpan duration)
		{
			if (logRequest.IsDebugEnabled)
			{
				String idString = "?";
				if (referenceId.HasValue)
				{
					Int32 idVal = referenceId.Value;
					idString = idVal.ToString();
				}
				logRequest.DebugFormat("Request:{0,30} referenceId {1:D5} in {2,8:F3} ms", request, idString, duration.TotalMilliseconds);
			}
		}

		#region Error Handling

		/// <summary>
		/// Completes whatever response is pending under the error's ReferenceId. The stored
		/// asyncResponse is tried against seven response interfaces, and each one it implements
		/// gets the error flag, a translated message and the finished flag. If no entry exists for
		/// the ReferenceId, the error is only logged.
		/// </summary>
		private void HandleError(EventError eventError)
		{
			log.InfoFormat("HandleError returned {0}", eventError);

			Int32? referenceId = eventError.ReferenceId;
			log.InfoFormat("HandleError ReferenceID={0}", referenceId);
			log.ErrorFormat("contacthandling error:{0}", eventError.FaultString);

			ContactAsyncResponse contactAsyncResponse = null;
			IContactRequestResponse contactRequestResponse = null;
			IInteractionRequestResponse requestResponse = null;
			IContactHandlingResponse contactHandlingResponse = null;
			IInteractionHandlingResponse interactionHandlingResponse = null;
			IInteractionContentHandlingResponse interactionContentHandlingResponse = null;
			IIndexPropertiesResponse indexPropertiesResponse = null;
			IUpdateInteractionResponse updateInteractionResponse = null;


			// A null ReferenceId boxes to a null key, and Hashtable.Contains throws
			// ArgumentNullException for a null key; when called from a handler, that exception
			// ends up in the handler's catch block.
			if (requestResponseTable.Contains(referenceId))
			{
				contactAsyncResponse = (ContactAsyncResponse)requestResponseTable[referenceId];
				if (contactAsyncResponse != null)
				{
					contactRequestResponse = contactAsyncResponse.asyncResponse as IContactRequestResponse;
					requestResponse = contactAsyncResponse.asyncResponse as IInteractionRequestResponse;
					contactHandlingResponse = contactAsyncResponse.asyncResponse as IContactHandlingResponse;
					interactionHandlingResponse = contactAsyncResponse.asyncResponse as IInteractionHandlingResponse;
					interactionContentHandlingResponse = contactAsyncResponse.asyncResponse as IInteractionContentHandlingResponse;
					indexPropertiesResponse = contactAsyncResponse.asyncResponse as IIndexPropertiesResponse;
					updateInteractionResponse = contactAsyncResponse.asyncResponse as IUpdateInteractionResponse;
				}
			}

			// The finished flag is set after the error fields, so code that reacts to it already
			// finds the message in place. Remove may run again for the same key when the object
			// implements several of these interfaces, and Hashtable.Remove of a missing key does
			// nothing.
			if (contactRequestResponse != null)
			{
				contactRequestResponse.isError = true;
				contactRequestResponse.ErrorMessage = errorMessageToDisplay(eventError);
				contactRequestResponse.isFinished = true;
				requestResponseTable.Remove(referenceId);
			}

			if (requestResponse != null)
			{
				requestResponse.isError = true;
				requestResponse.ErrorMessage = errorMessageToDisplay(eventError);
				requestResponse.isFinished = true;
				requestResponseTable.Remove(referenceId);
			}

			if (contactHandlingResponse != null)
			{
				contactHandlingResponse.isError = true;
				contactHandlingResponse.ErrorMessage = errorMessageToDisplay(eventError);
				contactHandlingResponse.isFinished = true;
				requestResponseTable.Remove(referenceId);
			}

			if (interactionHandlingResponse != null)
			{
				interactionHandlingResponse.isError = true;
				interactionHandlingResponse.ErrorMessage = errorMessageToDisplay(eventError);
				interactionHandlingResponse.isFinished = true;
				requestResponseTable.Remove(referenceId);
			}
            // These two interfaces and the update interface below use IsError and IsFinished,
            // while the others use isError and isFinished; each block writes the members its own
            // interface declares.
            if(indexPropertiesResponse != null)
            {
                indexPropertiesResponse.IsError = true;
                indexPropertiesResponse.ErrorMessage = errorMessageToDisplay(eventError);
                indexPropertiesResponse.IsFinished = true;
                requestResponseTable.Remove(referenceId);
            }
			if (updateInteractionResponse != null)
			{
				updateInteractionResponse.IsError = true;
				updateInteractionResponse.ErrorMessage = errorMessageToDisplay(eventError);
				updateInteractionResponse.IsFinished = true;
				requestResponseTable.Remove(referenceId);
			}
			if (interactionContentHandlingResponse != null)
			{
				interactionContentHandlingResponse.isError = true;
				interactionContentHandlingResponse.ErrorMessage = errorMessageToDisplay(eventError);
				interactionContentHandlingResponse.isFinished = true;
				requestResponseTable.Remove(referenceId);
			}
		}

		/// <summary>
		/// Checks the fault text against four known substrings in turn. A later match overwrites an
		/// earlier one, so if several match, the last checked wins. With no match, the generic
		/// UCSError text is used; for example, a fault containing "too many results" maps to the
		/// LuceneTooManyContacts entry.
		/// </summary>
		private string errorMessageToDisplay(EventError retError)
		{
			string message = "";
            if (retError.FaultString.Contains("too many results"))
                message = LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.LuceneTooManyContacts", "String");
            if (retError.FaultString.Contains("can not set zero Primary value"))
                message = LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.UCSErrorNullPrimaryValue", "String");
            if (retError.FaultString.Contains("Not RFC compliant address"))
                message = LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.UCSErrorNotRFCCompliant", "String");
            if(retError.FaultString.Contains("Incorrect IndexName specified: 'contact'"))
                message = LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.UCSErrorNotIndexContact", "String");
            if (String.IsNullOrEmpty(message))
                message = LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.UCSError", "String");
			return message;
		}

		/// <summary>
		/// Returns false with a translated message when there is no protocol object or its channel
		/// is not in the Opened state. Otherwise it returns true with an empty message, so the out
		/// parameter is assigned on every path.
		/// </summary>
		private bool CheckConnectionToUCS(IProtocol theUcsProtocol, out String ErrorMessage)
		{
			if (theUcsProtocol == null)
			{
				log.Error("no connection to UCS");
				ErrorMessage = LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.NoActiveUCSConnection", "String");
				return false;
			}
			if (theUcsProtocol.State != ChannelState.Opened)
			{
				log.Error("UCS not running");
				ErrorMessage = LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.UCSNotRunning", "String");
				return false;
			}

			ErrorMessage = "";
			return true;
		}

		/// <summary>
		/// Sends RequestContactListRelease for the scroll id that HandleContactListGet stored on
		/// the response, and registers a pending entry whose reply goes to
		/// HandleContactListRelease. If the connection check fails, it marks the response failed
		/// and finished and returns false without sending anything.
		/// </summary>
		private bool GetContactListRelease(IContactRequestResponse contactRequestResponse)
		{
			log.Info("GetContactListRelease");

			// get protocol
			ucsProtocol = contactHandling.GetProtocol();
			string errorMessage = "";
			// Check connection to the UCS server
			if (!CheckConnectionToUCS(ucsProtocol, out errorMessage))
			{
				log.Error("GetContactListRelease not connected to UCS");
				contactRequestResponse.ErrorMessage = errorMessage;
				contactRequestResponse.isError = true;
				contactRequestResponse.isFinished = true;
				return false;
			}

			// send request
			RequestContactListRelease requestContactListRelease = new RequestContactListRelease();

			// The scroll id names the server-side list to release; HandleContactListGet calls this
			// method only when that id is not null.
			requestContactListRelease.ScrollId = contactRequestResponse.scrollId;

			ContactAsyncResponse contactAsyncResponse = new ContactAsyncResponse();
			contactAsyncResponse.requestStartTime = DateTime.Now;
			contactAsyncResponse.asyncResponse = contactRequestResponse;
			// The callback is HandleContactListRelease, which removes the entry added here. The
			// state argument is null because the pending data is looked up by ReferenceId instead.
			IAsyncResult requestResult = ucsProtocol.BeginRequest(requestContactListRelease, new AsyncCallback(HandleContactListRelease), null);
			// ReferenceId is read from the request object after BeginRequest has sent it, and that
			// value becomes the table key.
			Int32? referenceId = requestContactListRelease.ReferenceId;
			// Hashtable.Add throws ArgumentException if the key is already present, so two pending
			// requests cannot share a ReferenceId.
			requestResponseTable.Add(referenceId, contactAsyncResponse);

			log.InfoFormat("GetContactListRelease request ReferenceID={0} handle={1}", referenceId, requestResult.AsyncWaitHandle);
			return true;
		}

		#endregion

		#region Contact
		// HandleContactListRelease
		public void HandleContactListRelease(IAsyncResult asyncResult)
		{
			// Handles the reply to a contact list release. Beyond logging, its only effect is to
			// drop the pending entry once the EventContactListRelease arrives.
			lock (lockHandleContactListRelease)
			{
				log.Info("HandleContactListRelease");

				// get protocol
				ucsProtocol = contactHandling.GetProtocol();
				// Receive result
				IMessage response = ucsProtocol.EndRequest(asyncResult);

				AbstractMessage responseMessage = null;

				// EndRequest runs before this try, so an exception it throws is not caught in this
				// method. Inside, the error check and the expected event check are separate tests
				// on the same message.
				try
				{
					responseMessage = response as AbstractMessage;
					EventError eventError = responseMessage as EventError;
					if (eventError != null)
					{
						// HandleError completes the pending response as failed. Nulling the locals
						// afterwards does not stop the later cast, which still runs on the
						// response variable.
						HandleError(eventError);
						eventError = null;
						responseMessage = null;
					}

					EventContactListRelease resultEventContactListRelease = response as EventContactListRelease;
					if (resultEventContactListRelease != null)
					{
						// Get ReferenceID
						Int32? referenceId = resultEventContactListRelease.ReferenceId;
						log.InfoFormat("HandleContactListRelease event ReferenceID={0}", referenceId);

						ContactAsyncResponse contactAsyncResponse = null;
						IContactRequestResponse contactRequestResponse = null;
						if (requestResponseTable.Contains(referenceId))
						{
							contactAsyncResponse = (ContactAsyncResponse)requestResponseTable[referenceId];
							if (contactAsyncResponse != null)
							{
								// A hard cast to the ContactRequestResponse class: an entry
								// holding another type throws InvalidCastException, which the
								// catch below logs, and the entry then stays in the table.
								contactRequestResponse = (ContactRequestResponse)contactAsyncResponse.asyncResponse;
							}
						}
						// The entry is removed whenever one was found, even when it held no
						// response object.
						if (contactAsyncResponse != null)
							requestResponseTable.Remove(referenceId);

						// Show report in the log
						log.Debug("contacts : " + resultEventContactListRelease.ToString());

					}
				}
				catch (Exception ex)
				{
					log.ErrorFormat("HandleContactListRelease error while handling request result {0}", ex);
				}
			}
		}
		#endregion

		#region QuickSearch Contact
		// HandleQuickSearchContact
		public void HandleQuickSearchContact(IAsyncResult asyncResult)
		{
			// Turns an EventSearch over the contact index into IIWContact summaries. It finds the
			// pending response, gets or creates the caller's cache, records the counts, and builds
			// one contact per returned document from its field list. Each contact is placed in the
			// cache at its DocumentIndex, and finally the requested page is copied from the cache
			// into the response.
			lock (lockHandleQuickSearchContact)
			{
				log.Info("HandleQuickSearch");
				// Declared outside the try, unlike in most handlers, so the catch block can mark
				// this pending response as failed and remove its entry.
				IContactRequestResponse contactRequestResponse = null;
				Int32? referenceId = null;

				// get protocol
				ucsProtocol = contactHandling.GetProtocol();
				// Receive result
				IMessage response = ucsProtocol.EndRequest(asyncResult);

				AbstractMessage responseMessage = null;

				try
				{
					responseMessage = response as AbstractMessage;
					EventError eventError = responseMessage as EventError;
					if (eventError != null)
					{
						HandleError(eventError);
						eventError = null;
						responseMessage = null;
					}

					EventSearch resultEventSearch = response as EventSearch;

					if (resultEventSearch != null)
					{
						// Get ReferenceID
						referenceId = resultEventSearch.ReferenceId;
						log.InfoFormat("HandleQuickSearch event ReferenceID={0}", referenceId);

						ContactAsyncResponse contactAsyncResponse = null;
						if (requestResponseTable.Contains(referenceId))
						{
							contactAsyncResponse = (ContactAsyncResponse)requestResponseTable[referenceId];
							if (contactAsyncResponse != null)
							{
								contactRequestResponse = (ContactRequestResponse)contactAsyncResponse.asyncResponse;
							}
						}

						if (contactRequestResponse != null)
						{
							ContactRequestCache contactRequestCache = null;

							// The cache is reused across searches by the same caller and, unlike
							// in HandleContactListGet, is not cleared here. Contacts from an
							// earlier search stay at their positions unless a document with the
							// same index overwrites them.
							if (contactCacheTable.Contains(contactRequestResponse.callerId))
							{
								contactRequestCache = (ContactRequestCache)contactCacheTable[contactRequestResponse.callerId];
							}

							if (contactRequestCache == null)
							{
								contactRequestCache = new ContactRequestCache();
								contactCacheTable.Add(contactRequestResponse.callerId, contactRequestCache);
							}

							contactRequestCache.requestStartTime = DateTime.Now;

							if (contactRequestCache.obsCollContactCache == null)
							{
								contactRequestCache.obsCollContactCache = new ObservableCollection<IIWContact>();
							}

							if (resultEventSearch.ReturnedDocuments != null)
							{
								// ReturnedDocuments is only a first value for pageSize; when
								// pageNumber is positive, it is replaced below by the number of
								// items actually copied into the page.
								contactRequestResponse.pageSize = (int)resultEventSearch.ReturnedDocuments;
							}

							if (resultEventSearch.FoundDocuments != null)
							{
								contactRequestResponse.totalCount = (int)resultEventSearch.FoundDocuments;
								contactRequestCache.totalCount = (int)resultEventSearch.FoundDocuments;
							}

							contactRequestResponse.isTotalCountAvailable = true;
							contactRequestCache.isTotalCountAvailable = true;

							// First estimate: there is a next page when the total exceeds one
							// page. For example, 120 found with pageMaxSize 50 gives true. The
							// check below and the recomputation after slicing can change it.
							contactRequestResponse.hasNext = (contactRequestResponse.totalCount > contactRequestResponse.pageMaxSize) ? true : false;
							contactRequestCache.hasNext = (contactRequestResponse.totalCount > contactRequestResponse.pageMaxSize) ? true : false;

							contactRequestResponse.observableCollectionContactDirectory.Clear();

							// Detects a result cut short by the server: fewer documents returned
							// than found, and too few to reach the end of the requested page. For
							// example, 500 found, 200 returned, pageMaxSize 50 and pageNumber 5
							// gives 200 < 500 and 200 < 250, so the LuceneOverMax text is filled
							// with 200 and 500, and hasNext is cleared until the recomputation
							// below.
							if (contactRequestResponse.pageSize < contactRequestResponse.totalCount && contactRequestResponse.pageSize < contactRequestResponse.pageMaxSize * contactRequestResponse.pageNumber)
							{
								contactRequestResponse.ErrorMessage = LanguageDictionary.Current.TranslateFormat("Contacts.ContactHandling.LuceneOverMax", "String", new object[] { resultEventSearch.ReturnedDocuments, contactRequestCache.totalCount });
								contactRequestResponse.hasNext = false;
							}

							// With zero returned documents, no contact is built and the page is
							// cut from whatever the cache already holds.
							if (contactRequestResponse.pageSize > 0)
							{
								foreach (DocumentData extractData in resultEventSearch.Documents)
								{
									IIWContact iwContact = container.Resolve<IIWContact>();

									if (extractData.DocumentIndex != null)
									{
										iwContact.documentIndex = (int)extractData.DocumentIndex;
									}

									iwContact.isSummary = true;

									// parse the Fields to create a dictionary <attribute name, value>
									Dictionary<string, List<IContactAttributeInfo>> attributes = new Dictionary<string, List<IContactAttributeInfo>>();
									// Fields holds parallel AllKeys and AllValues arrays in which
									// a key may occur more than once. Each occurrence adds to that
									// key's list, so a multi-valued attribute collects all its
									// values under one name.
									for (int index = 0; index < extractData.Fields.Count; ++index)
									{
										List<IContactAttributeInfo> listOfValue = null;
										if (!attributes.ContainsKey(extractData.Fields.AllKeys[index]))
										{
											// insert a new element with an empty list
											listOfValue = new List<IContactAttributeInfo>();
											attributes[extractData.Fields.AllKeys[index]] = listOfValue;
										}
										else
										{
											listOfValue = attributes[extractData.Fields.AllKeys[index]];
										}

										// Retrieve values first in string format and then in kv format.
										string val = extractData.Fields.AllValues[index] as string;
										int? intval = extractData.Fields.AllValues[index] as int?;
										var kvcolval = extractData.Fields.AllValues[index] as KeyValueCollection;

										if (val != null)
										{
											IContactAttributeInfo contactAttributeInfo = container.Resolve<IContactAttributeInfo>();
											string value = val;
											contactAttributeInfo.Value = value;
											listOfValue.Add(contactAttributeInfo);
										}

										if (intval != null )
										{
											IContactAttributeInfo contactAttributeInfo = container.Resolve<IContactAttributeInfo>();
											contactAttributeInfo.Value = intval.ToString();
											listOfValue.Add(contactAttributeInfo);
										}

										if (kvcolval != null)
										{
											for(int kvIndex = 0; kvIndex < kvcolval.Count; ++kvIndex)
											{
												string stringValue = kvcolval.AllValues[kvIndex] as string;
												NullableInt intValue = kvcolval.AllValues[kvIndex] as NullableInt;
												if (stringValue != null)
												{
													IContactAttributeInfo contactAttributeInfo = container.Resolve<IContactAttributeInfo>();
													contactAttributeInfo.Value = stringValue;
													listOfValue.Add(contactAttributeInfo);
												}
												if (intValue != null)
												{
													IContactAttributeInfo contactAttributeInfo = container.Resolve<IContactAttributeInfo>();
													contactAttributeInfo.Value = intValue.ToString();
													listOfValue.Add(contactAttributeInfo);
												}
											}
										}
									}

									// Continue processing but now for a attribute, its value is maintain in the list
									// order like in the UCS index
									foreach (string attributeName in attributes.Keys)
									{
										// List.Sort uses the default comparer of the attribute
										// info objects, so the order handed to the contact comes
										// from their comparison. Sort throws if they provide no
										// comparison, and the catch would then drop the whole
										// reply.
										attributes[attributeName].Sort();
										ObservableCollection<IContactAttributeInfo> observableCollectionContactDirectory = new ObservableCollection<IContactAttributeInfo>(attributes[attributeName]);
										iwContact.AddContactAttribute(attributeName, observableCollectionContactDirectory);

										// the primary value of "Id" should be copied in the iWDesktop iwContact.Id attribute
										if (string.Compare("Id", attributeName, true) == 0)
										{
											// The Id field is assumed to have at least one value.
											// An empty list throws, and the catch below would drop
											// the whole search result and report an error.
											iwContact.Id = observableCollectionContactDirectory[0].Value.ToString();
										}

										// MergeId takes the first value after sorting, and only
										// when at least one value exists; otherwise the contact
										// keeps the MergeId it was resolved with.
										if (string.Compare("MergeId", attributeName, true) == 0 && observableCollectionContactDirectory.Count > 0)
										{
											iwContact.MergeId = observableCollectionContactDirectory[0].Value.ToString();
										}
									}
									attributes.Clear();

									// put this new contact in a cache
									if (extractData.DocumentIndex != null)
									{
										// The cache works as a sparse list indexed by
										// DocumentIndex. It is padded with nulls up to the index,
										// any item already at that index is removed, and the
										// contact is inserted so it sits exactly there. For
										// example, a count of 3 and index 5 adds two nulls and
										// then inserts, giving a count of 6, while a count of 8
										// and index 5 replaces the item at 5.
										while (iwContact.documentIndex > contactRequestCache.obsCollContactCache.Count)
										{
											contactRequestCache.obsCollContactCache.Add(null);
										}

										if (iwContact.documentIndex < contactRequestCache.obsCollContactCache.Count)
										{
											contactRequestCache.obsCollContactCache.RemoveAt(iwContact.documentIndex);
										}

										contactRequestCache.obsCollContactCache.Insert(iwContact.documentIndex, iwContact);
									}
									else
									{
										// A document without an index is appended, so its position
										// depends on what the cache already held.
										contactRequestCache.obsCollContactCache.Add(iwContact);
									}
								}
							}

							// pageNumber is 1-based, and a value of 0 or less leaves the page
							// directory empty and pageSize at the returned count.
							if (contactRequestResponse.pageNumber > 0)
							{
								int contactindex = (contactRequestResponse.pageNumber - 1) * contactRequestResponse.pageMaxSize;
								// When the requested page starts beyond the cached items, the
								// handler falls back one page. For example, pageMaxSize 50,
								// pageNumber 3 and 80 cached items: the start of 100 is at or past
								// 80, so pageNumber becomes 2 and the start becomes 50.
								if (contactindex >= contactRequestCache.obsCollContactCache.Count && contactRequestResponse.pageNumber > 1)
								{
									contactRequestResponse.pageNumber -= 1;
									contactindex = (contactRequestResponse.pageNumber - 1) * contactRequestResponse.pageMaxSize;
								}
								// The page end is clamped to the total reported by the server, so
								// a last page does not reach past the found documents.
								int contactMaxIndex = contactindex + contactRequestResponse.pageMaxSize;
								if (contactMaxIndex > contactRequestResponse.totalCount)
								{
									contactMaxIndex = contactRequestResponse.totalCount;
								}
								contactRequestResponse.observableCollectionContactDirectory.Clear();
								int contactToRecord = 0;
								// The loop runs from the start up to and including the clamped
								// end, stops at the end of the cache, and is capped at pageMaxSize
								// items. Null padding slots are copied as well. For example, start
								// 50, end 100 and 80 cached items copies items 50 to 79, which is
								// 30 items.
								while (contactindex <= contactMaxIndex && contactindex < contactRequestCache.obsCollContactCache.Count)
								{
									if (contactToRecord >= contactRequestResponse.pageMaxSize)
									{
										break;
									}
									IIWContact baseContact = contactRequestCache.obsCollContactCache[contactindex];
									contactRequestResponse.observableCollectionContactDirectory.Add(baseContact);
									contactToRecord++;
									contactindex++;
								}
								// Both assignments give the same number, because the loop advances
								// contactindex and contactToRecord together from the page start.
								contactRequestResponse.pageSize = contactToRecord;
								contactRequestResponse.pageSize = contactindex - (contactRequestResponse.pageNumber - 1) * contactRequestResponse.pageMaxSize;
								// Compares the cached total with the clamped page end. For
								// example, a total of 120 with pageMaxSize 50 gives true on page 2
								// (end 100) and false on page 3 (end clamped to 120).
								contactRequestResponse.hasNext = (contactRequestCache.totalCount > contactMaxIndex) ? true : false;
							}
							contactRequestResponse.isFinished = true;
						}
						else
							log.Error("No observableCollectionContactDirectory found");

						// The entry is removed only when a response object was found; an entry
						// without one stays in the table.
						if (contactRequestResponse != null)
							requestResponseTable.Remove(referenceId);
						// Show report in the log
						log.Debug("contacts : " + resultEventSearch.ToString());
					}
				}
				catch (Exception ex)
				{
					log.ErrorFormat("HandleQuickSearch error while handling request result {0}", ex);
					// This failure path applies to exceptions thrown while the pending response is
					// known. It replaces any earlier message with the generic UCSError text and
					// still marks the response finished, so a waiting caller is released.
					if (contactRequestResponse != null)
					{
						contactRequestResponse.isError = true;
						contactRequestResponse.ErrorMessage = LanguageDictionary.Current.Translate<string>("Contacts.ContactHandling.UCSError", "String");
						contactRequestResponse.isFinished = true;
						requestResponseTable.Remove(referenceId);
					}
				}
			}
		}
		#endregion

		#region Contact List Get
		/// <summary>
		/// Handles a contact list page. Unlike the quick search, it clears the caller's cache
		/// first, so the cache holds only this reply's contacts, placed by their Index. It then
		/// copies the requested page, marks the response finished, and asks the server to release
		/// the list when a scroll id came back.
		/// </summary>
		public void HandleContactListGet(IAsyncResult asyncResult)
		{
			lock (lockHandleContactListGet)
			{
				log.Info("HandleContactListGet");

				// get protocol
				ucsProtocol = contactHandling.GetProtocol();
				// Receive result
				IMessage response = ucsProtocol.EndRequest(asyncResult);

				AbstractMessage responseMessage = null;

				try
				{
					responseMessage = response as AbstractMessage;
					EventError eventError = responseMessage as EventError;
					if (eventError != null)
					{
						HandleError(eventError);
						eventError = null;
						responseMessage = null;
					}

					EventContactListGet resultEventContactList = response as EventContactListGet;

					if (resultEventContactList != null)
					{
						// Get ReferenceID
						Int32? referenceId = resultEventContactList.ReferenceId;
						log.InfoFormat("HandleContactListGet event ReferenceID={0}", referenceId);

						ContactAsyncResponse contactAsyncResponse = null;
						IContactRequestResponse contactRequestResponse = null;
						if (requestResponseTable.Contains(referenceId))
						{
							contactAsyncResponse = (ContactAsyncResponse)requestResponseTable[referenceId];
							if (contactAsyncResponse != null)
							{
								// Duration logging needs both debug logging and a recorded start
								// time; it measures from the time stored when the request was
								// sent.
								if (logRequest.IsDebugEnabled)
								{
									if (contactAsyncResponse.requestStartTime.HasValue)
									{
										TimeSpan duration = DateTime.Now - contactAsyncResponse.requestStartTime.Value;
										LogRequestDuration("RequestContactListGet", referenceId, duration);
									}
								}

								contactRequestResponse = (ContactRequestResponse)contactAsyncResponse.asyncResponse;
							}
						}

						if (contactRequestResponse != null)
						{
							ContactRequestCache contactRequestCache = null;

							if (contactCacheTable.Contains(contactRequestResponse.callerId))
							{
								contactRequestCache = (ContactRequestCache)contactCacheTable[contactRequestResponse.callerId];
							}

							if (contactRequestCache == null)
							{
								contactRequestCache = new ContactRequestCache();

								contactCacheTable.Add(contactRequestResponse.callerId, contactRequestCache);
							}

							contactRequestCache.requestStartTime = DateTime.Now;

							if (contactRequestCache.obsCollContactCache == null)
							{
								contactRequestCache.obsCollContactCache = new ObservableCollection<IIWContact>();
							}

							// Clearing here makes the page slice below work only on the contacts
							// of this reply.
							contactRequestCache.obsCollContactCache.Clear();

							if (resultEventContactList.HasNext != null)
							{
								// The conditional applies to the whole || expression, so the
								// response gets a next page when the server reports one or when
								// the returned PageSize exceeds one local page. For example,
								// PageSize 120 with pageMaxSize 50 and HasNext false gives true.
								// The cache keeps the server flag alone. A present HasNext with a
								// null PageSize makes the int cast throw.
								contactRequestResponse.hasNext = (bool)resultEventContactList.HasNext ||
									((int)resultEventContactList.PageSize > contactRequestResponse.pageMaxSize) ? true : false;
								contactRequestCache.hasNext = (bool)resultEventContactList.HasNext;
							}

							// Stored even when null; a null scroll id skips the release request
							// further down.
							contactRequestResponse.scrollId = resultEventContactList.ScrollId;

							if (resultEventContactList.PageSize != null)
							{
								contactRequestResponse.pageSize = (int)resultEventContactList.PageSize;
							}

							if (resultEventContactList.TotalCount != null)
							{
								contactRequestResponse.totalCount = (int)resultEventContactList.TotalCount;
								contactRequestCache.totalCount = (int)resultEventContactList.TotalCount;
							}

							// The cache copies whatever total-count flag the response already
							// carries; this handler does not change the response's flag.
							contactRequestCache.isTotalCountAvailable = contactRequestResponse.isTotalCountAvailable;

							contactRequestResponse.observableCollectionContactDirectory.Clear();

							if (resultEventContactList.ContactData != null)
							{
								foreach (Contact contact in resultEventContactList.ContactData)
								{
									IIWContact iwContact = container.Resolve<IIWContact>();

									iwContact.Id = contact.Id;

									if (contact.Index != null)
									{
										iwContact.documentIndex = (int)contact.Index;
									}

									iwContact.isSummary = true;

									// init all attributes of a contact
									if (contact.ContactAttributesList != null)
									{
										bool isAtLeastUpdated = false;
										foreach (Torravan.Platform.Contacts.Protocols.ContactServer.Attribute attribute in contact.ContactAttributesList)
										{
											IContactAttributeInfo contactAttributeInfo = container.Resolve<IContactAttributeInfo>();
											// Each attribute value is cast to StringInteger and
											// only its StringValue is used. Each value goes into
											// its own single-item collection, so list contacts
											// carry one value per attribute name.
											contactAttributeInfo.Value = ((StringInteger)attribute.AttributeValue).StringValue;

											ObservableCollection<IContactAttributeInfo> observableCollectionContactDirectory = new ObservableCollection<IContactAttributeInfo>();
											observableCollectionContactDirectory.Add(contactAttributeInfo);

											iwContact.AddContactAttribute(attribute.AttributeName, observableCollectionContactDirectory);
											isAtLeastUpdated = true;

											if (string.Compare("MergeId", attribute.AttributeName, true) == 0 && observableCollectionContactDirectory.Count > 0)
											{
												iwContact.MergeId = observableCollectionContactDirectory[0].Value.ToString();
											}
										}

										if (isAtLeastUpdated)
										{
											// IsUpdated is called once, after all attributes are
											// added, and only when the contact received at least
											// one attribute.
											iwContact.IsUpdated();
										}
									}

									if (contact.Index != null)
									{
										while (iwContact.documentIndex > contactRequestCache.obsCollContactCache.Count)
										{
											contactRequestCache.obsCollContactCache.Add(null);
										}

										if (iwContact.documentIndex < contactRequestCache.obsCollContactCache.Count)
										{
											contactRequestCache.obsCollContactCache.RemoveAt(iwContact.documentIndex);
										}

										contactRequestCache.obsCollContactCache.Insert(iwContact.documentIndex, iwContact);
									}
									else
									{
										contactRequestCache.obsCollContactCache.Add(iwContact);
									}
								}

								// Copies the items from (pageNumber - 1) * pageMaxSize up to just
								// before pageNumber * pageMaxSize, stopping at the end of the
								// cache. For example, page 2 with pageMaxSize 25 and 40 cached
								// contacts copies items 25 to 39, so pageSize becomes 15.
								for (int i = (contactRequestResponse.pageNumber - 1) * contactRequestResponse.pageMaxSize; i < contactRequestResponse.pageNumber * contactRequestResponse.pageMaxSize; i++)
								{
									if (contactRequestCache.obsCollContactCache.Count <= i)
										break;

									IIWContact baseContact = contactRequestCache.obsCollContactCache[i];
									contactRequestResponse.observableCollectionContactDirectory.Add(baseContact);
								}
								contactRequestResponse.pageSize = contactRequestResponse.observableCollectionContactDirectory.Count;
							}

							// The response is marked finished before the release is sent. If the
							// connection check in GetContactListRelease fails, it then sets the
							// error fields on this same response, which is already finished.
							contactRequestResponse.isFinished = true;

							if (contactRequestResponse.scrollId != null)
							{
								// Release the contact list.
								GetContactListRelease(contactRequestResponse);
							}
						}
						else
							log.Error("No observableCollectionContactDirectory found");

						// Removes the list request's own entry; the release request was registered
						// under its own ReferenceId.
						if (contactAsyncResponse != null)
							requestResponseTable.Remove(referenceId);
						// Show report in the log
						log.Debug("contacts : " + resultEventContactList.ToString());
					}
				}
				catch (Exception ex)
				{
					log.ErrorFormat("HandleContactListGet error while handling request result {0}", ex);
				}
			}
		}
		#endregion

		#region IndexProperties
		/// <summary>
		/// Handles the reply listing index properties. The pending entry is removed under the lock,
		/// and the result is published on a new thread, which assigns Indexes and sets IsFinished
		/// after this callback may already have returned.
		/// </summary>
		public void HandleIndexProperties(IAsyncResult asyncResult)
		{
			lock (lockHandleIndexProperties)
			{
				log.Info("HandleIndexProperties");

				// get protocol
				ucsProtocol = contactHandling.GetProtocol();
				// Receive result
				IMessage response = ucsProtocol.EndRequest(asyncResult);

				AbstractMessage responseMessage = null;

				try
				{
					responseMessage = response as AbstractMessage;
					EventError eventError = responseMessage as EventError;
					if (eventError != null)
					{
						HandleError(eventError);
						eventError = null;
						responseMessage = null;
					}

					EventGetIndexProperties resultEventGetIndexProperties = response as EventGetIndexProperties;
					if (resultEventGetIndexProperties != null)
					{
						ContactAsyncResponse contactAsyncResponse = null;
						IIndexPropertiesResponse indexPropertiesResponse = null;
						// Get ReferenceID
						Int32? referenceId = resultEventGetIndexProperties.ReferenceId;
						log.InfoFormat("HandleIndexProperties event ReferenceID={0}", referenceId);
						if (requestResponseTable.Contains(referenceId))
						{
							contactAsyncResponse = (ContactAsyncResponse)requestResponseTable[referenceId];
							if (contactAsyncResponse != null)
							{
								if (logRequest.IsDebugEnabled)
								{
									if (contactAsyncResponse.requestStartTime.HasValue)
									{
										TimeSpan duration = DateTime.Now - contactAsyncResponse.requestStartTime.Value;
										LogRequestDuration("RequestGetIndexProperties", referenceId, duration);
									}
								}

								indexPropertiesResponse = (IIndexPropertiesResponse)contactAsyncResponse.asyncResponse;
							}
						}

						// The entry is removed before publishing, so a repeated reply with the
						// same ReferenceId would find nothing to complete.
						if (contactAsyncResponse != null)
							requestResponseTable.Remove(referenceId);

						if (indexPropertiesResponse != null)
						{
							// The delegate captures the local response and event. An exception
							// thrown inside it is outside the surrounding try, because it runs on
							// its own thread.
							Action actionHandleIndexProperties = delegate {
								indexPropertiesResponse.Indexes = resultEventGetIndexProperties.Indexes;
								indexPropertiesResponse.IsFinished = true;
							};
							Thread threadHandleIndexProperties = new Thread(new ThreadStart(actionHandleIndexProperties));
							threadHandleIndexProperties.Start();
						}
					}
				}
				catch (Exception ex)
				{
					log.ErrorFormat("HandleIndexProperties error while handling request result {0}", ex);
				}
			}
		}
		#endregion

		#region Update Interaction
		/// <summary>
		/// Handles the reply to an interaction update. After the entry is removed, the only result
		/// is IsFinished, which is set on a separate thread.
		/// </summary>
		public void HandleUpdateInteraction(IAsyncResult asyncResult)
		{
			lock (lockUpdateInteraction)
			{
				log.Info("HandleUpdateInteraction");

				// get protocol
				ucsProtocol = contactHandling.GetProtocol();
				// Receive result
				IMessage response = ucsProtocol.EndRequest(asyncResult);

				AbstractMessage responseMessage = null;

				try
				{
					responseMessage = response as AbstractMessage;
					EventError eventError = responseMessage as EventError;
					if (eventError != null)
					{
						HandleError(eventError);
						eventError = null;
						responseMessage = null;
					}

					EventUpdateInteraction resultEventUpdateInteraction = response as EventUpdateInteraction;

					if (resultEventUpdateInteraction != null)
					{
						ContactAsyncResponse requestPendingResponse = null;
						IUpdateInteractionResponse updateInteractionResponse = null;
						// Get ReferenceID
						Int32? referenceId = resultEventUpdateInteraction.ReferenceId;
						log.InfoFormat("HandleUpdateInteraction event ReferenceID={0}", referenceId);
						if (requestResponseTable.Contains(referenceId))
						{
							requestPendingResponse = (ContactAsyncResponse)requestResponseTable[referenceId];
							if (requestPendingResponse != null)
							{
								if (logRequest.IsDebugEnabled)
								{
									if (requestPendingResponse.requestStartTime.HasValue)
									{
										TimeSpan duration = DateTime.Now - requestPendingResponse.requestStartTime.Value;
										LogRequestDuration("RequestUpdateInteraction", referenceId, duration);
									}
								}

								updateInteractionResponse = (IUpdateInteractionResponse)requestPendingResponse.asyncResponse;
							}
						}

						if (requestPendingResponse != null)
							requestResponseTable.Remove(referenceId);

						if (updateInteractionResponse != null)
						{
							Action actionUpdateInteraction = delegate {
								updateInteractionResponse.IsFinished = true;
							};
							Thread threadUpdateInteraction = new Thread(new ThreadStart(actionUpdateInteraction));
							threadUpdateInteraction.Start();
						}
					}
				}
				catch (Exception ex)
				{
					log.ErrorFormat("HandleUpdateInteraction error while handling request result {0}", ex);
				}
			}
		}
		#endregion

		#region Interaction List Get
		/// <summary>
		/// Handles an interaction list page. It builds IIWInteraction summaries from
		/// InteractionData and places them in the caller's grid cache by ContactIndex. In grid mode
		/// it pages from that cache; in tree mode it rebuilds the tree from the whole grid cache
		/// and pages its first-level items. It marks the response finished and asks for the list to
		/// be released when a scroll id came back.
		/// </summary>
		public void HandleInteractionListGet(IAsyncResult asyncResult)
		{
			lock (lockHandleInteractionListGet)
			{
				log.Info("HandleInteractionListGet");

				// get protocol
				ucsProtocol = contactHandling.GetProtocol();
				// Receive result
				IMessage response = ucsProtocol.EndRequest(asyncResult);

				AbstractMessage responseMessage = null;

				try
				{
					responseMessage = response as AbstractMessage;
					EventError eventError = responseMessage as EventError;
					if (eventError != null)
					{
						HandleError(eventError);
						eventError = null;
						responseMessage = null;
					}

					EventInteractionListGet resultEventInteractionListGet = response as EventInteractionListGet;

					if (resultEventInteractionListGet != null)
					{
						// Get ReferenceID
						Int32? referenceId = resultEventInteractionListGet.ReferenceId;
						log.InfoFormat("HandleInteractionListGet event ReferenceID={0}", referenceId);

						ContactAsyncResponse contactAsyncResponse = null;
						IInteractionRequestResponse interactionRequestResponse = null;
						if (requestResponseTable.Contains(referenceId))
						{
							contactAsyncResponse = (ContactAsyncResponse)requestResponseTable[referenceId];
							if (contactAsyncResponse != null)
							{
								if (logRequest.IsDebugEnabled)
								{
									if (contactAsyncResponse.requestStartTime.HasValue)
									{
										TimeSpan duration = DateTime.Now - contactAsyncResponse.requestStartTime.Value;
										LogRequestDuration("RequestInteractionListGet", referenceId, duration);
									}
								}

								interactionRequestResponse = (InteractionRequestResponse)contactAsyncResponse.asyncResponse;
							}
						}

						if (interactionRequestResponse != null)
						{
							InteractionRequestCache interactionRequestCache = null;

							// The grid cache is not cleared here, so interactions from earlier
							// replies for the same caller stay in it, except where a new item
							// lands on the same index.
							if (interactionCacheTable.Contains(interactionRequestResponse.callerId))
								interactionRequestCache = (InteractionRequestCache)interactionCacheTable[interactionRequestResponse.callerId];

							if (interactionRequestCache == null)
							{
								interactionRequestCache = new InteractionRequestCache();
								interactionCacheTable.Add(interactionRequestResponse.callerId, interactionRequestCache);
							}

							interactionRequestCache.requestStartTime = DateTime.Now;

							if (interactionRequestCache.obsCollGridInteractionCache == null)
							{
								interactionRequestCache.obsCollGridInteractionCache = new ObservableCollection<IIWInteraction>();
							}

							// The tree cache is created only when the response asks for tree mode;
							// the grid cache is needed in both modes because the tree is built
							// from it.
							if(interactionRequestResponse.historyDisplayMode == ModeListView.TreeView && interactionRequestCache.TreeInteractionCache == null)
							{
								interactionRequestCache.TreeInteractionCache = new SortableObservableCollection<IInteractionItemViewModel>();
							}

							interactionRequestResponse.scrollId = resultEventInteractionListGet.ScrollId;

							if (resultEventInteractionListGet.PageSize != null)
							{
								interactionRequestResponse.pageSize = (int)resultEventInteractionListGet.PageSize;
							}

							// Cleared even in tree mode, where it stays empty and the page goes to
							// InteractionTree instead.
							interactionRequestResponse.observableCollectionInteractionDirectory.Clear();
							if (resultEventInteractionListGet.InteractionData != null)
							{
								foreach (InteractionData interaction in resultEventInteractionListGet.InteractionData)
								{
									IIWInteraction iwInteraction = container.Resolve<IIWInteraction>();

									iwInteraction.Id = interaction.Id;

									if (interaction.ContactIndex != null)
									{
										iwInteraction.contactIndex = (int)interaction.ContactIndex;
									}

									// Main is chosen only when the pending entry says Main; any
									// other source, or a missing entry, marks the interaction as
									// Archive.
									if (contactAsyncResponse != null && contactAsyncResponse.dataSourceType.Equals(Torravan.Platform.Contacts.Protocols.ContactServer.DataSourceType.Main))
									{
										iwInteraction.dataSourceType = Torravan.Platform.Contacts.Protocols.ContactServer.DataSourceType.Main;
									}
									else
									{
										iwInteraction.dataSourceType = Torravan.Platform.Contacts.Protocols.ContactServer.DataSourceType.Archive;
									}

									iwInteraction.isSummary = true;

									foreach (Torravan.Platform.Contacts.Protocols.ContactServer.Attribute attribute in interaction.Attributes)
									{
										String attributeValue = ((StringInteger)attribute.AttributeValue).StringValue;

										// DateTime.TryParse uses the current culture. On a failed
										// parse it sets the out value to DateTime.MinValue,
										// overwriting the DateTime.Now start value, so the text
										// becomes the minimum date.
										if (attribute.AttributeName.Equals("StartDate"))
										{
											DateTime dateTimeValue = DateTime.Now;
											DateTime.TryParse(attributeValue, out dateTimeValue);
											attributeValue = dateTimeValue.ToString();
										}

										if (attribute.AttributeName.Equals("EndDate"))
										{
											DateTime dateTimeValue = DateTime.Now;
											DateTime.TryParse(attributeValue, out dateTimeValue);
											attributeValue = dateTimeValue.ToString();
										}

										// This test reads the original StringValue, not the
										// reformatted text. An empty value is therefore replaced
										// by the integer value's text, or by null, even for a date
										// attribute that was just reformatted above.
										if (String.IsNullOrEmpty(((StringInteger)attribute.AttributeValue).StringValue))
										{
											if (((StringInteger)attribute.AttributeValue).IntegerValue.HasValue)
											{
												attributeValue = ((StringInteger)attribute.AttributeValue).IntegerValue.ToString();
											}
											else
											{
												attributeValue = null;
											}
										}

										iwInteraction.AddDataInteraction(attribute.AttributeName, attributeValue);
									}

									if (interaction.ContactIndex != null)
									{
										// The same sparse placement as the contact caches: pad
										// with nulls up to ContactIndex, remove any item already
										// there, then insert. For example, a count of 2 and index
										// 4 adds two nulls and inserts at position 4.
										while (iwInteraction.contactIndex > interactionRequestCache.obsCollGridInteractionCache.Count)
										{
											interactionRequestCache.obsCollGridInteractionCache.Add(null);
										}

										if (iwInteraction.contactIndex < interactionRequestCache.obsCollGridInteractionCache.Count)
										{
											interactionRequestCache.obsCollGridInteractionCache.RemoveAt(iwInteraction.contactIndex);
										}

										interactionRequestCache.obsCollGridInteractionCache.Insert(iwInteraction.contactIndex, iwInteraction);
									}
									else
									{
										interactionRequestCache.obsCollGridInteractionCache.Add(iwInteraction);
									}
								}

								// Copies the page of grid items starting at (pageNumber - 1) *
								// pageMaxSize, stopping at the end of the cache; pageSize then
								// becomes the number of items actually copied.
								if (interactionRequestResponse.historyDisplayMode == ModeListView.GridView)
								{
									for (int i = (interactionRequestResponse.pageNumber - 1) * interactionRequestResponse.pageMaxSize; i < interactionRequestResponse.pageNumber * interactionRequestResponse.pageMaxSize; i++)
									{
										if (interactionRequestCache.obsCollGridInteractionCache.Count <= i)
											break;

										IIWInteraction baseInteraction = interactionRequestCache.obsCollGridInteractionCache[i];
										interactionRequestResponse.observableCollectionInteractionDirectory.Add(baseInteraction);
									}
									interactionRequestResponse.pageSize = interactionRequestResponse.observableCollectionInteractionDirectory.Count;
									if (resultEventInteractionListGet.HasNext != null)
									{
										// The conditional covers the whole || expression: true
										// when the server reports more, or when the returned
										// PageSize reaches past the current page. For example,
										// PageSize 60 with pageMaxSize 25 on page 2 gives 60 > 50,
										// so true.
										interactionRequestResponse.hasNext = (bool)resultEventInteractionListGet.HasNext ||
												((int)resultEventInteractionListGet.PageSize > interactionRequestResponse.pageMaxSize * interactionRequestResponse.pageNumber) ? true : false;
									}
								}
								// The tree is built from every cached grid interaction, not just
								// this page. AddParentsToTree collects into list through the ref
								// argument, and AddChildrenInteractionsToTree then attaches that
								// list; the tree cache is not cleared here, so its content depends
								// on those two methods.
								if (interactionRequestResponse.historyDisplayMode == ModeListView.TreeView)
								{
									SortableObservableCollection<IInteractionItemViewModel> list = new SortableObservableCollection<IInteractionItemViewModel>();
									foreach (IIWInteraction inter in interactionRequestCache.obsCollGridInteractionCache)
									{
										contactHandling.AddParentsToTree(interactionRequestCache.TreeInteractionCache, inter, interactionRequestCache.obsCollGridInteractionCache, ref list);
									}

									contactHandling.AddChildrenInteractionsToTree(interactionRequestCache.TreeInteractionCache, list);

									interactionRequestResponse.InteractionTree = new SortableObservableCollection<IInteractionItemViewModel>();
									// Pages the first-level tree items the same way the grid mode
									// pages interactions; the children come along inside each
									// item.
									for (int i = (interactionRequestResponse.pageNumber - 1) * interactionRequestResponse.pageMaxSize; i < interactionRequestResponse.pageNumber * interactionRequestResponse.pageMaxSize; i++)
									{
										if (interactionRequestCache.TreeInteractionCache.Count <= i)
											break;

										IInteractionItemViewModel rootItem = interactionRequestCache.TreeInteractionCache[i];
										interactionRequestResponse.InteractionTree.Add(rootItem);
									}
									interactionRequestResponse.pageSize = interactionRequestResponse.InteractionTree.Count;
									if (resultEventInteractionListGet.HasNext != null)
									{
										interactionRequestResponse.hasNext = (bool)resultEventInteractionListGet.HasNext ||
												(interactionRequestCache.TreeInteractionCache.Count > interactionRequestResponse.pageMaxSize * interactionRequestResponse.pageNumber) ? true : false;
									}

								}
								// A missing HasNext counts as no next page.
								interactionRequestCache.hasNext = resultEventInteractionListGet.HasNext != null && (bool)resultEventInteractionListGet.HasNext;
							}

							// The response is marked finished before the release call, so the
							// caller can use the page while the server list is still being freed.
							interactionRequestResponse.isFinished = true;

							if (interactionRequestResponse.scrollId != null)
							{
								// Release the interaction list.
								contactHandling.GetInteractionListRelease(interactionRequestResponse);
							}
						}
						else
							log.Error("No observableCollectionInteractionDirectory found");

						// The entry is removed whenever one was found, even if its response object
						// was missing.
						if (contactAsyncResponse != null)
							requestResponseTable.Remove(referenceId);

						// Show report in the log
						log.Debug("interactions : " + resultEventInteractionListGet.ToString());
					}
				}
				catch (Exception ex)
				{
					log.ErrorFormat("HandleInteractionListGet error while handling request result {0}", ex);
				}
			}
		}
		#endregion

		#region Interactions For Contacts
		/// <summary>
		/// Handles the interactions of one contact. It places them in the caller's grid cache by
		/// InteractionIndex and pages them in grid or tree mode. Here hasNext comes only from how
		/// many items are cached compared with the current page, since this reply has no scroll id
		/// to release.
		/// </summary>
		public void HandleInteractionsForContact(IAsyncResult asyncResult)
		{
			lock (lockHandleInteractionsForContact)
			{
				log.Info("HandleInteractionsForContact");

				// get protocol
				ucsProtocol = contactHandling.GetProtocol();
				// Receive result
				IMessage response = ucsProtocol.EndRequest(asyncResult);

				AbstractMessage responseMessage = null;

				try
				{
					responseMessage = response as AbstractMessage;
					EventError eventError = responseMessage as EventError;
					if (eventError != null)
					{
						HandleError(eventError);
						eventError = null;
						responseMessage = null;
					}

					EventGetInteractionsForContact resultEventGetInteractionsForContact = response as EventGetInteractionsForContact;

					if (resultEventGetInteractionsForContact != null)
					{
						// Get ReferenceID
						Int32? referenceId = resultEventGetInteractionsForContact.ReferenceId;
						log.InfoFormat("HandleInteractionsForContact event ReferenceID={0}", referenceId);

						ContactAsyncResponse contactAsyncResponse = null;
						IInteractionRequestResponse interactionRequestResponse = null;
						if (requestResponseTable.Contains(referenceId))
						{
							contactAsyncResponse = (ContactAsyncResponse)requestResponseTable[referenceId];
							if (contactAsyncResponse != null)
							{
								if (logRequest.IsDebugEnabled)
								{
									if (contactAsyncResponse.requestStartTime.HasValue)
									{
										TimeSpan duration = DateTime.Now - contactAsyncResponse.requestStartTime.Value;
										LogRequestDuration("RequestGetInteractionsForContact", referenceId, duration);
									}
								}

								interactionRequestResponse = (InteractionRequestResponse)contactAsyncResponse.asyncResponse;
							}
						}

						if (interactionRequestResponse != null)
						{
							InteractionRequestCache interactionRequestCache = null;

							if (interactionCacheTable.Contains(interactionRequestResponse.callerId))
								interactionRequestCache = (InteractionRequestCache)interactionCacheTable[interactionRequestResponse.callerId];

							if (interactionRequestCache == null)
							{
								interactionRequestCache = new InteractionRequestCache();
								interactionCacheTable.Add(interactionRequestResponse.callerId, interactionRequestCache);
							}

							interactionRequestCache.requestStartTime = DateTime.Now;

							if (interactionRequestCache.obsCollGridInteractionCache == null)
							{
								interactionRequestCache.obsCollGridInteractionCache = new ObservableCollection<IIWInteraction>();
							}

							if(interactionRequestResponse.historyDisplayMode == ModeListView.TreeView && interactionRequestCache.TreeInteractionCache == null)
							{
								interactionRequestCache.TreeInteractionCache = new SortableObservableCollection<IInteractionItemViewModel>();
							}

							// A reply without ContactInteractions leaves the page collections as
							// they were; only the hasNext flags and the finished flag are updated
							// below.
							if (resultEventGetInteractionsForContact.ContactInteractions != null)
							{
								foreach (ContactInteraction interaction in resultEventGetInteractionsForContact.ContactInteractions)
								{
									IIWInteraction iwInteraction = container.Resolve<IIWInteraction>();

									if (contactAsyncResponse != null && contactAsyncResponse.dataSourceType.Equals(Torravan.Platform.Contacts.Protocols.ContactServer.DataSourceType.Main))
									{
										iwInteraction.dataSourceType = Torravan.Platform.Contacts.Protocols.ContactServer.DataSourceType.Main;
									}
									else
									{
										iwInteraction.dataSourceType = Torravan.Platform.Contacts.Protocols.ContactServer.DataSourceType.Archive;
									}

									iwInteraction.Id = interaction.InteractionId;

									if (interaction.InteractionIndex != null)
									{
										iwInteraction.contactIndex = (int)interaction.InteractionIndex;
									}

									iwInteraction.isSummary = true;

									foreach (Torravan.Platform.Contacts.Protocols.ContactServer.Attribute attribute in interaction.InteractionAttributes)
									{
										String attributeValue = ((StringInteger)attribute.AttributeValue).StringValue;

										if (attribute.AttributeName.Equals("StartDate"))
										{
											DateTime dateTimeValue = DateTime.Now;
											DateTime.TryParse(attributeValue, out dateTimeValue);
											attributeValue = dateTimeValue.ToString();
										}

										if (attribute.AttributeName.Equals("EndDate"))
										{
											DateTime dateTimeValue = DateTime.Now;
											DateTime.TryParse(attributeValue, out dateTimeValue);
											attributeValue = dateTimeValue.ToString();
										}

										if (String.IsNullOrEmpty(((StringInteger)attribute.AttributeValue).StringValue))
										{
											if (((StringInteger)attribute.AttributeValue).IntegerValue.HasValue)
											{
												attributeValue = ((StringInteger)attribute.AttributeValue).IntegerValue.ToString();
											}
											else
											{
												attributeValue = null;
											}
										}

										iwInteraction.AddDataInteraction(attribute.AttributeName, attributeValue);
									}

									if (interaction.InteractionIndex != null)
									{
										while (iwInteraction.contactIndex > interactionRequestCache.obsCollGridInteractionCache.Count)
										{
											interactionRequestCache.obsCollGridInteractionCache.Add(null);
										}

										if (iwInteraction.contactIndex < interactionRequestCache.obsCollGridInteractionCache.Count)
										{
											interactionRequestCache.obsCollGridInteractionCache.RemoveAt(iwInteraction.contactIndex);
										}

										interactionRequestCache.obsCollGridInteractionCache.Insert(iwInteraction.contactIndex, iwInteraction);
									}
									else
									{
										interactionRequestCache.obsCollGridInteractionCache.Add(iwInteraction);
									}
								}

								// The page is rebuilt only when the cache holds items beyond the
								// page start. Otherwise the directory and pageSize keep their
								// previous values. For example, pageMaxSize 20 on page 3 with 40
								// cached items gives 40 > 40, which is false, so nothing changes.
								if (interactionRequestResponse.historyDisplayMode == ModeListView.GridView && interactionRequestCache.obsCollGridInteractionCache.Count > (interactionRequestResponse.pageNumber - 1) * interactionRequestResponse.pageMaxSize)
								{
									interactionRequestResponse.observableCollectionInteractionDirectory.Clear();
									for (int i = (interactionRequestResponse.pageNumber - 1) * interactionRequestResponse.pageMaxSize; i < interactionRequestResponse.pageNumber * interactionRequestResponse.pageMaxSize; i++)
									{
										if (interactionRequestCache.obsCollGridInteractionCache.Count <= i)
											break;

										IIWInteraction baseInteraction = interactionRequestCache.obsCollGridInteractionCache[i];
										interactionRequestResponse.observableCollectionInteractionDirectory.Add(baseInteraction);
									}
									interactionRequestResponse.pageSize = interactionRequestResponse.observableCollectionInteractionDirectory.Count;
								}
								if (interactionRequestResponse.historyDisplayMode == ModeListView.TreeView)
								{
									SortableObservableCollection<IInteractionItemViewModel> list = new SortableObservableCollection<IInteractionItemViewModel>();
									foreach (IIWInteraction inter in interactionRequestCache.obsCollGridInteractionCache)
									{
										contactHandling.AddParentsToTree(interactionRequestCache.TreeInteractionCache, inter, interactionRequestCache.obsCollGridInteractionCache, ref list);
									}
									contactHandling.AddChildrenInteractionsToTree(interactionRequestCache.TreeInteractionCache, list);
									// The tree page is replaced only when the tree holds items
									// beyond the page start, with the same rule as the grid page
									// above.
									if (interactionRequestCache.TreeInteractionCache.Count > (interactionRequestResponse.pageNumber - 1) * interactionRequestResponse.pageMaxSize)
									{
										interactionRequestResponse.InteractionTree = new SortableObservableCollection<IInteractionItemViewModel>();
										for (int i = (interactionRequestResponse.pageNumber - 1) * interactionRequestResponse.pageMaxSize; i < interactionRequestResponse.pageNumber * interactionRequestResponse.pageMaxSize; i++)
										{
											if (interactionRequestCache.TreeInteractionCache.Count <= i)
												break;

											IInteractionItemViewModel rootItem = interactionRequestCache.TreeInteractionCache[i];
											interactionRequestResponse.InteractionTree.Add(rootItem);
										}
										interactionRequestResponse.pageSize = interactionRequestResponse.InteractionTree.Count;
									}
								}
							}
							// Computed outside the ContactInteractions check, from the cached
							// counts alone. For example, 45 cached items with pageMaxSize 20 on
							// page 2 gives 45 > 40, so true.
							if (interactionRequestResponse.historyDisplayMode == ModeListView.GridView)
							{
								interactionRequestResponse.hasNext = (interactionRequestCache.obsCollGridInteractionCache.Count > interactionRequestResponse.pageMaxSize * interactionRequestResponse.pageNumber) ? true : false;
							}
							if (interactionRequestResponse.historyDisplayMode == ModeListView.TreeView)
							{
								interactionRequestResponse.hasNext = (interactionRequestCache.TreeInteractionCache.Count > interactionRequestResponse.pageMaxSize * interactionRequestResponse.pageNumber) ? true : false;
							}
							// The cache flag is set to false whatever the reply contains.
							interactionRequestCache.hasNext = false;

							interactionRequestResponse.isFinished = true;
						}
						else
							log.Error("No observableCollectionInteractionDirectory found");
						if (contactAsyncResponse != null)
							requestResponseTable.Remove(referenceId);

						// Show report in the log
						log.Debug("interactions : " + resultEventGetInteractionsForContact.ToString());
					}
				}
				catch (Exception ex)
				{
					log.ErrorFormat("HandleInteractionsForContact error while handling request result {0}", ex);
				}
			}
		}
		#endregion

		#region QuickSearch Interaction
		// HandleQuickSearchInteraction
		public void HandleQuickSearchInteraction(IAsyncResult asyncResult)
		{
			// Handles a quick search over the interaction index. Each returned document becomes an
			// interaction summary appended to the caller's grid cache. Date fields are converted
			// from the server's UTC text to local time, and the AllAttributes field is expanded
			// into separate data entries. The requested page is then cut in grid or tree mode,
			// with totals from FoundDocuments.
			lock (lockHandleQuickSearchInteraction)
			{
				log.Info("HandleQuickSearchInteraction");

				// get protocol
				ucsProtocol = contactHandling.GetProtocol();
				// Receive result
				IMessage response = ucsProtocol.EndRequest(asyncResult);

				AbstractMessage responseMessage = null;

				try
				{
					responseMessage = response as AbstractMessage;
					EventError eventError = responseMessage as EventError;

					if (eventError != null)
					{
						HandleError(eventError);
						eventError = null;
						responseMessage = null;
					}

					EventSearch resultEventSearch = response as EventSearch;

					if (resultEventSearch != null)
					{
						// Get ReferenceID
						Int32? referenceId = resultEventSearch.ReferenceId;
						log.InfoFormat("HandleQuickSearchInteraction event ReferenceID={0}", referenceId);

						ContactAsyncResponse contactAsyncResponse = null;
						IInteractionRequestResponse interactionRequestResponse = null;
						if (requestResponseTable.Contains(referenceId))
						{
							contactAsyncResponse = (ContactAsyncResponse)requestResponseTable[referenceId];
							if (contactAsyncResponse != null)
							{
								if (logRequest.IsDebugEnabled)
								{
									if (contactAsyncResponse.requestStartTime.HasValue)
									{
										TimeSpan duration = DateTime.Now - contactAsyncResponse.requestStartTime.Value;
										LogRequestDuration("RequestSearch", referenceId, duration);
									}
								}

								interactionRequestResponse = (InteractionRequestResponse)contactAsyncResponse.asyncResponse;
							}
						}

						if (interactionRequestResponse != null)
						{
							InteractionRequestCache interactionRequestCache = null;

							if (interactionCacheTable.Contains(interactionRequestResponse.callerId))
								interactionRequestCache = (InteractionRequestCache)interactionCacheTable[interactionRequestResponse.callerId];

							if (interactionRequestCache == null)
							{
								interactionRequestCache = new InteractionRequestCache();
								interactionCacheTable.Add(interactionRequestResponse.callerId, interactionRequestCache);
							}

							interactionRequestCache.requestStartTime = DateTime.Now;

							if (interactionRequestCache.obsCollGridInteractionCache == null)
							{
								interactionRequestCache.obsCollGridInteractionCache = new ObservableCollection<IIWInteraction>();
							}

							if (interactionRequestResponse.historyDisplayMode == ModeListView.TreeView && interactionRequestCache.TreeInteractionCache == null)
							{
								interactionRequestCache.TreeInteractionCache = new SortableObservableCollection<IInteractionItemViewModel>();
							}

							if (resultEventSearch.ReturnedDocuments != null)
							{
								interactionRequestResponse.pageSize = (int)resultEventSearch.ReturnedDocuments;
							}

							if (resultEventSearch.FoundDocuments != null)
							{
								interactionRequestResponse.quickSearchTotalCount = (int)resultEventSearch.FoundDocuments;
								interactionRequestCache.totalCount = interactionRequestResponse.quickSearchTotalCount;
							}

							interactionRequestResponse.observableCollectionInteractionDirectory.Clear();

							// Same cut-short check as the contact quick search. For example, 300
							// found and 100 returned with pageMaxSize 25 on page 5 gives 100 < 300
							// and 100 < 125, so the LuceneOverMax text is set and hasNext is
							// cleared.
							if (interactionRequestResponse.pageSize < interactionRequestResponse.quickSearchTotalCount && interactionRequestResponse.pageSize < interactionRequestResponse.pageMaxSize * interactionRequestResponse.pageNumber)
							{
								interactionRequestResponse.ErrorMessage = LanguageDictionary.Current.TranslateFormat("Contacts.ContactHandling.LuceneOverMax", "String", new object[] { resultEventSearch.ReturnedDocuments, interactionRequestResponse.quickSearchTotalCount });
								interactionRequestResponse.hasNext = false;
							}

							// Copies whatever hasNext the response holds at this point: false
							// after the cut-short case, otherwise the value the response already
							// carried.
							interactionRequestCache.hasNext = interactionRequestResponse.hasNext;

							if (interactionRequestResponse.pageSize > 0)
							{
								// The date pattern depends on the server version stored in the
								// pending entry. The default pattern has a literal Z and
								// milliseconds, while a known version below UCS_VERSION_8_0_2 uses
								// the dotted pattern. With no entry or no version, the default
								// pattern is used.
								String format = "yyyy-MM-dd'T'HH:mm:ss.fff'Z'";
								if(contactAsyncResponse != null && contactAsyncResponse.UCSVersion != null && contactAsyncResponse.UCSVersion < UCSVersion.UCS_VERSION_8_0_2 )
								{
									format = "yyyy.MM.dd.HH.mm.ss";
								}

								foreach (DocumentData extractData in resultEventSearch.Documents)
								{
									IIWInteraction iwInteraction = container.Resolve<IIWInteraction>();
									iwInteraction.isSummary = true;

									if (contactAsyncResponse != null && contactAsyncResponse.dataSourceType.Equals(Torravan.Platform.Contacts.Protocols.ContactServer.DataSourceType.Main))
									{
										iwInteraction.dataSourceType = Torravan.Platform.Contacts.Protocols.ContactServer.DataSourceType.Main;
									}
									else
									{
										iwInteraction.dataSourceType = Torravan.Platform.Contacts.Protocols.ContactServer.DataSourceType.Archive;
									}

									// parse the Fields to create a dictionary <attribute name, value>
									for (int index = 0; index < extractData.Fields.Count; ++index)
									{
										// Starts empty, so a field whose value is not a string is
										// still added below, with an empty value.
										String stringAttributeInfo = "";
										string val = extractData.Fields.AllValues[index] as string;
										if (val != null)
										{
											// The AllAttributes text is split by
											// StringToKeyValueCollection, and each key with a
											// string value becomes its own data entry. The field
											// is not removed afterwards, so it also falls through
											// to the generic branch below and is added once more
											// under its own name.
											if (extractData.Fields.AllKeys[index].Equals("AllAttributes"))
											{
												//[HistLastActionName=[A_REJECTED|S_REJECTED]|HistLastActionTime=1415191094|HistActionHowMany=5|HistActionHowManySum=55]
												try
												{
													var allAttributes = StringToKeyValueCollection(val);

													for (int indexAllAttribute = 0; indexAllAttribute < allAttributes.AllKeys.Length; ++indexAllAttribute)
													{
														string key = allAttributes.AllKeys[indexAllAttribute];
														string strValue = allAttributes.AllValues[indexAllAttribute] as string;
														if(strValue != null)
														{
															iwInteraction.AddDataInteraction(key, strValue);
														}
														
													}
												}
												catch (Exception ex)
												{
													log.Error(ex.Message);
												}
											}

											if (extractData.Fields.AllKeys[index].Equals("StartDate"))
											{
												try
												{
													// The quoted Z is matched as literal text, so the
													// parsed value has an unspecified Kind, which
													// ToLocalTime treats as UTC. A value that does not
													// match the pattern is logged and stored as an empty
													// string.
													DateTime startDateUTC = DateTime.ParseExact(val, format, CultureInfo.InvariantCulture);
													val = startDateUTC.ToLocalTime().ToString();
												}
												catch (Exception ex)
												{
													log.Error("HandleQuickSearchInteraction cannot parse date", ex);
													val = "";
												}
											}
											else
											if (extractData.Fields.AllKeys[index].Equals("EndDate"))
											{
												try
												{
													DateTime endDateUTC = DateTime.ParseExact(val, format, CultureInfo.InvariantCulture);
													val = endDateUTC.ToLocalTime().ToString();
												}
												catch (Exception ex)
												{
													log.Error("HandleQuickSearchInteraction cannot parse date", ex);
													val = "";
												}
											}
											else
											{
												try
												{
													// Any other field whose text exactly matches the
													// date pattern is also turned into local time, read
													// as UTC by AssumeUniversal; text that does not
													// match is kept unchanged.
													DateTime value;
													if (DateTime.TryParseExact(val, format, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out value))
													{
														val = value.ToLocalTime().ToString();
													}
												}
												catch (Exception ex)
												{
													log.Error("HandleQuickSearchInteraction cannot parse date for custom field", ex);

												}
											}
											stringAttributeInfo = val;
										}
										// Every field is added under its own name, including Id
										// and ContactIndex, which are also copied to the
										// properties below.
										iwInteraction.AddDataInteraction(extractData.Fields.AllKeys[index], stringAttributeInfo);

										if (string.Compare("Id", extractData.Fields.AllKeys[index], true) == 0)
										{
											iwInteraction.Id = stringAttributeInfo;
										}
										if (string.Compare("ContactIndex", extractData.Fields.AllKeys[index], true) == 0)
										{
											int contactIndex = 0;
											// int.TryParse leaves 0 when the text is not a number,
											// so such an interaction gets contactIndex 0.
											int.TryParse(stringAttributeInfo, out contactIndex);

											iwInteraction.contactIndex = contactIndex;
										}
									}

									// Appended rather than placed by index, and the cache is not
									// cleared in this handler, so documents from earlier replies
									// for the same caller stay ahead of these in the list.
									interactionRequestCache.obsCollGridInteractionCache.Add(iwInteraction);

								}
							}

							// The same paging as the contact quick search. The page falls back by
							// one when its start lies beyond the cache, and the end is clamped to
							// quickSearchTotalCount. The loop copies at most pageMaxSize items.
							if (interactionRequestResponse.historyDisplayMode == ModeListView.GridView && interactionRequestResponse.pageNumber > 0)
							{
								int interactionindex = (interactionRequestResponse.pageNumber - 1) * interactionRequestResponse.pageMaxSize;
								if (interactionindex >= interactionRequestCache.obsCollGridInteractionCache.Count && interactionRequestResponse.pageNumber > 1)
								{
									interactionRequestResponse.pageNumber -= 1;
									interactionindex = (interactionRequestResponse.pageNumber - 1) * interactionRequestResponse.pageMaxSize;
								}
								int interactionMaxIndex = interactionindex + interactionRequestResponse.pageMaxSize;
								if (interactionMaxIndex > interactionRequestResponse.quickSearchTotalCount)
								{
									interactionMaxIndex = interactionRequestResponse.quickSearchTotalCount;
								}
								interactionRequestResponse.observableCollectionInteractionDirectory.Clear();
								int interactionToRecord = 0;
								while (interactionindex <= interactionMaxIndex && interactionindex < interactionRequestCache.obsCollGridInteractionCache.Count)
								{
									if (interactionToRecord >= interactionRequestResponse.pageMaxSize)
									{
										break;
									}
									IIWInteraction baseInteraction = interactionRequestCache.obsCollGridInteractionCache[interactionindex];
									interactionRequestResponse.observableCollectionInteractionDirectory.Add(baseInteraction);
									interactionToRecord++;
									interactionindex++;
								}

								if (interactionRequestCache.totalCount > 0)
								{
									// Because of precedence, the ?: applies to the whole ||
									// expression. There is a next page when the cache flag is set,
									// or when the total reaches past interactionMaxIndex. With
									// no known total, the cache size is used instead.
									interactionRequestResponse.hasNext = interactionRequestCache.hasNext || interactionRequestCache.totalCount > interactionMaxIndex ? true : false;
								}
								else
								{
									// Without a known total, the cache size is compared with one
									// past the page end. For example, 51 cached items and an end
									// of 50 gives 51 > 51, which is false.
									interactionRequestResponse.hasNext = interactionRequestCache.hasNext || interactionRequestCache.obsCollGridInteractionCache.Count > (interactionMaxIndex + 1) ? true : false;
								}

								// Equals the number of items copied, because interactionindex
								// advanced once per copied item from the page start.
								interactionRequestResponse.pageSize = interactionindex - (interactionRequestResponse.pageNumber - 1) * interactionRequestResponse.pageMaxSize;
							}
							// The tree is rebuilt from the whole grid cache through the
							// IContactHandling helpers, and its first-level items are then paged
							// like the grid.
							if (interactionRequestResponse.historyDisplayMode == ModeListView.TreeView)
							{
								SortableObservableCollection<IInteractionItemViewModel> list = new SortableObservableCollection<IInteractionItemViewModel>();
								foreach (IIWInteraction inter in interactionRequestCache.obsCollGridInteractionCache)
								{
									contactHandling.AddParentsToTree(interactionRequestCache.TreeInteractionCache, inter, interactionRequestCache.obsCollGridInteractionCache, ref list);
								}
								contactHandling.AddChildrenInteractionsToTree(interactionRequestCache.TreeInteractionCache, list);

								if (interactionRequestResponse.pageNumber > 0)
								{
									int interactionindex = (interactionRequestResponse.pageNumber - 1) * interactionRequestResponse.pageMaxSize;
									if (interactionindex >= interactionRequestCache.TreeInteractionCache.Count && interactionRequestResponse.pageNumber > 1)
									{
										interactionRequestResponse.pageNumber -= 1;
										interactionindex = (interactionRequestResponse.pageNumber - 1) * interactionRequestResponse.pageMaxSize;
									}
									int interactionMaxIndex = interactionindex + interactionRequestResponse.pageMaxSize;
									if (interactionMaxIndex > interactionRequestResponse.quickSearchTotalCount)
									{
										interactionMaxIndex = interactionRequestResponse.quickSearchTotalCount;
									}
									interactionRequestResponse.InteractionTree = new SortableObservableCollection<IInteractionItemViewModel>();
									int interactionToRecord = 0;
									while (interactionindex <= interactionMaxIndex && interactionindex < interactionRequestCache.TreeInteractionCache.Count)
									{
										if (interactionToRecord >= interactionRequestResponse.pageMaxSize)
										{
											break;
										}
										IInteractionItemViewModel rootItem = interactionRequestCache.TreeInteractionCache[interactionindex];
										interactionRequestResponse.InteractionTree.Add(rootItem);
										interactionToRecord++;
										interactionindex++;
									}

									if (interactionRequestCache.totalCount > 0)
									{
										// Unlike the grid branch, this branch compares the known
										// total with one past the page end. For example, a total
										// of 51 with an end of 50 gives false here, while the grid
										// branch would give true.
										interactionRequestResponse.hasNext = interactionRequestCache.hasNext || interactionRequestCache.totalCount > (interactionMaxIndex + 1) ? true : false;
									}
									else
									{
										interactionRequestResponse.hasNext = interactionRequestCache.hasNext || interactionRequestCache.TreeInteractionCache.Count > (interactionMaxIndex + 1) ? true : false;
									}

									interactionRequestResponse.pageSize = interactionindex - (interactionRequestResponse.pageNumber - 1) * interactionRequestResponse.pageMaxSize;
								}
							}

							// Set after both modes have run, so the caller sees either the grid
							// page or the tree page already filled in.
							interactionRequestResponse.isFinished = true;
						}
						else
							log.Error("No observableCollectionInteractionDirectory found");

						if (interactionRequestResponse != null)
							requestResponseTable.Remove(referenceId);

						// Show report in the log
						log.Debug("interactions : " + resultEventSearch.ToString());
					}
				}
				catch (Exception ex)
				{
					log.ErrorFormat("HandleQuickSearchInteraction error while handling request result {0}", ex);
				}
			}
		}
		#endregion

		#region Interaction Content
		/// <summary>
		/// Handles the full content of one interaction. The pending entry is found and removed
		/// under the try. The content is then copied onto the response's interactionContent on a
		/// new thread, which sets isFinished last.
		/// </summary>
		public void HandleInteractionContent(IAsyncResult asyncResult)
		{
			lock (lockHandleInteractionContent)
			{
				log.Info("HandleInteractionContent");
				// get protocol
				ucsProtocol = contactHandling.GetProtocol();
				// Receive result
				IMessage response = ucsProtocol.EndRequest(asyncResult);

				AbstractMessage responseMessage = null;

				// Declared outside the try so the publishing step after it can still use them once
				// the try has finished or failed.
				EventGetInteractionContent resultEventGetInteractionContent = null;
				IInteractionContentHandlingResponse interactionContentHandlingResponse = null;
				// Archive is used unless the pending entry gives another source.
				DataSourceType dataSourceType = DataSourceType.Archive;
				
				try
				{
					responseMessage = response as AbstractMessage;
					EventError eventError = responseMessage as EventError;
					if (eventError != null)
					{
						HandleError(eventError);
						eventError = null;
						responseMessage = null;
					}

					resultEventGetInteractionContent = response as EventGetInteractionContent;
					if (resultEventGetInteractionContent != null)
					{
						// Get ReferenceID
						Int32? referenceId = resultEventGetInteractionContent.ReferenceId;
						log.InfoFormat("HandleInteractionContent event ReferenceID={0}", referenceId);

						ContactAsyncResponse contactAsyncResponse = null;

						if (requestResponseTable.Contains(referenceId))
						{
							contactAsyncResponse = (ContactAsyncResponse)requestResponseTable[referenceId];
							if (contactAsyncResponse != null)
							{
								// Taken from the pending entry, so the content reports the same
								// source the request was sent with.
								dataSourceType = contactAsyncResponse.dataSourceType;

								if (logRequest.IsDebugEnabled)
								{
									if (contactAsyncResponse.requestStartTime.HasValue)
									{
										TimeSpan duration = DateTime.Now - contactAsyncResponse.requestStartTime.Value;
										LogRequestDuration("RequestGetInteractionContent", referenceId, duration);
									}
								}

								// A cast to the interface: an entry holding an unrelated type
								// throws InvalidCastException into the catch, and a null response
								// is only logged.
								interactionContentHandlingResponse = (IInteractionContentHandlingResponse)contactAsyncResponse.asyncResponse;
								if (interactionContentHandlingResponse == null)
									log.Error("No IIWInteraction found");
							}
						}

						if (contactAsyncResponse != null)
							requestResponseTable.Remove(referenceId);

						// Show report in the log
						log.Debug("attributes : " + resultEventGetInteractionContent.ToString());

					}
				}
				catch (Exception ex)
				{
					log.Error("HandleInteractionContent error while handling request result", ex);
				}
				// Runs after the try and catch, so a response already found is still published
				// even if a later step, such as the debug log, threw.
				if (interactionContentHandlingResponse != null && resultEventGetInteractionContent != null)
				{
					Action actionHandleInteractionContent = delegate {
						try
						{
							// The five content parts are copied first and isFinished is set last,
							// so code reacting to the flag sees all of them. An exception here is
							// logged and leaves the flag unset.
							interactionContentHandlingResponse.interactionContent.Attachments = resultEventGetInteractionContent.Attachments;
							interactionContentHandlingResponse.interactionContent.DataSourceType = dataSourceType;
							interactionContentHandlingResponse.interactionContent.EntityAttributes = resultEventGetInteractionContent.EntityAttributes;
							interactionContentHandlingResponse.interactionContent.InteractionAttributes = resultEventGetInteractionContent.InteractionAttributes;
							interactionContentHandlingResponse.interactionContent.InteractionContent = resultEventGetInteractionContent.InteractionContent;

							interactionContentHandlingResponse.isFinished = true;
						}
						catch (Exception ex)
						{
							log.Error("HandleInteractionContent propagation,Exception", ex);
						}
					};
					Thread threadHandleInteractionContent = new Thread(new ThreadStart(actionHandleInteractionContent));
					threadHandleInteractionContent.Start();
				}

			} // lockHandleInteractionContent
		}
		#endregion

		#region ContactAttributes
		/// <summary>
		/// Handles the full attribute set of one contact. On a new thread it empties the contact,
		/// rebuilds each attribute's value list with values placed by their AttrIndex, and clears
		/// isSummary. It then sets isFinished and calls IsUpdated when at least one attribute was
		/// added.
		/// </summary>
		public void HandleContactAttributes(IAsyncResult asyncResult)
		{
			lock (lockHandleContactAttributes)
			{
				log.Info("HandleContactAttributes");

				// get protocol
				ucsProtocol = contactHandling.GetProtocol();
				// Receive result
				IMessage response = ucsProtocol.EndRequest(asyncResult);

				AbstractMessage responseMessage = null;

				try
				{
					responseMessage = response as AbstractMessage;
					EventError eventError = responseMessage as EventError;
					if (eventError != null)
					{
						HandleError(eventError);
						eventError = null;
						responseMessage = null;
					}

					EventGetAttributes resultEventGetAttributes = response as EventGetAttributes;
					if (resultEventGetAttributes != null)
					{
						// Get ReferenceID
						Int32? referenceId = resultEventGetAttributes.ReferenceId;
						log.InfoFormat("HandleContactAttributes event ReferenceID={0}", referenceId);

						ContactAsyncResponse contactAsyncResponse = null;
						IContactHandlingResponse iWContactHandlingResponse = null;
						if (requestResponseTable.Contains(referenceId))
						{
							contactAsyncResponse = (ContactAsyncResponse)requestResponseTable[referenceId];
							if (contactAsyncResponse != null)
							{
								if (logRequest.IsDebugEnabled)
								{
									if (contactAsyncResponse.requestStartTime.HasValue)
									{
										TimeSpan duration = DateTime.Now - contactAsyncResponse.requestStartTime.Value;
										LogRequestDuration("RequestGetAttributes", referenceId, duration);
									}
								}

								iWContactHandlingResponse = (IContactHandlingResponse)contactAsyncResponse.asyncResponse;
							}
						}

						if (iWContactHandlingResponse == null)
							log.Error("No IIWContact found");

						// The entry is removed before the contact is rebuilt, so the rebuild on
						// the other thread no longer depends on the table.
						if (contactAsyncResponse != null && requestResponseTable != null)
							requestResponseTable.Remove(referenceId);

						// Show the result in the log
						log.Debug("attributes : " + resultEventGetAttributes.ToString());

						if (iWContactHandlingResponse != null && resultEventGetAttributes != null)
						{
							Action actionHandleContactAttributes = delegate() {
								try
								{
									bool isAtLeastUpdated = false;

									// The contact is emptied before refilling, so a reply without
									// Attributes leaves it with no attributes but still marks it
									// finished.
									iWContactHandlingResponse.contact.ClearDataContact();

									if (resultEventGetAttributes.Attributes != null)
									{
										IContactAttributes contactAttributes = container.Resolve<IContactAttributes>();

										foreach (AttributesHeader attributesHeader in resultEventGetAttributes.Attributes)
										{
											// add the header for the attribut
											log.Debug("attribute Name : " + attributesHeader.AttrName);

											List<IContactAttributeInfo> listOfValues = new List<IContactAttributeInfo>();

											foreach (AttributesInfo attributesInfo in attributesHeader.AttributesInfoList)
											{
												// initialize its content
												log.Debug("AddDataContact attributesInfo : " + attributesInfo);

												IContactAttributeInfo contactAttributeInfo = container.Resolve<IContactAttributeInfo>();
												contactAttributeInfo.Value = attributesInfo.AttrValue;
												contactAttributeInfo.Id = attributesInfo.AttrId;
												contactAttributeInfo.Description = attributesInfo.Description;
												// The display name comes from IContactAttributes for
												// this attribute name and description pair.
												contactAttributeInfo.DisplayNameOfDescription = contactAttributes.GetDisplayNameOfDescription(attributesHeader.AttrName, attributesInfo.Description);
												// Index 0 marks the primary value. A null AttrIndex
												// makes .Value throw InvalidOperationException,
												// which the catch on this thread logs, and
												// isFinished then stays unset for this response.
												contactAttributeInfo.IsPrimary = attributesInfo.AttrIndex.Value == 0;

												if (contactAttributeInfo.IsPrimary)
												{
													// A primary value is inserted into an empty list or
													// written over slot 0. For example, indexes 2 and
													// then 0 first give placeholder, placeholder, v2,
													// and then v0, placeholder, v2.
													if (listOfValues.Count() == 0)
														listOfValues.Insert(0, contactAttributeInfo);
													else
														listOfValues[attributesInfo.AttrIndex.Value] = contactAttributeInfo;
													continue;
												}

												// The list is padded with newly resolved, empty
												// attribute infos up to the index, so indexes that
												// never arrive remain as placeholders. For example,
												// indexes 0 and 3 give v0, placeholder, placeholder,
												// v3.
												while (listOfValues.Count() <= attributesInfo.AttrIndex.Value)
												{
													listOfValues.Add(container.Resolve<IContactAttributeInfo>());
												}

												listOfValues[attributesInfo.AttrIndex.Value] = contactAttributeInfo;
											}

											// Sort uses the default comparer of the attribute info
											// objects, so the final order comes from that
											// comparison, including the placeholders.
											listOfValues.Sort();

											ObservableCollection<IContactAttributeInfo> observableCollectionContactDirectory = new ObservableCollection<IContactAttributeInfo>(listOfValues);
											iWContactHandlingResponse.contact.AddContactAttribute(attributesHeader.AttrName, observableCollectionContactDirectory);
											isAtLeastUpdated = true;
										}
									}

									// isFinished is set before IsUpdated, so the update
									// notification follows the finished flag.
									iWContactHandlingResponse.contact.isSummary = false;
									iWContactHandlingResponse.isFinished = true;

									if (isAtLeastUpdated)
									{
										iWContactHandlingResponse.contact.IsUpdated();
									}
								}
								catch (Exception ex)
								{
									log.Error("HandleContactAttributes propagation,Exception", ex);
								}
							};
							Thread threadHandleContactAttributes = new Thread(new ThreadStart(actionHandleContactAttributes));
							threadHandleContactAttributes.Start();
						}
					}
				}
				catch (Exception ex)
				{
					log.ErrorFormat("HandleContactAttributes error while handling request result {0}", ex);
				}
			} // lockHandleContactAttributes
		}
		#endregion

		#region HandleSearchForOneContactToUpdate
		/// <summary>
		/// Checks one contact's merge state from a contact search. Each returned document is parsed
		/// like a quick search result, and when its first Id value equals the pending contact's Id,
		/// that contact's MergeId is set from the document, or to empty when none is present.
		/// Unlike HandleContactAttributes, it finishes the response on the callback thread itself.
		/// </summary>
		public void HandleSearchForOneContactToUpdate(IAsyncResult asyncResult)
		{
			lock (lockHandleSearchForOneContactToUpdate)
			{
				log.Info("HandleSearchForOneContactToUpdate");

				// get protocol
				ucsProtocol = contactHandling.GetProtocol();
				// Receive result
				IMessage response = ucsProtocol.EndRequest(asyncResult);

				AbstractMessage responseMessage = null;

				try
				{
					responseMessage = response as AbstractMessage;
					EventError eventError = responseMessage as EventError;
					if (eventError != null)
					{
						HandleError(eventError);
						eventError = null;
						responseMessage = null;
					}

					EventSearch resultEventSearch = response as EventSearch;
					if (resultEventSearch != null)
					{
						// Get ReferenceID
						Int32? referenceId = resultEventSearch.ReferenceId;
						log.InfoFormat("HandleSearchForOneContactToUpdate event ReferenceID={0}", referenceId);

						ContactAsyncResponse contactAsyncResponse = null;
						IContactHandlingResponse iWContactHandlingResponse = null;
						if (requestResponseTable.Contains(referenceId))
						{
							contactAsyncResponse = (ContactAsyncResponse)requestResponseTable[referenceId];
							if (contactAsyncResponse != null)
							{
								if (logRequest.IsDebugEnabled)
								{
									if (contactAsyncResponse.requestStartTime.HasValue)
									{
										TimeSpan duration = DateTime.Now - contactAsyncResponse.requestStartTime.Value;
										LogRequestDuration("RequestSearchContact", referenceId, duration);
									}
								}

								iWContactHandlingResponse = (IContactHandlingResponse)contactAsyncResponse.asyncResponse;
							}
						}

						if (iWContactHandlingResponse == null)
							log.Error("No IIWContact found");

						if (contactAsyncResponse != null && requestResponseTable != null)
							requestResponseTable.Remove(referenceId);

						if (iWContactHandlingResponse != null && resultEventSearch != null)
						{
							bool isAtLeastUpdated = false;
							if (resultEventSearch.Documents != null)
							{
								foreach (DocumentData extractData in resultEventSearch.Documents)
								{
									// parse the Fields to create a dictionary <attribute name, value>
									Dictionary<string, List<IContactAttributeInfo>> attributes = new Dictionary<string, List<IContactAttributeInfo>>();
									for (int index = 0; index < extractData.Fields.Count; ++index)
									{
										List<IContactAttributeInfo> listOfValue = null;
										if (!attributes.ContainsKey(extractData.Fields.AllKeys[index]))
										{
											// insert a new element with an empty list
											listOfValue = new List<IContactAttributeInfo>();
											attributes[extractData.Fields.AllKeys[index]] = listOfValue;
										}
										else
										{
											listOfValue = attributes[extractData.Fields.AllKeys[index]];
										}

										// Retrieve values first in string format and then in kv format.
										string val = extractData.Fields.AllValues[index] as string;
										int? intval = extractData.Fields.AllValues[index] as int?;
										var kvcolval = extractData.Fields.AllValues[index] as KeyValueCollection;

										if (val != null)
										{
											IContactAttributeInfo contactAttributeInfo = container.Resolve<IContactAttributeInfo>();
											string value = val;
											// Strips one leading '[' and one trailing ']' from
											// strings longer than two characters. For example,
											// "[a]" becomes "a]" and then "a", while "[]" is kept
											// as it is.
											if (val.Length > 2) {
												if (value[0] == '[') {
													value = value.Substring(1, value.Length - 1);
												}
												if (value[value.Length - 1] == ']') {
													value = value.Substring(0, value.Length - 1);
												}
											}

											contactAttributeInfo.Value = value;
											listOfValue.Add(contactAttributeInfo);
										}

										if (intval != null )
										{
											IContactAttributeInfo contactAttributeInfo = container.Resolve<IContactAttributeInfo>();
											contactAttributeInfo.Value = intval.ToString();
											listOfValue.Add(contactAttributeInfo);
										}

										if (kvcolval != null)
										{
											for(int kvIndex = 0; kvIndex < kvcolval.Count; ++kvIndex)
											{
												string stringValue = kvcolval.AllValues[kvIndex] as string;
												NullableInt intValue = kvcolval.AllValues[kvIndex] as NullableInt;
												if (stringValue != null)
												{
													IContactAttributeInfo contactAttributeInfo = container.Resolve<IContactAttributeInfo>();
													contactAttributeInfo.Value = stringValue;
													listOfValue.Add(contactAttributeInfo);
												}
												if (intValue != null)
												{
													IContactAttributeInfo contactAttributeInfo = container.Resolve<IContactAttributeInfo>();
													contactAttributeInfo.Value = intValue.ToString();
													listOfValue.Add(contactAttributeInfo);
												}
											}
										}
									}

									// The key lookup uses the dictionary's default, case-sensitive
									// comparer, so only a field named exactly Id or MergeId is
									// used. An Id key whose values were all of other types leaves
									// an empty list, and indexing it throws into the catch below
									// before isFinished is set.
									if (attributes.Keys.Contains("Id"))
									{
										ObservableCollection<IContactAttributeInfo> observableCollectionContactDirectory = new ObservableCollection<IContactAttributeInfo>(attributes["Id"]);
										String currentContactId = observableCollectionContactDirectory[0].Value.ToString();

										// Documents for other contacts are skipped; only the
										// document whose first Id value equals the contact's Id
										// changes MergeId.
										if (currentContactId == iWContactHandlingResponse.contact.Id)
										{
											//couple the id contain in the mergeId
											if (attributes.Keys.Contains("MergeId"))
											{
												ObservableCollection<IContactAttributeInfo> observableCollectionContactDirectory2 = new ObservableCollection<IContactAttributeInfo>(attributes["MergeId"]);
												iWContactHandlingResponse.contact.MergeId = observableCollectionContactDirectory2.Count > 0 ? observableCollectionContactDirectory2[0].Value.ToString() : "";
												log.Debug("[.UnMerge.] HandleSearchForOneContactToUpdate... UPDATE Contact(id: " + iWContactHandlingResponse.contact.Id + ") with MergeId = " + iWContactHandlingResponse.contact.MergeId);
											}
											else
											{
												log.Debug("[.Unmerge] HandleSearchForOneContactToUpdate... NO MergeId... UPDATE Contact(id: " + iWContactHandlingResponse.contact.Id + ") with MergeId = [empty]");
												iWContactHandlingResponse.contact.MergeId = "";
											}
											isAtLeastUpdated = true;
										}
									}
									attributes.Clear();
								}
							}

							// Set even when no document matched, in which case MergeId is
							// unchanged and IsUpdated is not called.
							iWContactHandlingResponse.isFinished = true;

							if (isAtLeastUpdated)
							{
								iWContactHandlingResponse.contact.IsUpdated();
							}
						}
					}
				}
				catch (Exception ex)
				{
					log.ErrorFormat("HandleSearchForOneContactToUpdate error while handling request result {0}", ex);
				}
			}
		}
		#endregion

		#region Interaction List Release
		// HandleInteractionListRelease
		public void HandleInteractionListRelease(IAsyncResult asyncResult)
		{
			// Handles the reply to an interaction list release requested through
			// contactHandling.GetInteractionListRelease; its only effect beyond logging is
			// removing the pending entry.
			lock (lockHandleInteractionListRelease)
			{
				log.Info("HandleInteractionListRelease");

				// get protocol
				ucsProtocol = contactHandling.GetProtocol();
				// Receive result
				IMessage response = ucsProtocol.EndRequest(asyncResult);

				AbstractMessage responseMessage = null;

				try
				{
					responseMessage = response as AbstractMessage;
					EventError eventError = responseMessage as EventError;
					if (eventError != null)
					{
						HandleError(eventError);
						eventError = null;
						responseMessage = null;
					}

					EventInteractionListRelease resultEventInteractionListRelease = response as EventInteractionListRelease;

					if (resultEventInteractionListRelease != null)
					{
						// Get ReferenceID
						Int32? referenceId = resultEventInteractionListRelease.ReferenceId;
						log.InfoFormat("HandleInteractionListRelease event ReferenceID={0}", referenceId);

						ContactAsyncResponse contactAsyncResponse = null;
						if (requestResponseTable.Contains(referenceId))
						{
							contactAsyncResponse = (ContactAsyncResponse)requestResponseTable[referenceId];
							if (contactAsyncResponse != null)
							{
								if (logRequest.IsDebugEnabled)
								{
									if (contactAsyncResponse.requestStartTime.HasValue)
									{
										TimeSpan duration = DateTime.Now - contactAsyncResponse.requestStartTime.Value;
										LogRequestDuration("RequestInteractionListRelease", referenceId, duration);
									}
								}

								InteractionRequestResponse interactionRequestResponse = (InteractionRequestResponse)contactAsyncResponse.asyncResponse;
							}
						}

						if (contactAsyncResponse != null)
							requestResponseTable.Remove(referenceId);
						// Show report in the log
						log.Debug("interactions : " + resultEventInteractionListRelease.ToString());
					}
				}
				catch (Exception ex)
				{
					log.ErrorFormat("HandleInteractionListRelease error while handling request result {0}", ex);
				}
			}
		}

		#endregion
 

		/// <summary>
		/// Parses bracketed text of the form [key=value|key="quoted"|key=[list]] into a
		/// KeyValueCollection. Text that does not start with '[' gives an empty collection, and an
		/// empty string makes strValue[0] throw. Nested lists are cut out first, so their keys end
		/// up with an empty value. For example, [a=1|b=[x|y]|c="p|q"] gives a=1, b as empty and
		/// c=p|q.
		/// </summary>
		public KeyValueCollection StringToKeyValueCollection(String strValue)
		{
			KeyValueCollection outputKv = new KeyValueCollection();
			if (strValue[0] == '[')
			{
				String strTemp = "";
				// A lone "[" leaves strTemp empty and returns an empty collection. Otherwise the
				// first and last characters are dropped, whatever the last one is.
				if (strValue.Length > 1)
				{
					strTemp = strValue.Substring(1, strValue.Length - 2);
					// The +1 moves from the '=' to the '['. When "=[" is absent, LastIndexOf
					// returns -1 and gapPos becomes 0, which ends the loop. Working from the last
					// "=[" means a list nested inside another is removed before its parent. In the
					// example, a=1|b=[x|y]|c="p|q" becomes a=1|b=|c="p|q".
					int gapPos = strTemp.LastIndexOf("=[") + 1;
					while (gapPos > 0)
					{
						int lastClosePos = GetIndexOfSplitCharacter(strTemp, ']', gapPos);
						if (lastClosePos >= 0)
						{
							strTemp = strTemp.Remove(gapPos, lastClosePos + 1 - gapPos);
						}
						else
						{
							// With no closing bracket, only the '[' is removed, so the next search
							// still moves on and the loop ends.
							strTemp = strTemp.Remove(gapPos, 1);
						}
						gapPos = strTemp.LastIndexOf("=[") + 1;
					}
				}

				while (!String.IsNullOrEmpty(strTemp))
				{
					try
					{
						string attribute = strTemp;

						// find the first '|' outside quotes.
						int nextPipe = GetIndexOfSplitCharacter(strTemp, '|');

						// With no further pipe, the rest of the text is the last pair.
						if (nextPipe >= 0)
						{
							attribute = strTemp.Substring(0, nextPipe);
						}

						int equal = -1;
						if (!String.IsNullOrEmpty(attribute))
						{
							equal = attribute.IndexOf('=');
						}

						// Text without '=' stops parsing; the pairs already added are kept and the
						// rest is logged and dropped.
						if (equal >= 0)
						{
							string key = attribute.Substring(0, equal);
							string value = attribute.Substring(equal + 1);
							if (value.StartsWith("\""))
							{
								try
								{
									// A quoted value is accepted only when its closing quote is
									// the last character of the pair. The quotes are then removed,
									// so "p|q" becomes p|q; any other form stops parsing.
									int closeQuotes = value.LastIndexOf('"');
									if (closeQuotes == value.Length - 1)
									{
										string strVal = value.Substring(1, value.Length - 2);
										outputKv.Add(key, strVal);
										if (nextPipe >= 0)
										{
											strTemp = strTemp.Substring(nextPipe + 1);
										}
										else
										{
											strTemp = "";
										}
									}
									else
									{
										strTemp = "";
										log.Error("Wrong value for kvlist: string content");
									}
								}
								catch (Exception ex)
								{
									strTemp = "";
									log.Error("String To KeyValueCollection exception in string value: " + ex.Message);
								}
							}
							else
							if (value.StartsWith("["))
							{
								// The closing bracket is the last ']' when it comes after the last
								// '|', otherwise the first ']'. The value text runs from the first
								// '=' to that bracket, and parsing continues after the last ']' in
								// the remaining text, skipping one leading pipe.
								int closingPos = 0;
								if (strTemp.LastIndexOf(']') > strTemp.LastIndexOf('|'))
								{ 
									closingPos = strTemp.LastIndexOf(']');
								}
								else
								{
									closingPos = strTemp.IndexOf(']');
								}
								if (closingPos >= 0)
								{
									int openingPos = strTemp.IndexOf('=');

									if (openingPos >= 0)
									{
										value = strTemp.Substring(openingPos + 1, closingPos - openingPos);
									}
									else
									{
										value = "";
									}
									strTemp = strTemp.Substring(strTemp.LastIndexOf(']') + 1);
									if (!String.IsNullOrEmpty(strTemp))
									{
										if (strTemp[0] == '|')
										{
											strTemp = strTemp.Substring(1, strTemp.Length - 1);
										}
									}
								}
								else
								{
									strTemp = "";
									log.Error("Wrong value for kvlist: kvlist content");
								}
							}
							else
							{
								// An unquoted value is taken as it is, including an empty value
								// left by a removed nested list, as in b= giving b with an empty
								// string.
								outputKv.Add(key, value);
								if (nextPipe >= 0)
								{
									strTemp = strTemp.Substring(nextPipe + 1);
								}
								else
								{
									strTemp = "";
								}
							}
						}
						else
						{
							strTemp = "";
							log.Error("StringToKeyValueCollection strange value error :" + attribute);
						}
					}
					catch (Exception ex)
					{
						log.Error("String To KeyValueCollection exception: " + ex.Message);
					}
				}
			}
			return outputKv;
		}

		/// <summary>
		/// Returns the position of the first splitCharacter at or after startIndex that lies
		/// outside a quoted value, or -1 when there is none. A quote right after '=' opens a quoted
		/// value, and a quote followed by '|' or ']' closes it. For example, k="a|b"|z with '|'
		/// returns 7, skipping the pipe at 4.
		/// </summary>
		private int GetIndexOfSplitCharacter(string source, char splitCharacter, int startIndex=0)
		{
			int index = -1;
			bool isInQuote = false;

			for (int i = startIndex; i < source.Length; i++)
			{
				if (source[i] == '"')
				{
					if (i > 0 && source[i - 1] == '=')
					{
						isInQuote = true;
					}
					else if (i < source.Length - 1 && (source[i + 1] == '|' || source[i + 1] == ']'))
					{
						// A quote that is the last character of the string neither opens nor
						// closes; the scan simply reaches the end and returns -1 unless a split
						// character was found earlier.
						isInQuote = false;
					}
				}
				else if (source[i] == splitCharacter && !isInQuote)
				{
					index = i;
					break;
				}
			}
			return index;
		}
	}
}
