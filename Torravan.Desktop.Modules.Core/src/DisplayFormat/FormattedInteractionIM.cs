/*
 * Display format for instant-message interactions, with the default format "$Interaction.Type$
 * $Interaction.MainParty$". It keeps its own party list and main party and turns outside changes
 * into "MainParty" and "Type" notifications. Its Type label is built from a coaching flag, a
 * marked-consultation flag, the interaction type and the profile type. This class has no
 * silent-monitoring state. An external interaction is always labelled "External", whatever the
 * profile type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Tomers.WPF.Localization;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
	/// <summary>
	/// Derives directly from FormattedObject rather than the FormattedInteraction base, so it
	/// carries its own copy of the party and main-party logic.
	/// </summary>
	class FormattedInteractionIM : FormattedObject, IFormattedInteractionIM
	{
		/// <summary>
		/// Ordered and allowing duplicates. Participants joins the entries in this order.
		/// </summary>
		private List<IFormattedObject> parties;
		private IFormattedObject mainPartyFormattedObject;

		private string customerPartyValue = "";

		public FormattedInteractionIM(IConfigManager configManager, Platform.Commons.Logging.ILogger log) : base(configManager)
		{
			DefaultOptionFormat = "$Interaction.Type$ $Interaction.MainParty$";
			OptionId = CoreOptions.Default.FormatInteractionIM;
		    this.log = log.CreateChildLogger("FormattedInteractionIM");
		    LanguageContext.Instance.PropertyChanged += Instance_PropertyChanged;

			// Created after the language handler is attached. That is harmless, because the
			// handler only raises "Type".
			parties = new List<IFormattedObject>();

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
			set
			{
				// Swaps the change handler from the old main party to the new one. A non-null
				// value must implement INotifyPropertyChanged, or the cast throws.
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
		/// Throws NullReferenceException while no main party has been set.
		/// </summary>
		public string MainParty
		{
			get { return MainPartyFormattedObject.FormattedString; }
		}

		/// <summary>
		/// For example, parties "Ann" and "Bob" with the separator "; " give "Ann; Bob". The
		/// separator is skipped while the accumulated text is still empty.
		/// </summary>
		public string Participants
		{
			get
			{
				string PartiesString = "";
				string Separator = LanguageDictionary.Current.Translate<string>("Party.Seperator", "String");
				// Loops over a copy, so the list may change during formatting.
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
		/// Raises "AddParty" rather than "Participants".
		/// </summary>
		public void AddParty(IFormattedObject party)
		{
			parties.Add(party);
			OnPropertyChanged("AddParty");
		}
		/// <summary>
		/// Removes only the first occurrence and stays silent if the party is not in the list.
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

		/// <summary>
		/// Stores the consultation flag from the caller and clears coaching. A later
		/// SetInteractionStatusCoaching call is needed to set coaching again.
		/// </summary>
		public void SetInteractionStatus(IInteractionType interactionType, InteractionStateType interactionStateType, ProfileType profileType, bool isMarkedConsultation)
		{
			IsMarkedConsultation = isMarkedConsultation;
			InteractionType = interactionType;
			InteractionStateType = interactionStateType;
			ProfileType = profileType;
			IsCoaching = false;
			OnPropertyChanged("Type");
		}

		public void SetInteractionStatusCoaching()
		{
			IsCoaching = true;
			OnPropertyChanged("Type");
		}

		/// <summary>
		/// Coaching wins over a marked consultation, and a marked consultation wins over the type
		/// data. For example, Internal == true with ProfileType.Consult gives "Consult", while
		/// Internal == false gives "External" for any profile.
		/// </summary>
		public string Type
		{
			get
			{
				if (IsCoaching)
				{
					return LanguageDictionary.Current.Translate<string>("InteractionType.Coaching", "String");
				}
				if (IsMarkedConsultation)
				{
					return LanguageDictionary.Current.Translate<string>("InteractionType.Consult", "String");
				}
				// A null InteractionType, or one whose Internal flag is null, yields "Unknown".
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


		public override void Release()
		{
			LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;
			base.Release();
		}
	    /// <summary>
	    /// Re-announces Type on any language-context change so the label is translated again.
	    /// </summary>
	    private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged("Type");
		}

		/// <summary>
		/// Passes any main-party change on as "MainParty".
		/// </summary>
		private void mainPartyFormattedObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged("MainParty");
		}
	}
}
