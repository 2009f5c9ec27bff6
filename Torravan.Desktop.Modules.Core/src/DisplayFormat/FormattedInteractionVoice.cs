/*
 * Display format for voice interactions, with the default format "$Interaction.Type$
 * ($Contact.FirstName$ $Contact.LastName$|$Interaction.MainParty$)". It keeps its own party list
 * and main party and turns their changes into "MainParty" notifications. It builds a localized
 * Type label from coaching, silent-monitoring and marked-consultation flags, then from the
 * interaction and profile types. Every status method raises both "Type" and "FormattedString", so
 * the composed display text refreshes along with the label. Release removes both the language
 * handler and the main-party handler.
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
	/// <summary>
	/// Derives from FormattedObject directly, so this class does not share the FormattedInteraction
	/// code.
	/// </summary>
	class FormattedInteractionVoice : FormattedObject, IFormattedInteractionVoice
	{
		/// <summary>
		/// Keeps insertion order and allows duplicates; Participants uses this order.
		/// </summary>
		private List<IFormattedObject> parties;
		private IFormattedObject mainPartyFormattedObject;

		private string customerPartyValue = "";

		public FormattedInteractionVoice(IConfigManager configManager, Platform.Commons.Logging.ILogger log) : base(configManager)
		{
			// This template also draws on Contact fields, which this class does not supply itself.
			DefaultOptionFormat = "$Interaction.Type$ ($Contact.FirstName$ $Contact.LastName$|$Interaction.MainParty$)";
			OptionId = CoreOptions.Default.FormatInteractionVoice;
		    this.log = log.CreateChildLogger("FormattedInteractionVoice");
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
			// Moves the change handler from the old main party to the new one and then raises
			// "MainParty". A non-null value that does not implement INotifyPropertyChanged makes
			// the cast throw.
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
		/// Throws NullReferenceException until a main party is assigned.
		/// </summary>
		public string MainParty
		{
			get { return MainPartyFormattedObject.FormattedString; }
		}

		/// <summary>
		/// For example, "Ann" and "Bob" with the separator " / " give "Ann / Bob". No separator is
		/// written while the text built so far is empty.
		/// </summary>
		public string Participants
		{
			get
			{
				string PartiesString = "";
				string Separator = LanguageDictionary.Current.Translate<string>("Party.Seperator", "String");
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
		/// Notifies as "AddParty"; "Participants" itself is not raised.
		/// </summary>
		public void AddParty(IFormattedObject party)
		{
			parties.Add(party);
			OnPropertyChanged("AddParty");
		}
		/// <summary>
		/// Drops only the first matching entry. If the party is absent, nothing is raised.
		/// </summary>
		public void RemoveParty(IFormattedObject party)
		{
			if (parties.Contains(party))
			{
				parties.Remove(party);
				OnPropertyChanged("RemoveParty");
			}
		}

		private Boolean IsMarkedConsultation { get; set; }
		private IInteractionType InteractionType { get; set; }
		private InteractionStateType InteractionStateType { get; set; }
		private ProfileType ProfileType { get; set; }
		private bool IsCoaching { get; set; }
		private bool IsSilentMonitoring { get; set; }

		/// <summary>
		/// Resets coaching and silent monitoring, so those calls must come after this one to take
		/// effect.
		/// </summary>
		public void SetInteractionStatus(IInteractionType interactionType, InteractionStateType interactionStateType, ProfileType profileType, bool isMarkedConsultation)
		{
			IsMarkedConsultation = isMarkedConsultation;
			InteractionType = interactionType;
			InteractionStateType = interactionStateType;
			ProfileType = profileType;
			IsCoaching = false;
			IsSilentMonitoring = false;
			OnPropertyChanged("Type");
			// Raised explicitly so that the full formatted text, which can embed Type, is re-read
			// along with it.
			OnPropertyChanged("FormattedString");
		}

		public void SetInteractionStatusCoaching()
		{
			IsCoaching = true;
			OnPropertyChanged("Type");
			OnPropertyChanged("FormattedString");

		}
		/// <summary>
		/// Does not clear coaching. If both flags are set, Type still reports coaching.
		/// </summary>
		public void SetInteractionStatusSilentMonitoring()
		{
			IsSilentMonitoring = true;
			OnPropertyChanged("Type");
			OnPropertyChanged("FormattedString");

		}
		/// <summary>
		/// Checks in this order: coaching, then silent monitoring, then a marked consultation, then
		/// the type data. For example, Internal == true with ProfileType.Consult gives "Consult",
		/// while Internal == false always gives "External".
		/// </summary>
		public string Type
		{
			get
			{
				if (IsCoaching)
				{
					return LanguageDictionary.Current.Translate<string>("InteractionType.Coaching", "String");
				}
				if (IsSilentMonitoring)
				{
					return LanguageDictionary.Current.Translate<string>("InteractionType.Monitoring", "String");
				}
				if (IsMarkedConsultation)
				{
					return LanguageDictionary.Current.Translate<string>("InteractionType.Consult", "String");
				}
				// A missing InteractionType or a null Internal flag ends in "Unknown".
				if ((InteractionType != null) && (InteractionType.Internal != null))
				{
					if (InteractionType.Internal == true)
					{
						if (ProfileType == ProfileType.Consult)
						{
							return LanguageDictionary.Current.Translate<string>("InteractionType.Consult", "String");
						}
						else
						{
							return LanguageDictionary.Current.Translate<string>("InteractionType.Internal", "String");
						}
					}
					else
					{
						return LanguageDictionary.Current.Translate<string>("InteractionType.External", "String");
					}
				}
				return LanguageDictionary.Current.Translate<string>("InteractionType.Unknown", "String");
			}
		}
		#endregion


		/// <summary>
		/// Removes the language handler and the main-party handler, so neither source keeps this
		/// object alive after release.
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
		/// Only "Type" is re-announced on a language switch, not "FormattedString".
		/// </summary>
		private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged("Type");
		}

		/// <summary>
		/// Any change on the main party is passed on as "MainParty".
		/// </summary>
		private void mainPartyFormattedObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged("MainParty");
		}
	}
}
