/*
 * Backs an SMS/MMS conversation view. It turns an interaction's transcript events into display
 * messages, tracks whether the agent may send, passes outgoing text to a command chain, and loads
 * earlier conversations with the same contact. Initialize must run after construction: it sets
 * Interaction, which subscribes to the interaction and posts a join-status line, then copies the
 * current transcript into Messages, fills sender numbers for new outbound sms/mms, and subscribes
 * to transcript changes. Later transcript additions go through Transcript_CollectionChanged, which
 * switches to the WPF dispatcher and uses CreateSmsMessage, the same converter Initialize uses.
 * History is fetched on a background thread, grouped into threads by DisplayHistoric and cached in
 * the interaction's UserData under SmsHistoryThreadResult. Release undoes the subscriptions and
 * clears Messages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Contacts.Decoder.Sms;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Utils.Controller;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms.FromNumber;
using Visibility = System.Windows.Visibility;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsView.Message;
using Torravan.Desktop.Modules.Windows.Views.Interactions.Container;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;
using ISmsMessage = Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsView.Message.ISmsMessage;
using SmsMessagePartyType = Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsView.Message.SmsMessagePartyType;
using SmsMessageType = Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsView.Message.SmsMessageType;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms
{
	namespace InteractionSmsView
	{
		/// <summary>
		/// Bindable properties raise PropertyChanged only when their value changes, except
		/// CharacterRemainingString and WarningCharsOverLimitTooltip, which raise on every set.
		/// </summary>
		internal class SmsViewModel : ISmsViewModel, INotifyPropertyChanged
		{
			/// <summary>
			/// Both chains are looked up by name once, in the constructor. The send chain runs
			/// synchronously inside SendMessage, and the history chain is handed to the request
			/// controller from a background thread.
			/// </summary>
			private IChainOfCommand sendMessageCommand { get; set; }
			private IChainOfCommand getHistoricMessageCommand { get; set; }

			/// <summary>
			/// Creates a child logger, resolves both command chains and creates the empty
			/// collections. No interaction is attached until Initialize runs, and most
			/// Interaction-dependent members assume it has.
			/// </summary>
			public SmsViewModel(ILogger log,
								IUnityContainer container,
								ICommandManager commandManager,
								IRequestChainOfCommandController requestChainOfCommandController)
			{
				this.container = container;
				this.requestChainOfCommandController = requestChainOfCommandController;
				this.log = log.CreateChildLogger("SmsViewModel");
				this.log.Debug("SmsViewModel()");
				// UpdateStatusActionJoin and Transcript_CollectionChanged both hold this lock
				// while they add to Messages.
				monitorPublish = new object();

				// Warnings start hidden and the counter text starts empty; after construction,
				// only outside callers change these values.
				this.characterRemainingString = "";
				this.warningCharsOverLimitTooltip = "";
				this.warningTextVisibility = Visibility.Hidden;
				this.warningMsgsVisibility = Visibility.Hidden;

				sendMessageCommand = commandManager.GetChainOfCommandByName("InteractionSmsSendMessage");
				getHistoricMessageCommand = commandManager.GetChainOfCommandByName("InteractionSmsGetHistoricMessage");
				// These collections are created once and never replaced, so bindings to Messages
				// and HistoricMessages stay attached; Release only clears their items.
				messagesCollection = new ObservableCollection<ISmsMessage>();
				historicMessagesCollection = new ObservableCollection<ISmsThreadMessage>();
				smsFromNumbers = new List<ISmsFromNumber>();
			}

			/// <summary>
			/// A new non-null interaction is subscribed for InteractionEvent and PropertyChanged,
			/// gets its join status posted, and has its send permission computed. These handlers
			/// are removed only by Release.
			/// </summary>
			public IInteractionOpenMedia Interaction
			{
				get { return interactionOpenMedia; }
				set
				{
					// Assigning the same reference again does nothing, so the same interaction is
					// never subscribed twice through this setter.
					if (interactionOpenMedia != value)
					{
						interactionOpenMedia = value;

						OnPropertyChanged("Interaction");
						// PropertiesNameInteractionType reads Interaction.Media.Name, so its
						// binding is refreshed as well.
						OnPropertyChanged("PropertiesNameInteractionType");

						if (interactionOpenMedia != null)
						{
							interactionOpenMedia.InteractionEvent += new EventHandler<InteractionEventArgs>(interactionSms_InteractionEvent);
							// For an SMS interaction this adds a JoinInProgress or ResetJoin entry
							// at once, so that entry comes before the transcript lines Initialize
							// adds afterwards.
							UpdateStatusActionJoin();
							interactionOpenMedia.PropertyChanged += new PropertyChangedEventHandler(interactionOpenMedia_PropertyChanged);

							// sms and mms may send while in workflow and not restoring; an
							// smssession may send while it is neither disconnected nor left by the
							// client. Any other media type leaves the flag unchanged.
							switch (Interaction.MediaType)
							{
								case "sms":
								case "mms":
									IsItPossibleToSendMessage = Interaction.EntrepriseOpenMediaInteractionCurrent.IsInWorkflow && !Interaction.IsRestoring;
									break;
								case "smssession":
									IsItPossibleToSendMessage = !InteractionSms.IsDisconnectedSmsSession && !InteractionSms.IsClientLeft;
									break;
							}
						}
					}
				}
			}

			/// <summary>
			/// Interaction cast with as; it is null whenever the attached interaction is not an
			/// IInteractionSms, which Initialize and UpdateStatusActionJoin test for.
			/// </summary>
			private IInteractionSms InteractionSms
			{
				get
				{
					return Interaction as IInteractionSms;
				}
			}

			/// <summary>
			/// The private setter is reached only from the Interaction setter, interaction events,
			/// IsRestoring changes, and a SessionDisconnected transcript event.
			/// </summary>
			public bool IsItPossibleToSendMessage
			{
				get
				{
					return isItPossibleToSendMessage;
				}
				private set
				{
					if (value != isItPossibleToSendMessage)
					{
						isItPossibleToSendMessage = value;

						OnPropertyChanged("IsItPossibleToSendMessage");
					}
				}
			}

			public bool IsSmsTextOkToSend
			{
				get
				{
					return isSmsTextOkToSend;
				}
				set
				{
					if (value != isSmsTextOkToSend)
					{
						isSmsTextOkToSend = value;

						OnPropertyChanged("IsSmsTextOkToSend");
					}
				}
			}

			/// <summary>
			/// Initialize preselects the default sender for new outbound messages. SendMessage
			/// passes this value as SourcePhoneNumber only when it is not null or empty.
			/// </summary>
			public string OutboundNewFromNumber
			{
				get
				{
					return outboundNewFromNumber;
				}
				set
				{
					if (outboundNewFromNumber != value)
					{
						outboundNewFromNumber = value;
						OnPropertyChanged("OutboundNewFromNumber");
					}
				}
			}

			public Visibility WarningTextVisibility
			{
				get
				{
					return warningTextVisibility;
				}
				set
				{
					if (warningTextVisibility != value)
					{
						warningTextVisibility = value;
						OnPropertyChanged("WarningTextVisibility");
					}
				}
			}

			public Visibility WarningMsgsVisibility
			{
				get
				{
					return warningMsgsVisibility;
				}
				set
				{
					if (warningMsgsVisibility != value)
					{
						warningMsgsVisibility = value;
						OnPropertyChanged("WarningMsgsVisibility");
					}
				}
			}

			/// <summary>
			/// Raises PropertyChanged on every set, even when the value is unchanged.
			/// </summary>
			public string CharacterRemainingString
			{
				get { return characterRemainingString; }
				set
				{
					characterRemainingString = value;
					OnPropertyChanged("CharacterRemainingString");
				}
			}

			public string WarningCharsOverLimitTooltip
			{
				get { return warningCharsOverLimitTooltip; }
				set
				{
					warningCharsOverLimitTooltip = value;
					OnPropertyChanged("WarningCharsOverLimitTooltip");
				}
			}

			public ObservableCollection<ISmsMessage> Messages
			{
				get
				{
					return messagesCollection;
				}
			}

			public ObservableCollection<ISmsThreadMessage> HistoricMessages
			{
				get
				{
					return historicMessagesCollection;
				}
			}

			/// <summary>
			/// Initialize replaces the whole list for outbound-new sms/mms. Only a different list
			/// instance raises the notification; edits inside the list do not.
			/// </summary>
			public IList<ISmsFromNumber> SmsFromNumbers
			{
				get
				{
					return smsFromNumbers;
				}
				set
				{
					if (smsFromNumbers != value)
					{
						smsFromNumbers = value;
						OnPropertyChanged("SmsFromNumbers");
					}
				}
			}

			/// <summary>
			/// Index of the default entry in SmsFromNumbers, as returned by the from-number
			/// manager.
			/// </summary>
			public int DefaultIndexSmsFromNumber
			{
				get
				{
					return defaultIndexSmsFromNumber;
				}
				private set
				{
					if (defaultIndexSmsFromNumber != value)
					{
						defaultIndexSmsFromNumber = value;
						OnPropertyChanged("DefaultIndexSmsFromNumber");
					}
				}
			}

			/// <summary>
			/// Also refreshes PropertiesNameToNumberLabel, because that label formats this number
			/// into its text.
			/// </summary>
			public string OutboundNewToNumber
			{
				get
				{
					return theOutboundNewToNumber;
				}
				private set
				{
					if (value != theOutboundNewToNumber)
					{
						theOutboundNewToNumber = value;
						OnPropertyChanged("OutboundNewToNumber");
						OnPropertyChanged("PropertiesNameToNumberLabel");
					}
				}
			}

			/// <summary>
			/// SendMessage passes this value to the send chain unchanged.
			/// </summary>
			public InteractionContainerType InteractionContainerType
			{
				get
				{
					return interactionContainerType;
				}
				set
				{
					if (value != interactionContainerType)
					{
						interactionContainerType = value;

						OnPropertyChanged("InteractionContainerType");
					}
				}
			}

			/// <summary>
			/// Existing transcript events are converted by the loop below before the
			/// CollectionChanged subscription at the end, so this loop handles past events and
			/// Transcript_CollectionChanged handles later additions.
			/// </summary>
			public void Initialize(IInteractionOpenMedia myInteractionOpenMedia)
			{
				Interaction = myInteractionOpenMedia;

				if (InteractionSms != null)
				{
					log.Debug("Initialize: existing messages in the InteractionSms transcript");

					// Output the existing messages in the InteractionSms transcript
					ISmsEvent[] mySmsEvents = InteractionSms.Transcript.ToArray<ISmsEvent>();
					// CreateSmsMessage returns null for event types it does not display; those are
					// skipped, and only displayed messages are logged.
					for (int i = 0; i < mySmsEvents.Length; i++)
					{
						ISmsMessage myMessage = CreateSmsMessage(mySmsEvents[i]);
						if (myMessage != null)
						{
							messagesCollection.Add(myMessage);
							LogMessage(myMessage);
						}
					}

					log.Debug("Initialize: end of existing messages in the InteractionSms transcript");

					// set New Outbound Window
						switch (InteractionSms.MediaType)
						{
							case "sms":
							case "mms":
								{
									// Only new outbound sms/mms interactions get a recipient
									// number and a list of sender numbers to choose from.
									if (InteractionSms.EntrepriseInteractionCurrent != null && InteractionSms.EntrepriseInteractionCurrent.IdType.Subtype == "OutboundNew")
									{
										OutboundNewToNumber = InteractionSms.EntrepriseSmsInteractionCurrent.To;

										// The manager is resolved from the container on each call,
										// and one response supplies both the number list and the
										// default index.
										ISmsFromNumberManager mySmsFromNumberManager = container.Resolve<ISmsFromNumberManager>();
										ISmsFromNumberResponse mySmsFromNumberResponse = mySmsFromNumberManager.GetFromNumbers();
										SmsFromNumbers = mySmsFromNumberResponse.SmsFromNumbers;

										DefaultIndexSmsFromNumber = mySmsFromNumberResponse.DefaultIndex;

										// Preselects the default sender. For example, DefaultIndex
										// 1 in a two-entry list selects the second entry's
										// PhoneNumber.
										OutboundNewFromNumber = mySmsFromNumberResponse.SmsFromNumbers[mySmsFromNumberResponse.DefaultIndex].PhoneNumber;
									}
								}

								break;
						}


					// Release removes this handler.
					InteractionSms.Transcript.CollectionChanged += new NotifyCollectionChangedEventHandler(Transcript_CollectionChanged);
				}
			}

			/// <summary>
			/// Dump the messages to the log, for debugging
			/// </summary>
			private void LogMessage(ISmsMessage message)
			{
				// Returns early when debug logging is off, so no strings are formatted.
				if (log.IsDebugEnabled == false)
					return;

				// Message lines get a prefix such as "[date] nick: ", and system lines get "[date]
				// "; other types get no prefix before the content.
				string myMsgHeader = "[{1}] {0}: ";
				string mySysHeader = "[{0}] ";
				string myMsgText = "";

				switch (message.Type)
				{
					case SmsMessageType.Message:
						myMsgText = string.Format(myMsgHeader, message.Party.NickName, message.Date);
						break;
					case SmsMessageType.System:
						myMsgText = string.Format(mySysHeader, message.Date);
						break;
				}

				myMsgText += message.Content;

				log.Debug(myMsgText);
			}

			private void Transcript_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
			{
				// Calls itself again synchronously on the UI thread because Messages is bound to
				// WPF controls. When no Application exists, it runs on the calling thread.
				if (Application.Current != null && Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
				{
					Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new NotifyCollectionChangedEventHandler(Transcript_CollectionChanged), sender, e);
					return;
				}

				// Only additions are shown. Removals, resets and moves in the transcript leave
				// Messages unchanged.
				if (NotifyCollectionChangedAction.Add.Equals(e.Action))
				{
					try
					{
						Monitor.Enter(monitorPublish);
						foreach (ISmsEvent smsEvent in e.NewItems)
						{
							// A disconnect turns sending off immediately, and CreateSmsMessage
							// also turns it into a visible system line.
							if (smsEvent.Type == SmsEventType.SessionDisconnected)
							{
								IsItPossibleToSendMessage = false;
							}

							ISmsMessage msg = CreateSmsMessage(smsEvent);
							if (msg != null)
							{
								Messages.Add(msg);
							}
						}
					}
					finally
					{
						Monitor.Exit(monitorPublish);
					}
				}
			}

			/// <summary>
			/// Undoes what the Interaction setter, Initialize and GetPageModeHistoric set up, then
			/// clears Messages; HistoricMessages keeps its items.
			/// </summary>
			public void Release()
			{
				if (Interaction != null)
				{
					if (notifyCollectionChangedEventHandler != null)
					{
						((INotifyCollectionChanged)Interaction.UserData).CollectionChanged -= notifyCollectionChangedEventHandler;
					}

					// Drops this view's reference to the history request; idChainOfCommand stays
					// null when no history request was ever built.
					requestChainOfCommandController.RemoveReference(idChainOfCommand);

					// The cached history is removed from UserData and its list emptied only when
					// this view displayed history. A view that showed none leaves the cache in
					// place.
					if (HistoricMessages.Count > 0 && Interaction.UserData != null && Interaction.UserData.ContainsKey("SmsHistoryThreadResult"))
					{
						List<ISmsThreadMessage> messages = Interaction.UserData["SmsHistoryThreadResult"] as List<ISmsThreadMessage>;
						Interaction.UserData.Remove("SmsHistoryThreadResult");
						if (messages != null)
						{
							messages.Clear();
						}
					}

					// Removes the exact handler methods added by the Interaction setter and
					// Initialize, so the old interaction stops updating this view model.
					Interaction.PropertyChanged -= interactionOpenMedia_PropertyChanged;
					InteractionSms.Transcript.CollectionChanged -= Transcript_CollectionChanged;
					Interaction.InteractionEvent -= interactionSms_InteractionEvent;
				}

				messagesCollection.Clear();
			}

			// ViewModel command.
			public bool SendMessage(string message)
			{
				// The chain reads this parameter bag and may add keys to it. The return value
				// tells the caller whether the typed text can be discarded.
				IDictionary<string, object> sendParameters = new Dictionary<string, object>();

				sendParameters.Add("CommandParameter", Interaction);
				sendParameters.Add("Message", message);
				sendParameters.Add("ContentType", "text/plain");
				// The GSM character analysis decides the encoding name sent to the chain: 7-bit
				// maps to UTF7, 8-bit to UTF8 and 16-bit to UCS2. Only encodingType from the
				// stored statistics is used here.
				textStatistics = GSMCharset.GetFormattedStringCounter(message);
				switch (textStatistics.encodingType)
				{
					case GSMCharset.EncodingType.EIGHT_BIT:
						sendParameters.Add("EncodingType", "UTF8");
						break;
					case GSMCharset.EncodingType.SIXTEEN_BIT:
						sendParameters.Add("EncodingType", "UCS2");
						break;
					case GSMCharset.EncodingType.SEVEN_BIT:
						sendParameters.Add("EncodingType", "UTF7");
						break;
					default:
						sendParameters.Add("EncodingType", "Unknown");
						break;
				}

				if (!string.IsNullOrEmpty(OutboundNewFromNumber))
				{
					sendParameters.Add("SourcePhoneNumber", OutboundNewFromNumber);
				}

				// Window is optional and is added only when the view supplied one.
				if (Window != null)
				{
					sendParameters.Add("Window", Window);
				}

				sendParameters.Add("InteractionContainerType", InteractionContainerType);

				// Runs synchronously, and commands in the chain report outcomes by adding keys to
				// sendParameters.
				sendMessageCommand.Execute(sendParameters);

				// Any of these three keys added by the chain makes the result false. For example,
				// a chain that sets only IsDispositionCodeMandatory yields false, and a chain that
				// adds none of them yields true.
				if (sendParameters.ContainsKey("IsDispositionCodeMandatory"))
				{
					return false;
				}

				if (sendParameters.ContainsKey("DoNotDiscardEditableData"))
				{
					return false;
				}

				if (sendParameters.ContainsKey("IsItPossibleToSendPageSms"))
				{
					return false;
				}

				return true;
			}

			/// <summary>
			/// History loads only when a time frame is configured, nothing is shown yet, and the
			/// interaction is a new inbound one. Cached threads are reused; otherwise the request
			/// is sent now if Contact.Id is known, or later when it appears in UserData.
			/// </summary>
			public void GetPageModeHistoric()
			{
				if (OpenMediaOptions.Default.SmsTranscriptTimeFrame != 0 && HistoricMessages.Count == 0 && Interaction.EntrepriseInteractionCurrent.IdType.Subtype == "InboundNew")
				{
					if (!Interaction.UserData.ContainsKey("SmsHistoryThreadResult"))
					{
						if (Interaction.UserData.ContainsKey("Contact.Id"))
						{
							SendHistoricRequest();
						}
						else
						{
							// Kept in a field so Release can unsubscribe it. Each new item is cast
							// to a string/object pair, so UserData is expected to report
							// KeyValuePair items.
							notifyCollectionChangedEventHandler = delegate(object sender, NotifyCollectionChangedEventArgs e)
							{
								if (e.NewItems != null)
								{
									foreach (object myNewItem in e.NewItems)
									{
										KeyValuePair<string, object> myKeyValuePair = (KeyValuePair<string, object>)myNewItem;
										if (myKeyValuePair.Key == "Contact.Id")
										{
											SendHistoricRequest();
											// Stops scanning this batch once the contact id has
											// been found.
											break;
										}
									}
								}
							};

							((INotifyCollectionChanged)Interaction.UserData).CollectionChanged += notifyCollectionChangedEventHandler;
						}
					}
					else
					{
						// Threads cached by an earlier DisplayHistoric are shown in their cached
						// order without a new server request.
						List<ISmsThreadMessage> threadResult = Interaction.UserData["SmsHistoryThreadResult"] as List<ISmsThreadMessage>;
						if (threadResult != null)
						{
							foreach (ISmsThreadMessage smsmt in threadResult)
							{
								HistoricMessages.Add(smsmt);
							}
						}
					}
				}
			}

			private void SendHistoricRequest()
			{
				// The request runs on a background thread, and DisplayHistoric is then called on
				// that same thread.
				Thread thread = new Thread(() =>
				{
					string contactId = Interaction.UserData["Contact.Id"] as string;

					// Built once per view model and reused by later requests and by Release. For
					// example, interaction I1, enterprise id E7, contact C3 and chain N give
					// "I1-E7-C3-N". The time string is kept only when Interaction is null.
					if (idChainOfCommand == null)
					{
						idChainOfCommand = DateTime.Now.ToString();
						if (Interaction != null)
						{
							idChainOfCommand = Interaction.InteractionId + (Interaction.EntrepriseInteractionCurrent != null ? "-" + Interaction.EntrepriseInteractionCurrent.Id : "");
						}
						idChainOfCommand = String.Format("{0}-{1}-{2}", idChainOfCommand, contactId, getHistoricMessageCommand.Name);
					}

					// Requests sms, smssession and mms history within the configured time frame,
					// excludes the current enterprise interaction, and limits the returned
					// attributes to listAttributes.
					IDictionary<string, object> parameters = new Dictionary<string, object>
					{
						{ "CommandParameter", contactId },
						{ "MediaTypes", string.Format("{0},{1},{2}", "sms", "smssession", "mms") },
						{ "ModelView", this },
						{ "ListAttributes", listAttributes },
						{ "Interaction", Interaction },
						{ "TimeFrame", OpenMediaOptions.Default.SmsTranscriptTimeFrame },
						{ "ExcludedInteractions", new List<string> { Interaction.EntrepriseInteractionCurrent.Id  } },
					};

					// Only the SmsMessages result is read; a null result leaves the history
					// unchanged.
					IDictionary<string, object> results = requestChainOfCommandController.ExecuteChainOfCommand(idChainOfCommand, getHistoricMessageCommand, parameters, new List<string>() { "SmsMessages" });
					if (results != null)
					{
						ArrayList myHistoric = Extensions.TryGetValue(results, "SmsMessages") as ArrayList;
						DisplayHistoric(myHistoric);
					}
				});

				thread.IsBackground = true;
				thread.Start();
			}

			/// <summary>
			/// Items are read by reflection, so any object type with the expected property names
			/// works. Consecutive items that share a non-empty ThreadId form one thread, and each
			/// finished non-empty thread is inserted at index 0. For example, ids A, A, B produce
			/// [B, A].
			/// </summary>
			private void DisplayHistoric(ArrayList results)
			{
				if (results == null)
					return;

				try
				{
					// Caches the customer party, so it is looked up or built at most once per
					// call.
					Dictionary<string, ISmsParty> myParties = new Dictionary<string, ISmsParty>();
					string threadIdPrevious = "";
					List<ISmsThreadMessage> myThreadMessages = new List<ISmsThreadMessage>();
					ISmsThreadMessage threadCurrent = null;

					foreach (var item in results)
					{
						ISmsMessage message = container.Resolve<ISmsMessage>();
						message.Party = container.Resolve<ISmsMessageParty>();

						bool myClientLeft = false;
						bool toSkip = false;
						string threadId = "";

						if (item.GetType().GetProperty(ThreadId) != null)
						{
							threadId = item.GetType().GetProperty(ThreadId).GetValue(item, null) as string;
						}

						// Every item without a ThreadId starts a new thread of its own, even when
						// it directly follows another id-less item.
						if (string.IsNullOrEmpty(threadId))
						{
							//Current thread is not an sms
							if (threadCurrent != null && threadCurrent.SmsMessages.Count > 0)
							{
								myThreadMessages.Insert(0, threadCurrent);
							}
							threadCurrent = container.Resolve<ISmsThreadMessage>();
							threadIdPrevious = threadId;
						}
						else if (threadIdPrevious != threadId)
						{
							//New thread
							if (threadCurrent != null && threadCurrent.SmsMessages.Count > 0)
							{
								myThreadMessages.Insert(0, threadCurrent);
							}
							threadCurrent = container.Resolve<ISmsThreadMessage>();
							threadIdPrevious = threadId;
						}

						if (item.GetType().GetProperty("ImagesContent") != null)
						{
							message.ImagesContent = item.GetType().GetProperty("ImagesContent").GetValue(item, null) as IDictionary<string, byte[]>;
						}

						// An item with no Content property is skipped unless it carried images, so
						// image-only entries are kept.
						if (item.GetType().GetProperty("Content") != null)
						{
							message.Content = item.GetType().GetProperty("Content").GetValue(item, null) as string;
						}
						else if (message.ImagesContent == null)
						{
							toSkip = true;
						}

						if (item.GetType().GetProperty("Date") != null)
						{
							// The value is unboxed directly, so a Date property must hold a
							// DateTime.
							message.Date = (DateTime)item.GetType().GetProperty("Date").GetValue(item, null);
						}
						else
						{
							message.Date = DateTime.Now;
						}

						// Defaults to System. Only a Type of "Message" makes it a chat line, and
						// "ClientLeft" marks the item to be dropped.
						message.Type = SmsMessageType.System;
						if (item.GetType().GetProperty("Type") != null)
						{
							object myMessageType = item.GetType().GetProperty("Type").GetValue(item, null);
							if (myMessageType != null)
							{
								if (myMessageType.ToString() == "Message")
								{
									message.Type = SmsMessageType.Message;
								}
								else if (myMessageType.ToString() == "ClientLeft")
								{
									myClientLeft = true;
								}
							}
						}

						// Party types are matched by their string names, and unmatched names stay
						// Unknown; System and External both display as System.
						message.Party.PartyType = SmsMessagePartyType.Unknown;
						if (item.GetType().GetProperty("PartyType") != null)
						{
							object myPartyType = item.GetType().GetProperty("PartyType").GetValue(item, null);
							if (myPartyType != null)
							{
								switch (myPartyType.ToString())
								{
									case "Agent":
										message.Party.PartyType = SmsMessagePartyType.Agent;
										break;
									case "OtherAgent":
										message.Party.PartyType = SmsMessagePartyType.OtherAgent;
										break;
									case "Client":
										message.Party.PartyType = SmsMessagePartyType.Client;
										break;
									case "System":
									case "External":
										message.Party.PartyType = SmsMessagePartyType.System;
										break;
								}
							}
						}

						message.Party.NickName = "";
						if (item.GetType().GetProperty("NickName") != null)
						{
							string myNickName = item.GetType().GetProperty("NickName").GetValue(item, null) as string;
							if (myNickName != null)
							{
								// Unknown and agent parties show the stored nickname, client lines
								// show the formatted customer name, and System parties get an
								// empty name.
								switch (message.Party.PartyType)
								{
									case SmsMessagePartyType.Unknown:
									case SmsMessagePartyType.Agent:
									case SmsMessagePartyType.OtherAgent:
										message.Party.NickName = myNickName;
										break;
									case SmsMessagePartyType.Client:
										// The customer comes from the cache, then from the
										// interaction's parties, and is built from the first
										// client nickname only when neither exists; later client
										// items reuse it.
										ISmsParty myCustomerParty = GetCustomerParty(myParties);
										if (myCustomerParty == null)
										{
											myCustomerParty = new InteractionSms.SmsParty();
											myCustomerParty.Name = myNickName;

											IFormattedParty formattedParty = container.Resolve<IFormattedParty>();
											formattedParty.RelatedInteraction = Interaction;
											formattedParty.DisplayName = myCustomerParty.Name;

											myCustomerParty.InteractionPartyType = InteractionPartyType.Customer;
											myCustomerParty.FormattedObject = formattedParty;
											// Contact attributes are copied into the formatted
											// party before its format options are set.
											SetCustomerInformation(Interaction.UserData, formattedParty);
											myCustomerParty.FormattedObject.OptionId = CoreOptions.Default.FormatCustomerParty;
											myCustomerParty.FormattedObject.DefaultOptionFormat = CoreOptions.Default.FormatCustomerPartyDefaultOptionFormat;

											myParties["Customer"] = myCustomerParty;
										}
										message.Party.NickName = myCustomerParty.FormattedObject.FormattedString;
										break;
								}
							}
						}

						if (myClientLeft)
						{
							toSkip = true;
						}
						if (!toSkip)
						{
							// threadCurrent is never null here, because the first item always
							// starts a thread.
							threadCurrent.SmsMessages.Add(message);
						}
					}

					// Adds the last thread, which the loop stores only when a later thread begins.
					if (threadCurrent != null && threadCurrent.SmsMessages.Count > 0)
					{
						myThreadMessages.Insert(0, threadCurrent);
					}

					// Cached before display so another view of the same interaction can reuse the
					// threads. Exceptions are logged and not rethrown.
					Interaction.UserData["SmsHistoryThreadResult"] = myThreadMessages;
					foreach (ISmsThreadMessage threadMessage in myThreadMessages)
					{
						HistoricMessages.Add(threadMessage);
					}
				}
				catch (Exception exc)
				{
					log.Error("DisplayHistoric " + Interaction + " , Exception", exc);
				}
			}

			/// <summary>
			/// Does nothing when Contact.Attribute is absent or null. Otherwise each entry is
			/// copied, overwriting any same-key entry in the formatted object's user data.
			/// </summary>
			private void SetCustomerInformation(IDictionary<string, object> userData, IFormattedObject formattedObject)
			{
				object attribute = null;
				userData.TryGetValue("Contact.Attribute", out attribute);
				if (attribute != null)
				{
					Dictionary<string, string> attribs = attribute as Dictionary<string, string>;
					KeyValuePair<string, string>[] myKeyValuePair = attribs.ToArray<KeyValuePair<string, string>>();
					foreach (KeyValuePair<string, string> kvp in myKeyValuePair)
						formattedObject.UserData[kvp.Key] = kvp.Value;
				}
			}

			/// <summary>
			/// Returns the cached customer, or the first interaction party of type Customer,
			/// caching it. A matching party that is not an ISmsParty is cached and returned as
			/// null; null is returned when none matches.
			/// </summary>
			private ISmsParty GetCustomerParty(Dictionary<string, ISmsParty> parties)
			{
				if (parties.ContainsKey("Customer"))
				{
					return parties["Customer"];
				}
				if (Interaction != null)
				{
					foreach (IInteractionParty myInteractionParty in Interaction.InteractionParties)
					{
						if (myInteractionParty.InteractionPartyType == InteractionPartyType.Customer)
						{
							parties["Customer"] = myInteractionParty as ISmsParty;
							return myInteractionParty as ISmsParty;
						}
					}
				}
				return null;
			}

			/// <summary>
			/// Outside callers can only set this value; SendMessage reads it.
			/// </summary>
			public Window Window
			{
				private get; set;
			}

			public string ToolTipSelectFromNumber
			{
				get
				{
					// Read from the current language dictionary on every get.
					return (string)LanguageDictionary.Current.Translate("Windows.SmsView.SelectFromNumberToolTip", "ToolTip", "", typeof(string));
				}
			}

			public string PropertiesNameToNumberLabel
			{
				get
				{
					// The translated pattern receives the recipient as {0}; for example, "To: {0}"
					// with 555 gives "To: 555".
					return string.Format((string)LanguageDictionary.Current.Translate("Windows.SmsView.ToNumberLabel", "Name", "To: {0}", typeof(string)), OutboundNewToNumber);
				}
			}

			public string ToolTipButtonSendMessage
			{
				get
				{
					return (string)LanguageDictionary.Current.Translate("Windows.SmsView.ButtonSendMessageToolTip", "ToolTip", "Send", typeof(string));
				}
			}

			public string PropertiesNameInteractionType
			{
				get
				{
					// Shows "?" instead of the media name while no interaction is attached.
					return string.Format((string)LanguageDictionary.Current.Translate("Windows.BundleViewParty.InteractionType", "Name", "Interaction: {0}", typeof(string)), (Interaction != null ? Interaction.Media.Name : "?"));
				}
			}

			// INotifyPropertyChanged implementation.
			public event PropertyChangedEventHandler PropertyChanged;
			/// <summary>
			/// Handlers run synchronously on whichever thread changed the property.
			/// </summary>
			private void OnPropertyChanged(string propertyName)
			{
				if (PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}

			/// <summary>
			/// Each message and party comes fresh from the container. Null is returned for event
			/// types not listed here and for a PartyLeft by anyone other than the client.
			/// </summary>
			private ISmsMessage CreateSmsMessage(ISmsEvent smsEvent)
			{
				ISmsMessage myMessage = null;
				switch (smsEvent.Type)
				{
					case SmsEventType.Text:
						{
							myMessage = container.Resolve<ISmsMessage>();

							// An event without a date gets the current time, logged as a warning
							// with its local, UTC and kind views.
							if (smsEvent.Date != null)
							{
								myMessage.Date = smsEvent.Date.Value;
							}
							else
							{
								myMessage.Date = DateTime.Now;
								if (log.IsWarnEnabled)
								{
									log.WarnFormat("Message '{0}' uses default Date:{1} ,Local:{2}, UTC:{3}, Kind:{4}", ((ISmsMessageEvent)smsEvent).MessageText, myMessage.Date, myMessage.Date.ToLocalTime(), myMessage.Date.ToUniversalTime(), myMessage.Date.Kind);
								}
							}

							var myMmsHelper = container.Resolve<IMmsHelper>();

							string myMmsText = null;
							ISmsMessageEvent smsMessageEvent = smsEvent as ISmsMessageEvent;
							if (smsMessageEvent != null)
							{
								// MMS text, when present, takes precedence over MessageText;
								// images are set for every ISmsMessageEvent.
								myMmsText = myMmsHelper.GetMmsText(smsMessageEvent.MmsContent);
								myMessage.ImagesContent = myMmsHelper.GetMmsImages(smsMessageEvent.MmsContent);
							}
							if (!string.IsNullOrEmpty(myMmsText))
							{
								myMessage.Content = myMmsText;
							}
							else if (smsMessageEvent != null)
							{
								myMessage.Content = smsMessageEvent.MessageText;
							}

							ISmsMessageParty myParty = container.Resolve<ISmsMessageParty>();
							if (smsEvent.Party != null)
							{
								if (smsEvent.Party.PartyType == SmsPartyType.Client)
								{
									// Remembered so a later client PartyLeft line can say when the
									// client was last seen.
									lastClientMessage = myMessage;
								}

								if (smsEvent.Party.FormattedObject != null)
								{
									myParty.NickName = smsEvent.Party.FormattedObject.FormattedString;
								}

								myParty.PartyType = ConvertSmsPartyType(smsEvent.Party.PartyType);
							}
							else
							{
								// Without a party object, the event's UserId is shown as the
								// nickname.
								myParty.NickName = smsEvent.UserId;
								myParty.PartyType = SmsMessagePartyType.Unknown;
							}

							myMessage.Party = myParty;
						}
						break;

					case SmsEventType.PartyLeft:
						// The client's departure becomes a system line with the client's formatted
						// name and the time of the last client text, or now if this view model has
						// seen no client text.
						if (smsEvent.Party.PartyType == SmsPartyType.Client)
						{
							myMessage = container.Resolve<ISmsMessage>();

							if (smsEvent.Date != null)
								myMessage.Date = smsEvent.Date.Value;
							else
								myMessage.Date = DateTime.Now;

							myMessage.Party = container.Resolve<ISmsMessageParty>();
							myMessage.Party.PartyType = SmsMessagePartyType.System;

							DateTime myDateLastClientSeen = DateTime.Now;
							if (lastClientMessage != null)
							{
								myDateLastClientSeen = lastClientMessage.Date;
							}

							myMessage.Content = LanguageDictionary.Current.TranslateFormat("Windows.SmsView.MessageSytemExpiration", Text, smsEvent.Party.FormattedObject.FormattedString, myDateLastClientSeen.ToLongTimeString());
						}
						break;

					// Disconnect lines always use the current time rather than the event date.
					case SmsEventType.SessionDisconnected:
						{
							myMessage = container.Resolve<ISmsMessage>();

							ISmsMessageParty myParty = container.Resolve<ISmsMessageParty>();
							myParty.PartyType = SmsMessagePartyType.System;

							myMessage.Party = myParty;
							myMessage.Date = DateTime.Now;

							myMessage.Content = LanguageDictionary.Current.TranslateFormat("Windows.SmsView.MessageSessionDisconnected", Text);
						}

						break;

					// Idle-control notices become system lines; Content stays unset when the event
					// is not an ISmsNoticeInfoEvent.
					case SmsEventType.NoticeInfoIdleControlAlert:
					case SmsEventType.NoticeInfoIdleControlClose:
					case SmsEventType.NoticeInfoIdleControlSet:
						myMessage = container.Resolve<ISmsMessage>();

						ISmsMessageParty myParty2 = container.Resolve<ISmsMessageParty>();
						myParty2.PartyType = SmsMessagePartyType.System;

						myMessage.Party = myParty2;
						myMessage.Type = SmsMessageType.System;

						if (smsEvent.Date != null)
							myMessage.Date = smsEvent.Date.Value;
						else
							myMessage.Date = DateTime.Now;

						ISmsNoticeInfoEvent myNoticeInfo = smsEvent as ISmsNoticeInfoEvent;
						if (myNoticeInfo != null)
						{
							myMessage.Content = myNoticeInfo.MessageText;
						}
						break;
				}

				return myMessage;
			}

			/// <summary>
			/// Converts the SmsParty type to SmsMessage type
			/// </summary>
			/// <param name="type"></param>
			/// <returns></returns>
			private SmsMessagePartyType ConvertSmsPartyType(SmsPartyType type)
			{
				// External maps to System, and any value not listed maps to Unknown.
				switch (type)
				{
					case SmsPartyType.Agent:
						return SmsMessagePartyType.Agent;
					case SmsPartyType.OtherAgent:
						return SmsMessagePartyType.OtherAgent;
					case SmsPartyType.Client:
						return SmsMessagePartyType.Client;
					case SmsPartyType.External:
						return SmsMessagePartyType.System;
					default:
						return SmsMessagePartyType.Unknown;
				}
			}

			// Interaction events

			private void interactionSms_InteractionEvent(object sender, InteractionEventArgs e)
			{
				// Every interaction event recomputes the send permission, whatever its kind.
				RefreshIsItPossibleToSendMessage();
			}

			/// <summary>
			/// Applies the same rule as the Interaction setter and is called again whenever an
			/// event or IsRestoring change may have altered it.
			/// </summary>
			private void RefreshIsItPossibleToSendMessage()
			{
				switch (Interaction.MediaType)
				{
					case "sms":
					case "mms":
						IsItPossibleToSendMessage = Interaction.EntrepriseOpenMediaInteractionCurrent.IsInWorkflow && !Interaction.IsRestoring;
						break;
					case "smssession":
						IsItPossibleToSendMessage = !InteractionSms.IsDisconnectedSmsSession && !InteractionSms.IsClientLeft;
						break;
				}
			}

			/// <summary>
			/// Switches to the UI thread first, then appends a marker whose Type tells the view
			/// whether a join is in progress; any other join state gives ResetJoin. The Content
			/// text is fixed and not translated.
			/// </summary>
			private void UpdateStatusActionJoin()
			{
				if (Application.Current != null && Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
				{
					Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new Action(UpdateStatusActionJoin));
					return;
				}
				if (InteractionSms != null)
				{
					try
					{
						ISmsMessage myMessage = container.Resolve<ISmsMessage>();
						ISmsMessageParty myParty = container.Resolve<ISmsMessageParty>();
						myParty.PartyType = SmsMessagePartyType.System;
						myMessage.Party = myParty;
						myMessage.Content = "JoinInProgress";
						if (InteractionSms.StatusActionJoin == StateActionJoin.InProgress)
						{
							myMessage.Type = SmsMessageType.JoinInProgress;
						}
						else
						{
							myMessage.Type = SmsMessageType.ResetJoin;
						}
						Monitor.Enter(monitorPublish);
						Messages.Add(myMessage);
					}
					finally
					{
						Monitor.Exit(monitorPublish);
					}
				}
			}

			/// <summary>
			/// Only StatusActionJoin and IsRestoring changes are handled; other property names are
			/// ignored.
			/// </summary>
			void interactionOpenMedia_PropertyChanged(object sender, PropertyChangedEventArgs e)
			{
				if ("StatusActionJoin" == e.PropertyName)
				{
					UpdateStatusActionJoin();
				}
				else if ("IsRestoring" == e.PropertyName)
				{
					RefreshIsItPossibleToSendMessage();
				}
			}

			/// <summary>
			/// Attributes that the server must return (all other attributes in the request will be filtered out)
			/// </summary>
			private static Torravan.Platform.Contacts.Protocols.ContactServer.StringList listAttributes;
			private readonly object monitorPublish;

			/// <summary>
			/// Attribute names requested from the contact server. ThreadId is also the property
			/// DisplayHistoric groups by, and Text is the second argument of the translations in
			/// CreateSmsMessage.
			/// </summary>
			private const string OwnerId = "OwnerId";
			private const string StartDate = "StartDate";
			private const string AllAttributes = "AllAttributes";
			private const string TypeId = "TypeId";
			private const string SubtypeId = "SubtypeId";
			private const string Text = "Text";
			private const string StructuredText = "StructuredText";
			private const string StructTextMimeType = "StructTextMimeType";
			private const string MediaTypeId = "MediaTypeId";
			private const string ThreadId = "ThreadId";

			private ILogger log;
			private IUnityContainer container;
			private IRequestChainOfCommandController requestChainOfCommandController;
			/// <summary>
			/// Set by the first SendHistoricRequest and null until then.
			/// </summary>
			private string idChainOfCommand;

			/// <summary>
			/// Builds the shared attribute list once for all instances, and every history request
			/// sends this same list.
			/// </summary>
			static SmsViewModel()
			{
				Torravan.Platform.Contacts.Protocols.ContactServer.StringList myListAttributes = new Torravan.Platform.Contacts.Protocols.ContactServer.StringList();
				myListAttributes.Add(OwnerId);
				myListAttributes.Add(StartDate);
				myListAttributes.Add(AllAttributes);
				myListAttributes.Add(TypeId);
				myListAttributes.Add(SubtypeId);
				myListAttributes.Add(MediaTypeId);
				myListAttributes.Add(Text);
				myListAttributes.Add(StructuredText);
				myListAttributes.Add(StructTextMimeType);
				myListAttributes.Add(ThreadId);
				listAttributes = myListAttributes;
			}

			ObservableCollection<ISmsMessage> messagesCollection;
			ObservableCollection<ISmsThreadMessage> historicMessagesCollection;
			IList<ISmsFromNumber> smsFromNumbers;
			SmsTextStatistics textStatistics;
			IInteractionOpenMedia interactionOpenMedia;
			bool isItPossibleToSendMessage;
			bool isSmsTextOkToSend;
			string outboundNewFromNumber;
			Visibility warningTextVisibility;
			Visibility warningMsgsVisibility;
			string characterRemainingString;
			string warningCharsOverLimitTooltip;
			int defaultIndexSmsFromNumber;
			string theOutboundNewToNumber;
			InteractionContainerType interactionContainerType;

			/// <summary>
			/// Set only when GetPageModeHistoric has to wait for Contact.Id; Release checks it
			/// before unsubscribing.
			/// </summary>
			NotifyCollectionChangedEventHandler notifyCollectionChangedEventHandler;

			/// <summary>
			/// The latest client text converted by CreateSmsMessage, from either the initial
			/// transcript copy or live updates.
			/// </summary>
			ISmsMessage lastClientMessage;
		}
	}
}
