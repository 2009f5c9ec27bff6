using System;
using System.Windows;
using System.ComponentModel;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;

using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Torravan.Desktop.Modules.Outbound.Model;
using Torravan.Desktop.Modules.Outbound.Model.Interactions;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;

namespace Torravan.Desktop.Modules.Outbound.Windows.OutboundReschedule.Toolbar
{
	public class RescheduleToolbarViewModel
		: IRescheduleToolbarViewModel, IButtonStyle, INotifyPropertyChanged
	{
		private readonly IUnityContainer container;
		private readonly ILogger log;
		private readonly IEventAggregator eventAggregator;
		private readonly IInteractionManager interactionManager;
		private readonly IOutboundService outboundService;
		private readonly IOutboundFields outboundFields;

		/// <summary>
		/// This only moves forward from NOT_STARTED. No path in this class sets it back, so one
		/// instance sends at most one successful reschedule, and later calls get back the saved
		/// result.
		/// </summary>
		private RescheduleSteps rescheduleCommandStatus = RescheduleSteps.NOT_STARTED;
		/// <summary>
		/// This holds, in turn, the record created for a new number, the record found in the
		/// updated chain, and the record sent to reschedule. Reusing it on the next call keeps a
		/// repeated request from creating and adding a second record.
		/// </summary>
		private IRecord savedRecord = null;
		/// <summary>
		/// Keys are the display labels built in addPhone, including the type prefix and any _n
		/// suffix. The control's phone list shows the same strings, so SelectedPhoneValue can be
		/// looked up directly.
		/// </summary>
		private Dictionary<string, IRecord> outboundRecordsDictionary = new Dictionary<string, IRecord>();

		private IInteraction interaction;
        private IChainRecord outboundChain;
        private IRecord outboundRecord;
		/// <summary>
		/// This is the contact's time zone. It stays Local until a record's zone resolves, and an
		/// unresolved zone leaves the previous value in place.
		/// </summary>
		private TimeZoneInfo recordTzi = TimeZoneInfo.Local;
		private RescheduleControl rescheduleControl;
		private ObservableCollection<string> phoneNumbers;
		private string selectedPhoneNumber;

		private string currentSelectedPhoneNumber;
		private string currentNewPhoneNumber;
		private PhoneType currentSelectedType;

		/// <summary>
		/// The helpers compare these steps with &lt;, so the declaration order is the contract.
		/// Each error value sits just below the success step it failed to reach. A retry after
		/// ERROR_ADD_RECORD (6) repeats AddRecord because 6 &lt; NEW_RECORD_ADDED (7). A retry
		/// after ERROR_RESCHEDULED_RECORD (11) skips creation, AddRecord and GetChainedRecords, and
		/// repeats only the reschedule. Inserting or reordering values changes which service calls
		/// are repeated.
		/// </summary>
		protected enum RescheduleSteps
		{
			NOT_STARTED,
			STARTED,
			ERROR_NOT_VALID_DATE,
			ERROR_EMPTY_NEW_NUMBER,
			ERROR_CREATE_RECORD,
			NEW_RECORD_CREATED,
			ERROR_ADD_RECORD,
			NEW_RECORD_ADDED,
			ERROR_GET_CHAINED_RECORD,
			CHAIN_UPDATED,
			ERROR_ADDED_RECORD_NOT_FOUND,
			ERROR_RESCHEDULED_RECORD,
			RECORD_RESCHEDULED
		};


		public RescheduleToolbarViewModel(IUnityContainer container,
												 ILogger log,
												 IEventAggregator eventAggregator,
												 IInteractionManager interactionManager,
												 IOutboundFields outboundFields)
		{
			this.container = container;
			this.log = log.CreateChildLogger("RescheduleToolbarViewModel");
			if (log.IsDebugEnabled)
			{
				this.log.Debug("RescheduleToolbarViewModel()");
			}

			this.eventAggregator = eventAggregator;
			this.interactionManager = interactionManager;
			this.outboundFields = outboundFields;

			IEnterpriseServiceProvider genServiceProvider = container.Resolve<IEnterpriseServiceProvider>();
			if (genServiceProvider != null)
			{
				// This stays null when no service provider is resolved.
				outboundService = genServiceProvider.Resolve<IOutboundService>("outboundService");
			}

			PhoneNumbers = new ObservableCollection<string>();
		}

		public IInteraction Interaction
		{
			get { return interaction; }
			set
			{
				if (interaction != value)
				{
					interaction = value;

					updateFromInteraction();
					OnPropertyChanged("Interaction");
				}
			}
		}

		public IRecord OutboundRecord
		{
			get { return outboundRecord; }
			set
			{
				if (outboundRecord != value)
				{
					outboundRecord = value;

					updateFromRecord();

					OnPropertyChanged("OutboundRecord");
				}
			}
		}


		public IChainRecord OutboundChain
		{
			get { return outboundChain; }
			set
			{
				// There is no equality check, so every assignment rebuilds from the chain.
				// PhoneNumbers is not cleared, so addPhone's duplicate checks are what keep
				// repeated assignments from listing a record twice.
				outboundChain = value;
				updateFromChain();

				OnPropertyChanged("OutboundChain");
			}
		}

		OutboundOptions outboundOptions = null;

		/// <summary>
		/// Return the RescheduleToolbarViewModel Control
		/// </summary>
		public RescheduleControl RescheduleControl
		{
			get { return rescheduleControl; }
			set
			{
				if (value != rescheduleControl)
				{
					rescheduleControl = value;
					OnPropertyChanged("RescheduleControl");
				}
			}
		}

		/// <summary>
		/// Numbers of the phones from the Chain
		/// </summary>
		public ObservableCollection<string> PhoneNumbers
		{
			get { return phoneNumbers; }
			set
			{
				if (value != phoneNumbers)
				{
					phoneNumbers = value;
					OnPropertyChanged("PhoneNumbers");
				}
			}
		}

		/// <summary>
		/// Number of the current selected phone number
		/// </summary>
		public string SelectedPhoneNumber
		{
			get { return selectedPhoneNumber; }
			set
			{
				if ((value != selectedPhoneNumber))
				{
					selectedPhoneNumber = value;
					OnPropertyChanged("SelectedPhoneNumber");
				}
			}
		}

		/// <summary>
		/// Number of the current chanined selected phone number
		/// </summary>
		public string CurrentSelectedPhoneNumber
		{
			get { return currentSelectedPhoneNumber; }
			set
			{
				if (value != currentSelectedPhoneNumber)
				{
					currentSelectedPhoneNumber = value;
					OnPropertyChanged("CurrentSelectedPhoneNumber");
				}
			}
		}

		/// <summary>
		///  Current new phone number to call (or new personal callback phone number)
		/// </summary>
		public string CurrentNewPhoneNumber
		{
			get { return currentNewPhoneNumber; }
			set
			{
				if (value != currentNewPhoneNumber)
				{
					currentNewPhoneNumber = value;
					OnPropertyChanged("CurrentNewPhoneNumber");
				}
			}
		}

		public PhoneType CurrentSelectedType
		{
			get { return currentSelectedType; }
			set
			{
				if (value != currentSelectedType)
				{
					currentSelectedType = value;
					OnPropertyChanged("CurrentSelectedType");
				}
			}
		}

		/// <summary>
		/// Calls when the view is loaded in the visual tree.
		/// </summary>
		public void Load()
		{
		}

		/// <summary>
		/// Calls when the view is removed from the visual tree.
		/// </summary>
		public void Unload()
		{
			unregisterInteraction();
			// Unsubscribing goes through the Interaction property, so it must happen before the
			// property is cleared, or the handler stays attached.
			Interaction = null;
		}

		/// <summary>
		/// Calls after the instantiation of the concrete ToolbarViewModel by the MEF.
		/// It refreshes the view from the parameters stored as a UserDataObject in the Interaction instance.
		/// </summary>
		public void InitializeParameters()
		{
			// RescheduleControl must already be set; both branches dereference it.
			if ((Interaction != null) && (Interaction.UserData != null))
			{
				// parameters from a previous instance of this view or another view model
				if (Interaction.UserData.ContainsKey("RescheduleToolbarViewModel") && Interaction.UserData["RescheduleToolbarViewModel"] != null)
				{
					RescheduleToolbarViewModel vmode = Interaction.UserData["RescheduleToolbarViewModel"] as RescheduleToolbarViewModel;
					// The stored instance is this one, so there is nothing to copy and nothing to
					// store again.
					if (vmode == this)
						return;

					RescheduleControl.SelectedDateTime = vmode.RescheduleControl.SelectedDateTime;
					RescheduleControl.PersonalCallback = vmode.RescheduleControl.PersonalCallback;
					RescheduleControl.AddPhoneAsNewNumber = vmode.RescheduleControl.AddPhoneAsNewNumber;
					RescheduleControl.SavedSelectedPhoneValue = vmode.CurrentSelectedPhoneNumber;
					RescheduleControl.SavedNewPhoneNumber = vmode.CurrentNewPhoneNumber;
					RescheduleControl.SavedSelectedTypeValue = vmode.CurrentSelectedType;
					
					RescheduleControl.SelectedFromValue = vmode.RescheduleControl.SelectedFromValue;
					RescheduleControl.SelectedUntilValue = vmode.RescheduleControl.SelectedUntilValue;
				}
				else
				{
					// A default date means the control was never initialized. Any other date is
					// left as the agent set it.
					if (RescheduleControl.SelectedDateTime == default(DateTime))
					{
                        // The default is 30 minutes ahead in the contact's zone, with seconds
                        // dropped. For example, a local 14:07:42 with a contact zone three hours
                        // behind gives 11:37:00. The value is remembered so updateFromRecord can
                        // tell whether the date has been changed.
                        DateTime tmpdt = TimeZoneInfo.ConvertTime(DateTime.Now.AddMinutes(30), recordTzi);
                        dateTimeInitializedValue = new DateTime(tmpdt.Year, tmpdt.Month, tmpdt.Day, tmpdt.Hour, tmpdt.Minute, 0);
                        RescheduleControl.SelectedDateTime = dateTimeInitializedValue;
						
						RescheduleControl.PersonalCallback = false;
						RescheduleControl.AddPhoneAsNewNumber = false;
						RescheduleControl.NewPhoneNumber = "";
						RescheduleControl.SelectedTypeValue = default(PhoneType);
					}
				}

				// The last instance to initialize becomes the one that a later instance copies
				// from.
				Interaction.UserData["RescheduleToolbarViewModel"] = this;
			}
		}

		/// <summary>
		/// Calls when the interaction is destroyed or when the parameters of the view has to be saved.
		/// It synchronizes the parameters of the view to the UserDataObject in the Interaction instance.
		/// </summary>
		public void SaveParameters()
		{
			SaveParameters(null);
		}

		public void SaveParameters(IInteractionsBundle bundle)
		{
			if (Interaction != null)
			{
				// sauvegarde globale de la valeur des UI controls..... au cas ou?
				
				if (
					 Interaction.UserData != null 
					 && Interaction.UserData.ContainsKey("RescheduleToolbarViewModel")
					 && Interaction.UserData["RescheduleToolbarViewModel"] != null
				   )
				{
					// The stored view model may be another instance. Its control's current entries
					// are copied into this instance's Current properties, which a later instance
					// restores from.
					RescheduleToolbarViewModel vmode = Interaction.UserData["RescheduleToolbarViewModel"] as RescheduleToolbarViewModel;
					if (vmode.RescheduleControl != null)
					{
						CurrentSelectedPhoneNumber = vmode.RescheduleControl.GetSelectedPhoneNumber(); 
						CurrentNewPhoneNumber = vmode.RescheduleControl.GetNewNumberToAdd();
						CurrentSelectedType = vmode.RescheduleControl.GetNewPhoneNumberSelectedType();					 	
					}
				}

				IInteractionPreview ipreview = Interaction as IInteractionPreview;
				// The preview's flag is written, and its possible actions refreshed, only when the
				// control's Rescheduled value differs from it.
				if (ipreview != null && RescheduleControl.Rescheduled != ipreview.IsRecordRescheduled)
				{
					ipreview.IsRecordRescheduled = RescheduleControl.Rescheduled;
                    ipreview.UpdatePossiblesAfterRescheduledChanged();
				}

				
				if (bundle != null && bundle.Interactions != null)
				{
					 // all the interactions from the bundle share the same parameters
					 // so they can find the status of the view... reschedule or not
					 foreach (IInteraction i in bundle.Interactions)
					 {
						 if (i is IInteractionPreview)
						 {
							 if (i.UserData != null)
							 {
								 i.UserData["RescheduleToolbarViewModel"] = this;
								 break;
							 }
						 }
					 }
				}                 
			}
		}

		/// <summary>
		/// Using result. Can't return OutboundRecord
		/// </summary>
		/// <param name="recordToReschedule"></param>
		/// <returns></returns>
		public bool RescheduleRecord(out IRecord recordToReschedule)
		{
			RescheduleResult rr = RescheduleRecordWithResult(out recordToReschedule);
			if (rr == RescheduleResult.RescheduleOK)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Using result. Can return OutboundRecord
		/// </summary>
		/// <param name="recordToReschedule"></param>
		/// <returns></returns>
		public RescheduleResult RescheduleRecordWithResult(out IRecord recordToReschedule)
		{
			log.Debug("[.Outbound.Reschedule.] RescheduleRecord... rescheduleCommandStatus = " + this.rescheduleCommandStatus);
			if (this.savedRecord != null)
			{
				log.Debug("[.Outbound.Reschedule.]... savedRecord = [" + this.savedRecord.PhoneNumber + ", " + this.savedRecord.PhoneNumberType + ", " + this.savedRecord.DailyFrom + ", " + this.savedRecord.DailyUntil + "]");
			}

			// Both conditions are required. After a record has been rescheduled, repeat calls hand
			// back that same record without contacting the service. If the reschedule finished
			// with no record, the status check below rejects the main branch and the method
			// returns RescheduleOK with a null record.
			if ((this.savedRecord != null) && (this.rescheduleCommandStatus == RescheduleSteps.RECORD_RESCHEDULED))
			{
				// if there is an innteraction the chain has not been added on click, but AFTER the call to open the interaction or after call to RescheduleRecord
				// it means that... if question about reschedule and cancel... Rescheduled = savedRecord and NOT null
				log.Debug("[.Callback.Reschedule.]... rescheduleCommandStatus = RECORD_RESCHEDULED and savedRecord not null... reschedule already done through a previous chain of command... return the scheduled record.");
				recordToReschedule = this.savedRecord;
				return RescheduleResult.RescheduleOK;
			}


			// Any other status means an earlier call stopped part way. It is kept so the helpers
			// below resume at the first step not yet completed.
			if (this.rescheduleCommandStatus == RescheduleSteps.NOT_STARTED)
			{
				this.rescheduleCommandStatus = RescheduleSteps.STARTED;
			}

			// by default... reschedule will be called on current record
			// in most cases OutboundRecord will be null... only Attemps with no Chains will keep it
			recordToReschedule = null;


			// Nothing is validated or sent unless the control exists, Rescheduled is set, and the
			// chain has a device. Every other case falls through to the logging branch and reports
			// RescheduleOK with a null record.
			if (    (this.RescheduleControl != null) 
			     && (this.RescheduleControl.Rescheduled)
				 && (this.rescheduleCommandStatus != RescheduleSteps.RECORD_RESCHEDULED)
				 && (this.OutboundChain != null) 
				 && (this.OutboundChain.Device != null))
			{
				// for this interaction... rescheduled is reset at each call of this method which checks the rescheduled status
					// if it has to be rescheduled and if it can (call to reschedule already done in the chain of command?)
				// because InteractionPreview.Rescheduled is a boolean (true or false), but when question asked to reschedule or cancel it' s true or false or null or other
				// InteractionPreview.Rescheduled = true in one chain of command may be false or null or true in another one
					// if by default ... record is not rescheduled...Rescheduled.true automaticaly set in constructor of the Control

				DateTime dttmp = this.RescheduleControl.SelectedDateTime;
				if (!RescheduleControl.DateTextBoxIsValidFormat)
				{
					// Alert to reenter... instead of gettng control to do but without alert
					// sauf que le control peut aussi être utilisé ailleurs... 
					// donc mieux vaut faire le test dans le control aussi
					log.Debug("[.Callback.Reschedule.]... Date entered in DateTextBox is NOT valid format!");
					this.eventAggregator.GetEvent<AlertEvent>().Publish(
						new AlertWarning(interaction.CaseId)
							{
								Id = "Outbound.RescheduleControl.Error.DateIsNotValid",
								Target = "Text"
							}
						);

					this.rescheduleCommandStatus = RescheduleSteps.ERROR_NOT_VALID_DATE; // recall of all the chain.... with don'ts
					return RescheduleResult.RescheduleError;
				}
				else
				{
					log.Debug("[.Callback.Reschedule.]... Date entered in DateTextBox is valid format...");
					if (!RescheduleControl.DateIsValid)
					{
						// Alert to reenter... instead of gettng control to do but without alert
						// sauf que le control peut aussi être utilisé ailleurs... 
						// donc mieux vaut faire le test dans le control aussi
						log.Debug("[.Outbound.Reschedule.]... Date entered in DateTextBox is NOT valid (date in the past)!");
						this.eventAggregator.GetEvent<AlertEvent>().Publish(
							new AlertWarning(interaction.CaseId)
							{
								Id = "Outbound.RescheduleControl.Error.SelectedDateIsInThePast",
								Target = "Text"
							}
							);
						this.rescheduleCommandStatus = RescheduleSteps.ERROR_NOT_VALID_DATE; // recall of all the chain.... with don'ts
						return RescheduleResult.RescheduleError;
					}
					else
					{
						string PhoneNumberInChain = null;

						// new phone number to add to the list of phone number of the Chain... so it will be added to the list
						if (this.RescheduleControl.AddPhoneAsNewNumber)
						{
							// if new record already created from first call with don't OR if there was an error on this step
							// do we want to recall to add a record with the same number to the list ... how to ensure that operation will be the same?
							// can't create a record and add it to the chain twice in the same field...
							// PhoneNumber if updated at the creation of the record... in order to give a different number at each call of RescheduleRecord...

							string newPhoneNumberToAdd = this.RescheduleControl.GetNewNumberToAdd();
							if (string.IsNullOrEmpty(newPhoneNumberToAdd))
							{
								// Alert to reenter number to add
								// sauf que le control peut aussi être utilisé ailleurs... 
								log.Debug("[.Outbound.Reschedule.]... AddPhoneAsNewNumber = true BUT NewPhoneNumber is empty!");
								this.eventAggregator.GetEvent<AlertEvent>().Publish(
									new AlertWarning(interaction.CaseId)
									{
										Id = "Outbound.RescheduleControl.Error.NewPhoneNumberIsEmpty",
										Target = "Text"
									}
								);

								this.rescheduleCommandStatus = RescheduleSteps.ERROR_EMPTY_NEW_NUMBER; // recall of all the chain.... with don'ts
								return RescheduleResult.RescheduleError;
							}

							// WE GOT THE NEW PHONE NUMBER TO ADD TO THE CHAIN!

							IRecord newRecordToAdd = null;

							// A repeated call for the same request arrives here with savedRecord
							// set to the created record. The helper then updates that record
							// instead of asking the service for another one.
							if (!this.outboundServiceCreateNewRecord(newPhoneNumberToAdd, out newRecordToAdd))
							{
								// may be 2 "reasons": critical error, so Stop and recall all with don'ts 
								// or numbers has not been entered initialiy....
								// try to find the number as soon as possible... add it...
								return RescheduleResult.RescheduleError;
							}

							PhoneNumberInChain = null;
							if (newRecordToAdd != null)
							{
								PhoneNumberInChain = newRecordToAdd.PhoneNumber;
							}

							if (!this.outboundServiceAddNewRecordToChain(newRecordToAdd))
							{
								return RescheduleResult.RescheduleError;
								// error: so Stop and recall all with don'ts  OR  (not already called and not so sure to complete... start a new reschedule without don'ts
							}

							// CHAIN UPDATED... WE HAVE TO RESTART WITH THE UPDATED CHAIN
							if (!this.outboundServiceUpdateChainedRecords(PhoneNumberInChain, out recordToReschedule))
							{
								// may be 2 "reasons": critical error, so Stop and recall all with don'ts 
								// or new record can't be found (strange we just added it... )  or a reschedule with don's already done
								return RescheduleResult.RescheduleError;
							}
						}
						else
						{
							// DO NOT ADD A NEW RECORD TO THE CHAIN OF COMMAND
							log.Debug("[.Outbound.Reschedule.]... do not add a new Record to the chain (AddPhoneAsNewNumber = " + this.RescheduleControl.AddPhoneAsNewNumber + ", NewPhoneNumber = " + this.RescheduleControl.GetNewNumberToAdd() + ") ");
							recordToReschedule = null;
							if ((!string.IsNullOrEmpty(this.RescheduleControl.SelectedPhoneValue) && (outboundRecordsDictionary.ContainsKey(this.RescheduleControl.SelectedPhoneValue))))
							{
								recordToReschedule = outboundRecordsDictionary[this.RescheduleControl.SelectedPhoneValue];
								PhoneNumberInChain = this.RescheduleControl.SelectedPhoneValue;
							}
							else
							{
								log.Debug("[.Outbound.Reschedule.]...SelectedPhoneValue empty or not in outboundRecordsDictionary, SelectedPhoneValue = " + this.RescheduleControl.SelectedPhoneValue);
							}							
						}

						// This covers both a selected label that is not in the dictionary and a
						// chain lookup that produced no record.
						if (recordToReschedule == null) // by default
						{
							recordToReschedule = OutboundRecord;
							PhoneNumberInChain = SelectedPhoneNumber;
							log.Debug("[.Outbound.Reschedule.]... recordToReschedule == null... reschedule on current record");
						}

						if (recordToReschedule == null)
						{
							log.Debug("[.Outbound.Reschedule.]... Record NOT Rescheduled... recordToReschedule = null!");
							return RescheduleResult.RescheduleOK;
						}

						// READY TO ASK FOR THE RESCHEDULE OF THE chained record

						// may be 2 "reasons": critical error, so Stop and recall all with don'ts 
						// or timeout... to be recalled on best conditions.... totally new action which can be automaticaly donearid in a chain of command? Not with error whe call reschedule twice?
						RescheduleResult rr = this.outboundServiceRescheduleRecordWithResult(recordToReschedule);
						if (rr != RescheduleResult.RescheduleOK)
						{
							return rr;
						}
					} // date ok
				}
			}
			else
			{
				if (this.RescheduleControl == null)
				{
					log.Debug("[.Outbound.Reschedule.]... Record NOT Rescheduled... RescheduleControl = null!");
				}
				else
				{
					if (!this.RescheduleControl.Rescheduled)
					{
						log.Debug("[.Outbound.Reschedule.]... Record NOT Rescheduled... RescheduleControl.Rescheduled = false!");
					}


					DateTime dttmp = this.RescheduleControl.SelectedDateTime;
					log.Debug("[.Outbound.Reschedule.]... Record NOT Rescheduled... rescheduleCommandStatus = " + this.rescheduleCommandStatus);

				}

				if (this.OutboundChain == null)
				{
					log.Debug("[.Outbound.Reschedule.]... Record NOT Rescheduled... OutboundChain = null!");
				}
				else 
				{
					if (this.OutboundChain.Device == null)
					{
						log.Debug("[.Outbound.Reschedule.]... Record NOT Rescheduled... OutboundChain.Device = null!");
					}
				}
			}

			return RescheduleResult.RescheduleOK; // recordToReschedule is not null or null... (normally)
		}



		/// <summary>
		/// Style of the buttons for the Interaction Toolbar (foreground and background colors)
		/// </summary>
		public ButtonStyle ButtonStyle
		{
			get { return buttonStyle; }
			set
			{
				if (buttonStyle != value)
				{
					buttonStyle = value;

					OnPropertyChanged("ButtonStyle");
				}
			}
		}

		#region Implementation of INotifyPropertyChanged

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion

		private void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		private void registerInteraction()
		{
			if (Interaction != null)
			{
				Interaction.PropertyChanged += interaction_PropertyChanged;
			}
		}

		private void unregisterInteraction()
		{
			if (Interaction != null)
			{
				Interaction.PropertyChanged -= interaction_PropertyChanged;
			}
		}

		private DateTime dateTimeInitializedValue;
		/// <summary>
		/// This runs only when a different interaction is assigned. RescheduleControl must already
		/// be set, because this path dereferences it.
		/// </summary>
		private void updateFromInteraction()
		{
			registerInteraction();
			if (Interaction != null)
			{
				outboundOptions = OutboundOptions.CreateNewInstance(Interaction.ContextualConfigManager);

				// The flag is reset first so a previous personal-only setting does not carry over.
				// If the list has exactly one type "campaign", the personal checkbox is hidden. If
				// it has exactly one "personal", a personal callback is forced and is the only
				// choice. A null, empty or longer list leaves the checkbox visible and unforced.
				RescheduleControl.IsPersonalCallbackOnlyChoice = false;

				// personal only? => GeneralContacts
				if ((outboundOptions.OutboundCallbackTypes != null) 
					&& (outboundOptions.OutboundCallbackTypes.Length == 1) 
					&& (outboundOptions.OutboundCallbackTypes[0] == "campaign"))
				{
					// remove 
					RescheduleControl.IsPersonalCallbackCheckBoxVisible = false;
				}
				else
				{
					if ((outboundOptions.OutboundCallbackTypes != null)
						 && (outboundOptions.OutboundCallbackTypes.Length == 1)
						 && (outboundOptions.OutboundCallbackTypes[0] == "personal"))
					{
						RescheduleControl.IsPersonalCallbackOnlyChoice = true;
						RescheduleControl.PersonalCallback = true;
					}

					RescheduleControl.IsPersonalCallbackCheckBoxVisible = true;					
				}

				// The chain is loaded before InitializeParameters so the record's zone is already
				// in recordTzi when the default date is computed.
				OutboundChain = Interaction.OutboundChainRecord;
				InitializeParameters(); // along with getting OutboundChain (instead of call in interaction toolbar)...
			}
		}

		// get the chained records
		private void updateFromChain()
		{
			if ((OutboundChain != null) && (OutboundChain.Records != null) && (OutboundChain.Records.Count > 0))
			{
				foreach (IRecord currentRecord in OutboundChain.Records)
				{
					// Display only the chained record
					if (currentRecord != null && !string.IsNullOrEmpty(currentRecord.PhoneNumber))
					{
						addPhone(currentRecord);
					}
				}

				// it seems that if reschedule has been done => the record with RecordHandle (selected from chain) returned has DailyFrom/DailyUntil set to 0!!!!
				// so be sure that not rescheduled.... otherwise
				// reset the current record with OutboundRecord from Interaction
				if (this.OutboundRecord == null)
				{
					// The dictionary is filled by the loop above before the record is set, so
					// updateFromRecord can match the record to its label. Count > 0 is checked
					// above, so MoveNext lands on the first entry, which may still be null.
					System.Collections.Generic.IEnumerator<IRecord> en = OutboundChain.Records.GetEnumerator();
					en.MoveNext();
					OutboundRecord = en.Current;
				}

				if (RescheduleControl != null)
				{
					RescheduleControl.PhonesSource = PhoneNumbers;

					// init the control with the value of SelectedPhoneNumber if not initialized
					if ((RescheduleControl.SelectedPhoneValue == null) && (SelectedPhoneNumber != null))
					{
						RescheduleControl.SelectedPhoneValue = SelectedPhoneNumber;
					}

					// to update the control if the selected value is this value is wrong
					RescheduleControl.UpdatePhonesSourceOrNewPhone();
				}
			}
		}


		private void updateFromRecord()
		{
			if (OutboundRecord != null)
			{
				log.Debug("[.Outbound.Reschedule.TZ.] updateFromRecord... OutboundRecord.TimeZone = " + OutboundRecord.TimeZone);
				log.Debug("[.Outbound.Reschedule.TZ.] updateFromRecord... OutboundRecord.TimeZoneOffset = " + OutboundRecord.TimeZoneOffset);

				TimeZoneInfo newTimeZoneInfo = OutboundHelper.GetTimeZoneInfo(OutboundRecord.TimeZone, OutboundRecord.TimeZoneOffset);
				if (newTimeZoneInfo != null && newTimeZoneInfo != recordTzi)
				{
					recordTzi = newTimeZoneInfo;

					log.Debug("[.Outbound.Reschedule.TZ.] updateFromRecord... OutboundRecord.TimeZoneOffset = " + OutboundRecord.TimeZoneOffset + " >> set TimeZoneInfo to " + newTimeZoneInfo.ToString());

					if (RescheduleControl != null)
					{
						RescheduleControl.RecordTZOffset = OutboundRecord.TimeZoneOffset;
						RescheduleControl.recordTzi = recordTzi;
						RescheduleControl.UpdateCalendarBlackOutDates();

						// dateTimeInitializedValue acts as a marker. If the control still shows
						// the untouched default, the date is recomputed for the new zone; a date
						// the agent picked differs and is kept.
						if (dateTimeInitializedValue == RescheduleControl.SelectedDateTime)
						{
                            DateTime tmpdt = TimeZoneInfo.ConvertTime(DateTime.Now.AddMinutes(30), recordTzi);
                            dateTimeInitializedValue = new DateTime(tmpdt.Year, tmpdt.Month, tmpdt.Day, tmpdt.Hour, tmpdt.Minute, 0);
							RescheduleControl.SelectedDateTime = dateTimeInitializedValue;
						}

						RescheduleControl.UpdateLocalTimeTooltip();
					}
				}
				else if (newTimeZoneInfo == null)
				{
					log.Debug("[.Outbound.Reschedule.TZ.] updateFromRecord... TimeZoneInfo not found from OutboundRecord.TimeZoneOffset = " + OutboundRecord.TimeZoneOffset);
				}
				else
				{
					log.Debug("[.Outbound.Reschedule.TZ.] updateFromRecord... TimeZoneInfo found from OutboundRecord.TimeZoneOffset = " + OutboundRecord.TimeZoneOffset + " but same as previous one " + newTimeZoneInfo.ToString());
				}


				// if current record belongs to chain ... ensure that SelectedPhoneNumber of the record is the current one
				if ((outboundRecordsDictionary.ContainsValue(OutboundRecord)))
		        {
					foreach(KeyValuePair<string, IRecord> entry in outboundRecordsDictionary)
					{
						if (entry.Value == OutboundRecord)
						{
							this.SelectedPhoneNumber = entry.Key;
							if (this.RescheduleControl != null)
							{
								this.RescheduleControl.SelectedPhoneValue = this.SelectedPhoneNumber;
							}
							return;
					 	}
					} 
				}
			}
		}

		// Get the TimeZone and the Number
		private void addPhone(IRecord currentRecord)
		{
			if (currentRecord == null)
			{
					log.Error("Record is null");
					return;
			}

			string phone = currentRecord.PhoneNumber;
			if (phone == null)
			{
				phone = "";
			}

			// Get the phone type from the fields of the record
			string phoneTypeStr = "";
			try
			{
				if (currentRecord.SystemFields != null && outboundFields != null)
				{
					foreach (string key in currentRecord.SystemFields.Keys)
					{
						OutboundField outboundField = outboundFields.GetOutboundField(key);
						if (outboundField != null && outboundField.cfgField != null)
						{
							if (outboundField.cfgField.FieldType == CfgFieldType.CFGFTPhoneType)
							{
								if (currentRecord.SystemFields[key] is int)
								{
									phoneTypeStr = OutboundFieldsConversion.IntToPhoneTypeString(
															  (int)currentRecord.SystemFields[key]);
								}
								// The loop stops at the first phone-type field even when its value
								// is not an int.
								break;
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				// A failure here only drops the type prefix; the number is still listed.
				log.Error("Exception while getting the phone type", e);
			}

			if (!string.IsNullOrEmpty(phoneTypeStr))
			{
				phone = string.Format("{0} - {1}", phoneTypeStr, phone);
			}

			if (PhoneNumbers != null)
			{
				if (!PhoneNumbers.Contains(phone))
				{
					PhoneNumbers.Add(phone);

					if ((outboundRecordsDictionary != null) && (!outboundRecordsDictionary.ContainsKey(phone)))
					{
						outboundRecordsDictionary.Add(phone, currentRecord);
					}
				}
				else
				{
					// may be the same field with the same number and timezone... different record which we can't call twice at the same time...
					// anyway update can be done twice

					// +add suffix for not same record with the same field
					// but with the same Handle????? then... we do not add it twice!
					// but with the same ID????? then... we do not duplicate it...

					if  ((currentRecord.RecordHandle == -1) && (currentRecord.RecordID == -1))
					{
						return;	
					}

					if (currentRecord.RecordID != -1)
					{
						foreach (IRecord rcrd in outboundRecordsDictionary.Values)
						{
							if (rcrd.RecordID == currentRecord.RecordID)
							{
								return;		
							}
						}
					}
					else
					{
						foreach (IRecord rcrd in outboundRecordsDictionary.Values)
						{
							if (rcrd.RecordHandle == currentRecord.RecordHandle)
							{
								return;		
							}
						}
					}


					// new record (new RecordHandle or no RecordHandle but new RecordID... or nethier Hanlde nor ID)... insert with _#
					int index = 2;
					while (PhoneNumbers.Contains(phone  +  "_" + index.ToString()))
					{
						index++;
					}
					string numberedPhone = phone  +  "_" + index.ToString();
					PhoneNumbers.Add(numberedPhone);
					outboundRecordsDictionary[numberedPhone] = currentRecord;
				}
			}
			else
			{
				log.Error("PhoneNumbers is null... Can't add phone");
			}
		}

		/// <summary>
		/// Only the first two characters are read, as hours; minutes are ignored, so "09:30" gives
		/// 32400 seconds. A null string or one shorter than two characters throws, and unparsable
		/// hours give 0.
		/// </summary>
		protected int convertTimeStringToInt(string time)
		{
			string hours = time.Substring(0, 2);
			int iHours = 0;
			int.TryParse(hours, out iHours);
			return (iHours * 60 * 60);
		}



		// CALLBACK VERSION
		protected bool outboundServiceCreateNewRecord(string newPhoneNumber, out IRecord newRecord)
		{
			bool createNew = false;

			if (this.savedRecord == null)
			{
				log.Debug("[.Outbound.Reschedule.]... AddPhoneAsNewNumber = true AND savedRecord = null... new Record should be created!");
				createNew = true;
			}
			else
			{
				if (outboundRecordsDictionary.ContainsValue(this.savedRecord))
				{
					// ici on est face a un Record actif
					log.Debug("[.Outbound.Reschedule.]... AddPhoneAsNewNumber = true AND savedRecord is one of the original chained records... new Record should be created!");
					createNew = true;
				}
				else
				{
					// savedRecord ayant été créé, contient toute l'oelement
					// donc pas de updates si modif des timezones... et fields... à partir du Record actif...
					// il faudrait updater accordingly.... ici

					if (this.savedRecord.PhoneNumber == newPhoneNumber)
					{
						log.Debug("[.Outbound.Reschedule.]... AddPhoneAsNewNumber = true AND savedRecord has same number as current new number... do not create new record... just update attributs if diffents");	
					}
					else
					{
						log.Debug("[.Outbound.Reschedule.]... AddPhoneAsNewNumber = true AND savedRecord has NOT same number as current new number... do not create new record... just update number and attributs if diffents");
						this.savedRecord.PhoneNumber = newPhoneNumber;
					}

					if (this.savedRecord.PhoneNumberType != this.RescheduleControl.SelectedTypeValue)
					{
						this.savedRecord.PhoneNumberType = this.RescheduleControl.SelectedTypeValue;	
					}
					// The daily window is stored as whole seconds since midnight, so a From value
					// of 08:30 gives 30600.
					if (this.savedRecord.DailyFrom != (int)this.RescheduleControl.SelectedFromValue.TotalSeconds)
					{
						this.savedRecord.DailyFrom = (int)this.RescheduleControl.SelectedFromValue.TotalSeconds;
					}
					if (this.savedRecord.DailyUntil != (int)this.RescheduleControl.SelectedUntilValue.TotalSeconds)
					{
						this.savedRecord.DailyUntil = (int)this.RescheduleControl.SelectedUntilValue.TotalSeconds;
					}
				    log.Debug("[.Outbound.Reschedule.]... savedRecord [" + this.savedRecord.PhoneNumber + ", " + this.savedRecord.PhoneNumberType + ", " + this.savedRecord.DailyFrom + ", " + this.savedRecord.DailyUntil + "]");
				}
			}

			if (createNew)
			{
				log.Debug("[.Outbound.Reschedule.]... outboundService.CreateRecord...");
				newRecord = this.outboundService.CreateRecord(OutboundChain);
				if (newRecord == null)
				{
					log.Debug("[.Outbound.Reschedule.]... outboundService.CreateRecord returns null");
					this.eventAggregator.GetEvent<AlertEvent>().Publish(
						new AlertWarning(interaction.CaseId)
						{
							Id = "Outbound.RescheduleControl.Error.CreateRecordFails",
							Target = "Text"
						});

					this.rescheduleCommandStatus = RescheduleSteps.ERROR_CREATE_RECORD; // recall of all the chain.... with don'ts
					return false;
				}

				// Zone and fields are copied from the active record so the new number is called in
				// the same contact time zone. Without an active record, the new record keeps
				// whatever CreateRecord gave it.
				if (OutboundRecord != null)
				{
					log.Debug("[.Outbound.Reschedule.]... New record initialized with Active record properties ");
					newRecord.ContactMediaType = OutboundRecord.ContactMediaType;
					newRecord.TimeZone = OutboundRecord.TimeZone;
					newRecord.TimeZoneOffset = OutboundRecord.TimeZoneOffset;

					if (OutboundRecord.CustomFields != null)
					{
						newRecord.CustomFields = OutboundRecord.CustomFields;
					}

					if (OutboundRecord.SystemFields != null)
					{
						newRecord.SystemFields = OutboundRecord.SystemFields;
					}
				}
				else
				{
					log.Debug("[.Outbound.Reschedule.]... OutboundRecord == null... can't initialize new record");
				}

				// just in case not initialized from outboundRecord
				// if outboundRecord
				newRecord.PhoneNumber = newPhoneNumber;
				newRecord.PhoneNumberType = this.RescheduleControl.SelectedTypeValue;

				// A new record starts with the full-day window of 0 to 86399 seconds (23:59:59).
				// The window chosen in the control is applied later in
				// outboundServiceUpdateChainedRecords, after the record has been read back from
				// the chain.
				TimeSpan fromTotalSeconds = new TimeSpan(0, 0, 0);
				TimeSpan tillTotalSeconds = new TimeSpan(23, 59, 59);
				newRecord.DailyFrom = (int)fromTotalSeconds.TotalSeconds;
				newRecord.DailyUntil = (int)tillTotalSeconds.TotalSeconds;

				log.Debug("[.Outbound.Reschedule.]... NewRecord [" + newPhoneNumber + ", " + newRecord.PhoneNumberType + ", " + newRecord.DailyFrom + ", " + newRecord.DailyUntil + "]... DEFAULT From/Till to get new record when calling GetChainedRecords !!");

				// Status and savedRecord are set together. A later call finds savedRecord outside
				// the dictionary and takes the reuse path.
				this.rescheduleCommandStatus = RescheduleSteps.NEW_RECORD_CREATED;
				this.savedRecord = newRecord;
			}
			else
			{
				newRecord = this.savedRecord;
			}

			return true;
		}


		protected bool outboundServiceAddNewRecordToChain(IRecord newRecord)
		{
			// This is skipped once the status reaches NEW_RECORD_ADDED or any later step, so the
			// record is added to the chain at most once. ERROR_ADD_RECORD is below that step, so a
			// failed add is attempted again.
			if (this.rescheduleCommandStatus < RescheduleSteps.NEW_RECORD_ADDED)
			{
				log.Debug("[.Outbound.Reschedule.]... outboundService.AddRecord... Synchron ");
				IEnvelope<IChainRecord> envelope = outboundService.AddRecord(
					OutboundChain.Device, 
					newRecord, 
					null,
					null,
					30000
					);
				// A null envelope is treated as success, and the status still advances.
				if (envelope != null)
				{
					ContextStateType status = envelope.Header.CurrentContext.ContextState;
					if (status == ContextStateType.Error)
					{
						log.Debug("[.Outbound.Reschedule.]... outboundService.AddRecord ERROR: " + envelope.Header.Message);
						this.eventAggregator.GetEvent<AlertEvent>().Publish(
							new AlertWarning(interaction.CaseId)
							{
								Id = "Outbound.RescheduleControl.Error.AddRecordFails",
								Target = "Text",
								Parameters = new object[]{ envelope.Header.Message }
							});

						this.rescheduleCommandStatus = RescheduleSteps.ERROR_ADD_RECORD; // recall of all the chain.... with don'ts
						return false;
					}
				}

				this.rescheduleCommandStatus = RescheduleSteps.NEW_RECORD_ADDED;
			}
			else
			{
				if (this.savedRecord != null)
				{
					log.Debug("[.Outbound.Reschedule.]... New record already added... savedRecord.PhoneNumber = " + savedRecord.PhoneNumber);
				}
				else
				{
					log.Debug("[.Outbound.Reschedule.]... New record already added... savedRecord = NULL");
				}
			}
			return true;
		}

		// add the new node to the chain
		// get the new chain
		protected bool outboundServiceUpdateChainedRecords(string phoneNumberToReschedule, out IRecord recordToReschedule)
		{
			recordToReschedule = null;

			// Below CHAIN_UPDATED the chain is read again. At or above it, including
			// ERROR_ADDED_RECORD_NOT_FOUND, the record saved from the earlier read is reused.
			if (this.rescheduleCommandStatus < RescheduleSteps.CHAIN_UPDATED)
			{
				// Without an active record no read happens and recordToReschedule stays null,
				// which leads to the not-found alert below.
				if (OutboundRecord != null)
				{
					log.Debug("[.Outbound.Reschedule.]... outboundService.GetChainedRecords... Synchron");

					// for the NewRecord... Chained Record returned has no DailyFrom and DailtUntil property... set that the new record is valid for 0-24h
					IEnvelope<IChainRecord> envelope = outboundService.GetChainedRecords(
						OutboundChain.Device, 
						OutboundRecord, 
						null,
						null,
						30000
						);
					if (envelope != null)
					{
						ContextStateType status = envelope.Header.CurrentContext.ContextState;
						if (status == ContextStateType.Error)
						{
							log.Debug("[.Outbound.Reschedule.]... outboundService.GetChainedRecords ERROR: " + envelope.Header.Message);
							this.eventAggregator.GetEvent<AlertEvent>().Publish(
								new AlertWarning(interaction.CaseId)
								{
									Id = "Outbound.RescheduleControl.Error.GetChainedRecordsFails",
									Target = "Text",
									Parameters = new object[] { envelope.Header.Message }
								});

							this.rescheduleCommandStatus = RescheduleSteps.ERROR_GET_CHAINED_RECORD; // recall of all the chain.... with don'ts
							return false;
						}

						IChainRecord outboundChainUpdated = envelope.Body;
						if ((outboundChainUpdated.Records != null) && (outboundChainUpdated.Records.Count > 0))
						{
							// The first record whose number text equals the requested number is
							// taken.
							foreach (IRecord rpass in outboundChainUpdated.Records)
							{
								if (rpass.PhoneNumber == phoneNumberToReschedule)
								{
									log.Debug("[.Outbound.Reschedule.]... new record added found in the updated chain ! ");
									recordToReschedule = rpass;
									break;
								}
								else
								{
									log.Debug("[.Outbound.Reschedule.]... search for the new record added in the updated chain... rc# = " + rpass.PhoneNumber + " != " + phoneNumberToReschedule);
								}
							}
						}
						else
						{
							log.Debug("[.Outbound.Reschedule.]... outboundChainUpdated.Records == null... or outboundChainUpdated.Records.Count = 0");
						}

						// This is set even when no matching record was found. In that case
						// savedRecord is null and the not-found branch below records
						// ERROR_ADDED_RECORD_NOT_FOUND. That value is above CHAIN_UPDATED, so the
						// next call does not read the chain again.
						this.rescheduleCommandStatus = RescheduleSteps.CHAIN_UPDATED;
						savedRecord = recordToReschedule;
						if (savedRecord != null)
						{
							log.Debug("[.Outbound.Reschedule.]... CHAIN_UPDATED... savedRecord.PhoneNumber = " + savedRecord.PhoneNumber);
						}
						else
						{
							log.Debug("[.Outbound.Reschedule.]... CHAIN_UPDATED... savedRecordis null");
						}
					}
				}
				else
				{
					log.Debug("[.Outbound.Reschedule.]... OutboundRecord == null... can't call GetChainedRecords");
				}
			}
			else
			{
				recordToReschedule = this.savedRecord;
				if (this.savedRecord != null)
				{
					log.Debug("[.Outbound.Reschedule.]... Chain already updated... savedRecord.PhoneNumber = " + savedRecord.PhoneNumber);
				}
				else
				{
					log.Debug("[.Outbound.Reschedule.]... Chain already updated... savedRecord = NULL");
				}
			}

			// The control's daily window replaces the full-day default set at creation, so the
			// record sent to Reschedule carries the chosen From and Until.
			if (recordToReschedule != null)
			{
				if (recordToReschedule.DailyFrom != (int)this.RescheduleControl.SelectedFromValue.TotalSeconds)
				{
					recordToReschedule.DailyFrom = (int)this.RescheduleControl.SelectedFromValue.TotalSeconds;
					log.Debug("[.Outbound.Reschedule.]... record[" + recordToReschedule.PhoneNumber + ", From: " + recordToReschedule.DailyFrom + "... From UPDATED after call to GetChainedRecords before call to Reschedule");
				}
				if (recordToReschedule.DailyUntil != (int)this.RescheduleControl.SelectedUntilValue.TotalSeconds)
				{
					recordToReschedule.DailyUntil = (int)this.RescheduleControl.SelectedUntilValue.TotalSeconds;
					log.Debug("[.Outbound.Reschedule.]... record[" + recordToReschedule.PhoneNumber + ", Till: " + recordToReschedule.DailyUntil + "... Till UPDATED after call to GetChainedRecords before call to Reschedule");
				}

				return true;
			}
			else
			{
				log.Debug("[.Outbound.Reschedule.]... new record added NOT found in the updated chain ! ");

				this.eventAggregator.GetEvent<AlertEvent>().Publish(
					new AlertWarning(interaction.CaseId)
					{
						Id = "Outbound.RescheduleControl.Error.NewRecordNotFoundInChain",
						Target = "Text"
					}); 

				this.rescheduleCommandStatus = RescheduleSteps.ERROR_ADDED_RECORD_NOT_FOUND;
				return false;
			}
		}

		protected bool outboundServiceRescheduleRecord(IRecord recordToReschedule)
		{
			RescheduleResult rr = outboundServiceRescheduleRecordWithResult(recordToReschedule);

			return (rr == RescheduleResult.RescheduleOK);
		}

		// call to Reschedule and reinit the state of the chain for the next time
		protected RescheduleResult outboundServiceRescheduleRecordWithResult(IRecord recordToReschedule)
		{
			// Once RECORD_RESCHEDULED is reached, this returns RescheduleOK without calling the
			// service.
			if (this.rescheduleCommandStatus < RescheduleSteps.RECORD_RESCHEDULED)
			{	
				CallBackType cbkType = CallBackType.Campaign;
				if (this.RescheduleControl.PersonalCallback)
				{
					cbkType = CallBackType.Personal;	
				}
				
				log.Debug("[.Outbound.Reschedule.]... RescheduleControl.PersonalCallback = " + this.RescheduleControl.PersonalCallback + " so callback type will be : " + cbkType);
				DateTime dttmp;
				DateTime dtrecordTZtmp;
				DateTime dtutctmp;

				if (recordToReschedule != null)
				{
					dttmp = this.RescheduleControl.SelectedDateTime; // (Contact Time)
					log.Debug("[.Outbound.Reschedule.TZ.]... Record  (RecordHandle: " + recordToReschedule.RecordHandle + " - " + recordToReschedule.PhoneNumber + ") Rescheduled at " + dttmp.ToString() + " (Contact Time) (CallBackType: " + cbkType + ")"); 
					
					// These conversions only feed the log; the service receives SelectedDateTime
					// as entered, in contact time. TimeZoneInfo.ConvertTime throws when the
					// value's Kind contradicts the source zone, or when the time falls in the
					// source zone's skipped hour.
					dtrecordTZtmp = TimeZoneInfo.ConvertTime(dttmp, recordTzi, TimeZoneInfo.Local); // (Local Time)
					log.Debug("[.Outbound.Reschedule.TZ.]... Record  (RecordHandle: " + recordToReschedule.RecordHandle + " - " + recordToReschedule.PhoneNumber + ") Rescheduled at " + dtrecordTZtmp.ToString() + " (Local Time) (CallBackType: " + cbkType + ")"); 

					dtutctmp = TimeZoneInfo.ConvertTime(dttmp, recordTzi, TimeZoneInfo.Utc); // (UTC)
					log.Debug("[.Outbound.Reschedule.TZ.]... Record  (RecordHandle: " + recordToReschedule.RecordHandle + " - " + recordToReschedule.PhoneNumber + ") Rescheduled at " + dtutctmp.ToString() + " (UTC) (CallBackType: " + cbkType + ")"); 
				}

				IEnvelope<IChainRecord> envelope = outboundService.RescheduledRecord(
					OutboundChain.Device, 
					recordToReschedule, 
					RescheduleControl.SelectedDateTime, 
					cbkType,
					null,
					null,
					10000
					);
				// A null envelope counts as success.
				if (envelope != null)
				{
					ContextStateType status = envelope.Header.CurrentContext.ContextState;
					if (status == ContextStateType.Error)
					{
						log.Debug("[.Outbound.Reschedule.]... outboundService.RescheduledRecord ERROR: " + envelope.Header.Message);
						// A header state of -9 is treated as a timeout. The alert then goes to the
						// public section instead of the case, and the caller gets
						// RescheduleTimeout rather than RescheduleError.
						bool isOperationTimeout = (envelope.Header.State == -9);
						if (isOperationTimeout)
						{
							this.eventAggregator.GetEvent<AlertEvent>().Publish(
								new AlertWarning(AlertSection.Public)
								{
									Id = "Outbound.RescheduleControl.Error",
									Target = "Text",
									Parameters = new object[] { envelope.Header.Message }
								});
						}
						else
						{
							this.eventAggregator.GetEvent<AlertEvent>().Publish(
								new AlertWarning(interaction.CaseId)
								{
									Id = "Outbound.RescheduleControl.Error",
									Target = "Text",
									Parameters = new object[] { envelope.Header.Message }
								});
						}
						
						this.rescheduleCommandStatus = RescheduleSteps.ERROR_RESCHEDULED_RECORD; // recall of all the chain.... with don'ts
						// The attempted record is kept. The status stays below RECORD_RESCHEDULED,
						// so the next call retries the reschedule on this same record without
						// creating or adding anything.
						savedRecord = recordToReschedule;
						if (savedRecord != null)
						{
							log.Debug("[.Outbound.Reschedule.]... ERROR_RESCHEDULED_RECORD... savedRecord.PhoneNumber = " + savedRecord.PhoneNumber);
						}
						else
						{
							log.Debug("[.Outbound.Reschedule.]... ERROR_RESCHEDULED_RECORD... savedRecordis null");
						}

						if (isOperationTimeout)
						{
							return RescheduleResult.RescheduleTimeout;
						}

						return RescheduleResult.RescheduleError;
					}
				}

				this.rescheduleCommandStatus = RescheduleSteps.RECORD_RESCHEDULED; // recall of all the chain.... with don'ts... would work
				savedRecord = recordToReschedule;
			}

			return RescheduleResult.RescheduleOK;
		}

		private ButtonStyle buttonStyle;

		private void interaction_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Property changes can arrive off the UI thread. In that case the handler re-posts
			// itself to the dispatcher at Send priority and returns, so the body below only runs
			// on the UI thread, where the control is touched.
			if (Application.Current != null)
			{
				if (Application.Current.Dispatcher != null)
				{
					if (!Application.Current.Dispatcher.CheckAccess())
					{
						Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new PropertyChangedEventHandler(interaction_PropertyChanged), sender, new object[] {e});
						return;
					}
				}
			}

			if (e.PropertyName == "OutboundChainRecord")
			{
				// in case of destroyed chain => be sure to regenerare a chanin if Reschedule is needed to unreeze ... dont know...
				if (this.rescheduleCommandStatus != RescheduleSteps.NOT_STARTED)
				{
					return;
				}

				if (Interaction != null)
				{
					OutboundChain = Interaction.OutboundChainRecord; // create chained records
				}
				else
				{
					log.Debug("Interaction is null");
				}
			}

			if (e.PropertyName == "OutboundRecord")
			{
				// in case of destroyed chain => be sure to regenerare a chanin if Reschedule is needed to unreeze ... dont know...
				if (this.rescheduleCommandStatus != RescheduleSteps.NOT_STARTED)
				{
					return;
				}

				IInteractionPreview intrctnprvw = interaction as IInteractionPreview;
				if (intrctnprvw != null)
				{
					OutboundRecord = intrctnprvw.OutboundRecord;
				}
			}
		}
	}
}
