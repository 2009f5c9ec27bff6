/*
 * Abstract base for formatted interactions. It holds a list of party format objects and one main
 * party, and exposes the strings MainParty, Participants and a localized Type label. The
 * SetInteractionStatus methods store the interaction's kind and raise "Type". Handlers on the
 * language context and on the main party turn outside changes into "Type" and "MainParty"
 * notifications. Subclasses must call Release so these subscriptions are removed. This constructor
 * does not set DefaultOptionFormat, OptionId or a logger, so derived classes have to supply them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Tomers.WPF.Localization;
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
	public abstract class FormattedInteraction : FormattedObject, IFormattedInteraction
	{
		/// <summary>
		/// Ordered list of parties; it can hold duplicates, and its order is the order used in
		/// Participants.
		/// </summary>
		protected List<IFormattedObject> parties;
		private IFormattedObject mainPartyFormattedObject;

		protected string customerPartyValue = "";

		public FormattedInteraction(IConfigManager configManager)
			: base(configManager)
		{
			// The list is created before the language subscription, so Participants never sees a
			// null list.
			parties = new List<IFormattedObject>();

			LanguageContext.Instance.PropertyChanged += Instance_PropertyChanged;
		}

		public override string Key
		{
			get
			{
				return "Interaction";
			}
		}

		#region IInteractionFormattedObject
		public String CaseId { get; set; }

		public IFormattedObject MainPartyFormattedObject
		{
			get { return mainPartyFormattedObject; }
			// The old object's handler is removed before the new one is attached, so only the
			// current main party can trigger "MainParty". Any non-null value must implement
			// INotifyPropertyChanged, or the cast throws InvalidCastException.
			set
			{
				if (value != mainPartyFormattedObject)
				{
					if (mainPartyFormattedObject != null)
					{
						((INotifyPropertyChanged)mainPartyFormattedObject).PropertyChanged -= mainPartyFormattedObject_PropertyChanged;
					}
					mainPartyFormattedObject = value;
					if (mainPartyFormattedObject != null)
					{
						((INotifyPropertyChanged)mainPartyFormattedObject).PropertyChanged += mainPartyFormattedObject_PropertyChanged;
					}
					OnPropertyChanged("MainParty");
				}
			}
		}


		/// <summary>
		/// Reads straight through to MainPartyFormattedObject. While that object is null, this
		/// getter throws NullReferenceException.
		/// </summary>
		public string MainParty
		{
			get { return MainPartyFormattedObject.FormattedString; }
		}

		/// <summary>
		/// Joins the parties' formatted strings with a translated separator. For example, with
		/// parties "Ann" and "Bob" and the separator ", ", the result is "Ann, Bob". A separator is
		/// added only once the accumulated text is non-empty, so if the first party formats to ""
		/// the result for "", "Bob" is just "Bob".
		/// </summary>
		public string Participants
		{
			get
			{
				string PartiesString = "";
				string Separator = LanguageDictionary.Current.Translate<string>("Party.Seperator", "String");
				// Iterates over a snapshot, so AddParty or RemoveParty called during formatting
				// cannot break the loop.
				foreach (IFormattedObject party in parties.ToArray())
				{
					if (!string.IsNullOrEmpty(PartiesString))
						PartiesString += Separator;
					PartiesString += party.FormattedString;
				}
				return PartiesString;
			}
		}

		/// <summary>
		/// Notifies under the name "AddParty", not "Participants", so listeners must watch that
		/// name.
		/// </summary>
		public void AddParty(IFormattedObject party)
		{
			parties.Add(party);
			OnPropertyChanged("AddParty");
		}
		/// <summary>
		/// List.Remove drops only the first matching entry. An absent party raises no notification.
		/// </summary>
		public void RemoveParty(IFormattedObject party)
		{
			if (parties.Contains(party))
			{
				parties.Remove(party);
				OnPropertyChanged("RemoveParty");
			}
		}

		private bool IsCoaching { get; set; }
		private bool IsSilentMonitoring { get; set; }
		private bool IsConsultation { get; set; }
		private IInteractionType InteractionType { get; set; }
		private InteractionStateType InteractionStateType { get; set; }
		private ProfileType ProfileType { get; set; }
		/// <summary>
		/// Each call clears the coaching and monitoring flags. Those flags must therefore be set
		/// again after this call, not before it.
		/// </summary>
		public void SetInteractionStatus(IInteractionType interactionType, InteractionStateType interactionStateType, ProfileType profileType, bool isConsultation)
		{
			InteractionType = interactionType;
			InteractionStateType = interactionStateType;
			ProfileType = profileType;
			IsConsultation = IsConsultation; //No support yet
			IsCoaching = false;
			IsSilentMonitoring = false;
			OnPropertyChanged("Type");
		}

		public void SetInteractionStatusCoaching()
		{
			IsCoaching = true;
			OnPropertyChanged("Type");
		}
		public void SetInteractionStatusSilentMonitoring()
		{
			IsSilentMonitoring = true;
			OnPropertyChanged("Type");
		}

		/// <summary>
		/// The first match wins, in this order: coaching, then silent monitoring, then
		/// consultation, then the interaction type. For example, with Internal == false and
		/// ProfileType.Consult, the result is the "Consult" text. With Internal == false and any
		/// other profile, the result is "External".
		/// </summary>
		public string Type
		{
			get
			{
				string UserStatus = "";

				if (IsCoaching)
				{
					return LanguageDictionary.Current.Translate<string>("InteractionType.Coaching", "String") + UserStatus;
				}
				if (IsSilentMonitoring)
				{
					return LanguageDictionary.Current.Translate<string>("InteractionType.Monitoring", "String") + UserStatus;
				}
				if (IsConsultation)
				{
					return LanguageDictionary.Current.Translate<string>("InteractionType.Consult", "String") + UserStatus;
				}
				// Internal is a nullable flag; a missing InteractionType or a null flag both fall
				// through to "Unknown".
				if ((InteractionType != null) && (InteractionType.Internal != null))
				{
					if (InteractionType.Internal == true)
					{
						if (ProfileType == ProfileType.Consult)
						{
							return LanguageDictionary.Current.Translate<string>("InteractionType.Consult", "String") + UserStatus;
						}
						else
						{
							return LanguageDictionary.Current.Translate<string>("InteractionType.Internal", "String") + UserStatus;
						}
					}
					else
					{
						if (ProfileType == ProfileType.Consult)
						{
							return LanguageDictionary.Current.Translate<string>("InteractionType.Consult", "String") + UserStatus;
						}
						else
						{
							return LanguageDictionary.Current.Translate<string>("InteractionType.External", "String") + UserStatus;
						}
					}
				}
				return LanguageDictionary.Current.Translate<string>("InteractionType.Unknown", "String") + UserStatus;
			}
		}
		#endregion


		/// <summary>
		/// Removes both handlers before the base release, so neither the language context nor the
		/// main party keeps this object alive.
		/// </summary>
		public override void Release()
		{
			LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;
			if (mainPartyFormattedObject != null)
			{
				((INotifyPropertyChanged)mainPartyFormattedObject).PropertyChanged -= mainPartyFormattedObject_PropertyChanged;
			}
			base.Release();
		}

		/// <summary>
		/// A language switch changes every translated label, so Type is re-announced.
		/// </summary>
		private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged("Type");
		}

		/// <summary>
		/// Any property change on the main party is passed on as "MainParty", whatever property
		/// actually changed.
		/// </summary>
		private void mainPartyFormattedObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged("MainParty");
		}
	}
}
